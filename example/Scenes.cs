/*
 * Builds each scene in code out of GameObjects named as Host and the dialogs look them up, with
 * each component's fields wired by hand. Every Build method first calls Engine.Reset, then sets
 * what the scene reads and creates its objects; Game ends with the StoryHandler, the two menu
 * scenes with their controller. IMAGE_SLOTS and CHOICE_BUTTONS are shared with Host, whose scans
 * go over exactly these objects.
 */
using UnityEngine;

/// <summary>
/// The scenes the scripts are loaded from, built in code: each object with its components and
/// wired fields as the Unity scene holds them. Building a scene unloads the one before it.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Slots are named from 0 (Image0 to Image4), choice buttons from 1 (Choice1 to Choice4).
	/// </summary>
	public const int IMAGE_SLOTS = 5;
	public const int CHOICE_BUTTONS = 4;

	/// <summary>
	/// The Game scene, after the story select scene has set the prefs it reads: the user, the
	/// story to play and where to return. Its StoryHandler comes last, so that the dialogs have
	/// started (and hidden themselves) before it starts the story.
	/// </summary>
	public static StoryHandler BuildGame(string dlapUid, string gstoryTypeId, string scenarioId, string returnView)
	{
		// Reset comes first so the prefs set below belong to the new scene.
		Engine.Reset();
		VLUserPrefs.DlapUid = dlapUid;
		// A fixed user name for the story to use.
		VLUserPrefs.FirstName = "Alex";
		VLUserPrefs.LastName = "Reed";
		VLScriptPrefs.GStoryTypeId = gstoryTypeId;
		VLScriptPrefs.ScenarioId = scenarioId;
		VLScriptPrefs.ReturnViewName = returnView;
		// Scores start as empty strings.
		VLScriptPrefs.Score = "";
		VLScriptPrefs.BranchScore = "";

		// cameras and the camera image effects
		GameObject storyCamera = new GameObject("camera_story");
		storyCamera.AddComponent<Camera>();
		new GameObject("camera_ngui").AddComponent<Camera>();
		// Each instance component is wired to its effect on the same camera; Host reports the
		// effect while that component is enabled.
		storyCamera.AddComponent<GrayEffectInstance>().Effect = storyCamera.AddComponent<GrayscaleEffect>();
		storyCamera.AddComponent<NoiseEffectInstance>().Effect = storyCamera.AddComponent<NoiseEffect>();
		storyCamera.AddComponent<SepiaEffectInstance>().Effect = storyCamera.AddComponent<SepiaToneEffect>();
		storyCamera.AddComponent<TwirlEffectInstance>().Effect = storyCamera.AddComponent<TwirlEffect>();

		GuiConfig guiConfig = new GameObject("GuiConfig").AddComponent<GuiConfig>();
		// Only the story camera is listed.
		guiConfig.Cameras = new Camera[] { storyCamera.GetComponent<Camera>() };
		// Named "splash" so Host's pictures line can show it by name.
		guiConfig.SplashImage = new Texture2D(1280, 720) { name = "splash" };

		// picture slots, the flash plane and the particles
		GameObject[] slots = new GameObject[IMAGE_SLOTS];
		// Each slot carries a GUITexture and an ImageEffect; the array goes to the StoryHandler in
		// index order.
		for (int i = 0; i < slots.Length; i++)
		{
			slots[i] = new GameObject("Image" + i);
			slots[i].AddComponent<GUITexture>();
			slots[i].AddComponent<ImageEffect>();
		}
		// The flash plane waits above the screen until the effect brings it down.
		GameObject flash = new GameObject("FlashEffect");
		// Host reports the flash only below y 1, so it stays unreported at this height.
		flash.transform.position = new Vector3(0.5f, 1.5f, 0f);
		flash.AddComponent<GUITexture>();
		flash.AddComponent<FlashEffect>();
		// Particles strips "Effect" from the object name for its children: DropEffect gets
		// DropFront and DropBack.
		Particles(new GameObject("DropEffect").AddComponent<DropEffect>());
		Particles(new GameObject("SmokeEffect").AddComponent<SmokeEffect>());
		Particles(new GameObject("RainEffect").AddComponent<RainEffect>());
		Particles(new GameObject("FireEffect").AddComponent<FireEffect>());
		Particles(new GameObject("SparkEffect").AddComponent<SparkEffect>());

		// sound
		GameObject tiny = new GameObject("TinySoundPlayer");
		tiny.AddComponent<AudioSource>();
		tiny.AddComponent<TinySoundPlayer>();
		GameObject effectSound = new GameObject("AudioEffectPlayer");
		effectSound.AddComponent<AudioSource>();
		effectSound.AddComponent<AudioEffectPlayer>();

		// NGUI
		GameObject root = new GameObject("UI Root");
		root.AddComponent<UIRoot>();
		UIRootScale scale = root.AddComponent<UIRootScale>();
		// NGUI's layout size for this root.
		scale.manualWidth = 1280;
		scale.manualHeight = 720;
		CameraMask mask = root.AddComponent<CameraMask>();
		// The mask works on the same UIRoot built above.
		mask._UIRoot = root.GetComponent<UIRoot>();
		mask._maskTexture = new Texture2D(16, 16);
		mask._maskTexture1 = new Texture2D(800, 200);
		mask._maskTexture2 = new Texture2D(200, 800);

		// Every dialog hangs under UI Root through Child.
		Child(root, "NGameDialog").AddComponent<NGameDialog>();

		GameObject text = Child(root, "NTextDialog");
		NTextDialog textDialog = text.AddComponent<NTextDialog>();
		// The board is the shown object and TextLabel sits under it, the pair Host reads for the
		// text line.
		textDialog.NguiObject = Child(text, "TextBoard");
		textDialog.NguiBackground = textDialog.NguiObject.AddComponent<UISprite>();
		textDialog.NguiLabel = Child(textDialog.NguiObject, "TextLabel").AddComponent<UILabel>();

		GameObject selector = Child(root, "NSelectorDialog");
		NSelectorDialog selectorDialog = selector.AddComponent<NSelectorDialog>();
		selectorDialog.NguiObject = Child(selector, "Choices");
		// The array counts from 0 and the names from 1: NguiChoices[0] sits on Choice1.
		selectorDialog.NguiChoices = new UILabel[CHOICE_BUTTONS];
		for (int i = 0; i < CHOICE_BUTTONS; i++)
		{
			GameObject button = Child(selectorDialog.NguiObject, "Choice" + (i + 1));
			button.AddComponent<UIButton>();
			// Button and label share one object, so Host reads the choice with the button as its
			// own panel.
			selectorDialog.NguiChoices[i] = button.AddComponent<UILabel>();
		}

		GameObject ready = Child(root, "NReadyDialog");
		ready.AddComponent<NReadyDialog>().NguiObject = Child(ready, "ReadyMark");
		GameObject skip = Child(root, "NSkipDialog");
		skip.AddComponent<NSkipDialog>().NguiObject = Child(skip, "SkipMark");

		GameObject auto = Child(root, "NAutoPlayDialog");
		NAutoPlayDialog autoDialog = auto.AddComponent<NAutoPlayDialog>();
		autoDialog.NguiObject = Child(auto, "AutoPlayMark");
		// The sprite whose name Host reports as the auto speed; the same object takes the
		// auto-speed press.
		autoDialog.SpeedSprite = autoDialog.NguiObject.AddComponent<UISprite>();
		autoDialog.NguiObject.AddComponent<UIButton>();

		GameObject backward = Child(root, "NBackwardDialog");
		NBackwardDialog backwardDialog = backward.AddComponent<NBackwardDialog>();
		backwardDialog.NguiObject = Child(backward, "BackwardMark");
		backwardDialog.NguiBackground = backwardDialog.NguiObject.AddComponent<UISprite>();

		GameObject loading = Child(root, "NLoadingDialog");
		NLoadingDialog loadingDialog = loading.AddComponent<NLoadingDialog>();
		// Host's IsLoading watches this "Loading" object.
		loadingDialog.NguiObject = Child(loading, "Loading");
		loadingDialog.Image = Child(loadingDialog.NguiObject, "LoadingImage").AddComponent<UISprite>();

		GameObject secret = Child(root, "NSecretDialog");
		NSecretDialog secretDialog = secret.AddComponent<NSecretDialog>();
		secretDialog.NguiObject = Child(secret, "SecretPanel");
		// Host lists these two sprites by name on the secret line.
		secretDialog.ClearSprite = Child(secretDialog.NguiObject, "ClearImage").AddComponent<UISprite>();
		secretDialog.SecretSprite = Child(secretDialog.NguiObject, "SecretImage").AddComponent<UISprite>();

		GameObject love = Child(root, "NLoveDialog");
		NLoveDialog loveDialog = love.AddComponent<NLoveDialog>();
		loveDialog.NguiObject = Child(love, "LovePanel");
		loveDialog.NguiLabel = Child(loveDialog.NguiObject, "LoveLabel").AddComponent<UILabel>();

		GameObject menu = Child(root, "NMenuDialog");
		// MenuPanel is what Host checks before showing the menu.
		menu.AddComponent<NMenuDialog>().NguiObject = Child(menu, "MenuPanel");

		GameObject history = Child(root, "NHistoryDialog");
		NHistoryDialog historyDialog = history.AddComponent<NHistoryDialog>();
		historyDialog.NguiObject = Child(history, "HistoryPanel");
		historyDialog.NguiLabel = Child(historyDialog.NguiObject, "HistoryLabel").AddComponent<UILabel>();

		GameObject option = Child(root, "NOptionDialog");
		NOptionDialog optionDialog = option.AddComponent<NOptionDialog>();
		optionDialog.NguiObject = Child(option, "OptionPanel");
		optionDialog.NguiLabel = Child(optionDialog.NguiObject, "OptionLabel").AddComponent<UILabel>();

		// The finish dialog shows and hides its own object; its story button and background are
		// found by name for the campaign flag.
		GameObject finish = Child(root, "NFinishDialog");
		finish.AddComponent<NFinishDialog>();
		// Host looks up button_story to refuse a disabled story button.
		Child(finish, "button_story").AddComponent<UIButton>();
		Child(finish, "StoryBackground").AddComponent<UISprite>();

		GameObject maskDialog = Child(root, "NMaskDialog");
		maskDialog.AddComponent<NMaskDialog>().NguiObject = Child(maskDialog, "MaskPanel");

		BlindEffect blind = new GameObject("BlindEffect").AddComponent<BlindEffect>();
		// Host reports "blind" while this object is shown; BlindEffect hides it when it starts.
		blind.BlindSprite = Child(root, "Blind").AddComponent<UISprite>();
		MaskingTransitionPlayer transition = new GameObject("MaskingTransitionPlayer").AddComponent<MaskingTransitionPlayer>();
		// The transition's mask sprite also hangs under UI Root.
		transition.MaskSprite = Child(root, "TransitionMask").AddComponent<UISprite>();

		new GameObject("ErrorDialog").AddComponent<ErrorDialog>().ErrorSkin = new GUISkin();
		new GameObject("PlayController").AddComponent<PlayController>();

		// the story
		GameObject story = new GameObject("StoryHandler");
		StoryHandler handler = story.AddComponent<StoryHandler>();
		// The story addresses pictures by slot index.
		handler.ImageObjectTable = slots;
		// Host reports these channels as "main" and "sub".
		handler.AudioPlayerMain = Bgm("BgmMain");
		handler.AudioPlayerSub = Bgm("BgmSub");
		return handler;
	}

	/// <summary>
	/// The QualityReview scene: the panel the loading animation goes on and the web view's two
	/// close buttons, which its controller hides.
	/// </summary>
	public static QualityReviewController BuildQualityReview()
	{
		Engine.Reset();
		// The panel and the menu BGM channel.
		Menu("QualityReviewPanel");
		// Built by name so the controller can find and hide them.
		new GameObject("BgClosePopUp").AddComponent<UIButton>();
		new GameObject("ZoneClosePopUp").AddComponent<UIButton>();
		return new GameObject("QualityReviewController").AddComponent<QualityReviewController>();
	}

	/// <summary>
	/// The StorySelectVoice scene: the panel the loading animation goes on and the object that
	/// gets the voice's AudioSource.
	/// </summary>
	public static StorySelectVoiceController BuildStorySelectVoice()
	{
		Engine.Reset();
		Menu("Panel");
		// It starts with no AudioSource, so Host hears no voice until one is added and playing.
		new GameObject("voiceObject");
		return new GameObject("StorySelectVoiceController").AddComponent<StorySelectVoiceController>();
	}

	// The menu scenes' panel and BGM player.
	private static void Menu(string panel)
	{
		// AbstractVLSceneController.Start plays the menu BGM through this TinySoundPlayer.
		new GameObject(panel).AddComponent<UISprite>();
		GameObject tiny = new GameObject("TinySoundPlayer");
		tiny.AddComponent<AudioSource>();
		tiny.AddComponent<TinySoundPlayer>();
	}

	private static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		// Parenting keeps the object under its dialog in the hierarchy.
		child.transform.parent = parent.transform;
		return child;
	}

	private static void Particles(BaseParticleEffect effect)
	{
		// Replace strips every "Effect" in the name: "SmokeEffect" becomes "Smoke".
		string name = effect.gameObject.name.Replace("Effect", "");
		effect.FrontObject = Particle(effect.gameObject, name + "Front");
		effect.BackObject = Particle(effect.gameObject, name + "Back");
	}

	private static ParticleSystem Particle(GameObject parent, string name)
	{
		GameObject obj = Child(parent, name);
		// Each particle child gets a Renderer next to its ParticleSystem.
		obj.AddComponent<Renderer>();
		return obj.AddComponent<ParticleSystem>();
	}

	private static AudioPlayer Bgm(string name)
	{
		GameObject obj = new GameObject(name);
		obj.AddComponent<AudioSource>();
		// AudioPlayer plays through the AudioSource on its own object.
		return obj.AddComponent<AudioPlayer>();
	}
}
