using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Util;
using Melvemex;
using Calbezo4b;

public class StoryHandler : AbstractVLSceneController
{
	////////////////////////////////////////////////////////////////////////////////////////////////////
	//
	// Constants
	//
	////////////////////////////////////////////////////////////////////////////////////////////////////
	private const int ONE_FRAME_MSEC = 66; // msec
	/// <summary>
	/// Tutorial step values that GoingToOtherScene writes to VLTutorialPrefs.TutorialStepType: 2
	/// when returning home on the first home-to-story-select visit, 3 when returning to story
	/// select on the first story select.
	/// </summary>
	private const int TUTORIAL_STORY_SELECT = 2;
	private const int TUTORIAL_GENRE_SELECT = 3;
	/// <summary>
	/// Texture key under which OnStart registers the splash image; AssignLoadingImage builds an
	/// image article with this same name so the loading background goes through the normal
	/// image-slot path.
	/// </summary>
	private const string BG_LOADING_NAME = "bg_loading";


	////////////////////////////////////////////////////////////////////////////////////////////////////
	//
	// Fields
	//
	////////////////////////////////////////////////////////////////////////////////////////////////////
	private static StoryHandler _Instance;


	////////////////////////////////////////////////////////////////////////////////////////////////////
	//
	// Variables : Instances
	//
	////////////////////////////////////////////////////////////////////////////////////////////////////
	private Melvemex.Log _Log = Melvemex.Log.Singleton();
	/// <summary>
	/// PrepareConfig replaces this with a new GameConfig(true) whenever IsReady is false; OnUpdate
	/// and OnPress return early while IsReady is false, so nothing plays before LoadJson has run.
	/// </summary>
	private Melvemex.GameConfig _Config = new Melvemex.GameConfig(false);
	private StoryDownload _StoryDownload;
	private MovieDownload _MovieDownload;
	/// <summary>
	/// Scenario being played; null means none is loaded, which TryStartStory treats as the signal
	/// to load one and which OnEndStory and Unload set to start over.
	/// </summary>
	private VStory4 _Story;
	private Player _Player;
	/// <summary>
	/// Public and not created here; LoadJson dereferences both audio players, so they must be
	/// assigned before it runs.
	/// </summary>
	public AudioPlayer AudioPlayerMain;
	public AudioPlayer AudioPlayerSub;
	private MoviePlayer _MoviePlayer;
	/// <summary>
	/// Current playback options (skip, auto forward, auto backward, text speed and wait,
	/// vibration); an OptionMessage in OnReceiveMessage replaces the whole object.
	/// </summary>
	public GuiCommunicator.OptionMessage Option;
	private TextureManager _TextureManager = TextureManager.Singleton();
	private ErrorDialog _ErrorDialog;
	private NMenuDialog _MenuDialog;
	private NLoadingDialog _LoadingDialog;
	private NSkipDialog _SkipDialog;
	private NBackwardDialog _BackwardDialog;
	private NAutoPlayDialog _AutoDialog;
	private NGameDialog _GameDialog;
	private NTextDialog _TextDialog;
	private NSelectorDialog _SelectorDialog;


	////////////////////////////////////////////////////////////////////////////////////////////////////
	//
	// Variables : Objects
	//
	////////////////////////////////////////////////////////////////////////////////////////////////////
	public GameObject NoticeObj;
	public string debuglog;
	/// <summary>
	/// Image layer slots, filled by index in AssignStoryArticleImages; IsRunningEffect also polls
	/// the ImageEffect component on each slot.
	/// </summary>
	public GameObject[] ImageObjectTable;
	/// <summary>
	/// True while the scenario popup is open; set only in PopupDialogOfScenario and cleared only by
	/// WebViewClosing.
	/// </summary>
	private bool PlayEndDialogFlag;
	/// <summary>
	/// Makes Finish run its unload and scene change once; PrepareConfig resets it on every load.
	/// </summary>
	private bool _IsFinished;
	/// <summary>
	/// Keeps PopupDialogOfScenario from running again while its popup is open, since OnUpdate can
	/// call it on every frame.
	/// </summary>
	private bool _IsPlayEndPopUp;


	////////////////////////////////////////////////////////////////////////////////////////////////////
	//
	// Methods : Base
	//
	////////////////////////////////////////////////////////////////////////////////////////////////////
	public StoryHandler()
	{
	}


	////////////////////////////////////////////////////////////////////////////////////////////////////
	//
	// Methods : Singleton
	//
	////////////////////////////////////////////////////////////////////////////////////////////////////
	public static StoryHandler Singleton()
	{
		// Caches the first StoryHandler found in the scene; if none exists this returns null and
		// searches again on the next call.
		if (_Instance == null)
		{
			_Instance = FindObjectOfType(typeof(StoryHandler)) as StoryHandler;
		}
		return _Instance;
	}

	/// <summary>
	/// The three IsCommon...Skip flags return true and EnableBgm returns false; this class does its
	/// own setup in OnStart and its own per-frame work in OnUpdate.
	/// </summary>
	protected override bool IsCommonAwakeSkip	{ get { return true; } }
	protected override bool IsCommonStartSkip	{ get { return true; } }
	protected override bool IsCommonUpdateSkip	{ get { return true; } }
	protected override bool EnableBgm			{ get { return false; } }


	////////////////////////////////////////////////////////////////////////////////////////////////////
	//
	// Methods : Properties
	//
	////////////////////////////////////////////////////////////////////////////////////////////////////
	public GameConfig GetConfig()
	{
		return _Config;
	}

	/// <summary>
	/// _Player is created in OnStart, so reading this before then throws.
	/// </summary>
	public List<string> PlayerHistory
	{
		get { return _Player.History; }
	}


	////////////////////////////////////////////////////////////////////////////////////////////////////
	//
	// Methods : Unity Core
	//
	////////////////////////////////////////////////////////////////////////////////////////////////////
	protected override void OnStart()
	{
		// Clears the scenario on the initial placeholder config; PrepareConfig later swaps in a
		// fresh config if this one is not ready.
		_Config.ClearScenario();

		// Pauses the shared sound player before story audio starts.
		TinySoundPlayer.Singleton().Pause();
		
		Option = new GuiCommunicator.OptionMessage();

		// Download results come back through these handlers: OnCheckedNextStory merges the next
		// story's config, and OnError logs, reports and shows the error dialog.
		_StoryDownload = new StoryDownload();
		_StoryDownload.OnDownloadedCurrentStory += this.OnDownloadedCurrentStory;
		_StoryDownload.OnCheckedNextStory += this.OnCheckedNextStory;
		_StoryDownload.OnError += this.OnError;
		_MovieDownload = new MovieDownload();
		// The movie player uses the same MovieDownload that LoadJson later configures.
		_MoviePlayer = new MoviePlayer()
		{
			Download = _MovieDownload
		};
		_Player = new Player();
		
		GuiConfig guiConfig = GuiConfig.Singleton();

		// background resources
		_TextureManager.StaticRegister(guiConfig.SplashImage, BG_LOADING_NAME);
		// Shows an image article named BG_LOADING_NAME, the key under which the splash texture was
		// just registered.
		AssignLoadingImage();

		// UI resources
		_MenuDialog = NMenuDialog.Singleton();
		_SkipDialog = NSkipDialog.Singleton();
		_BackwardDialog = NBackwardDialog.Singleton();
		_AutoDialog = NAutoPlayDialog.Singleton();
		_LoadingDialog = NLoadingDialog.Singleton();
		_GameDialog = NGameDialog.Singleton();
		// Taps on the game dialog drive manual advancing through OnPress.
		_GameDialog.OnPressDialog += OnPress;
		_ErrorDialog = ErrorDialog.Singleton();
		_TextDialog = NTextDialog.Singleton();
		// AssignTextStream reads Option and _TextDialog, so both must already be set when this
		// runs.
		this.AssignTextStream();
		_SelectorDialog = NSelectorDialog.Singleton();

		MaskingTransitionPlayer.Singleton().Open();
		
		// Called only so the debug dialog instance exists; the return value is not kept.
		DebugDialog.Singleton(); // Generate Instance

		this.PlayEndDialogFlag = false;

		// Loading is started through a coroutine once the dialogs above are ready.
		StartCoroutine(SlowLoad());
	}
	/// <summary>
	/// Builds the JSON from saved preferences and loads it only if the config is not ready yet or
	/// is in debug mode. The body has no yield before yield break, so it runs entirely inside the
	/// StartCoroutine call.
	/// </summary>
	private IEnumerator SlowLoad()
	{
		String json = LoadUserAndScriptJson();
		
		if (!_Config.IsReady || _Config.IsDebug())
		{
			this.LoadJson(json);
		}
		yield break;
	}


	////////////////////////////////////////////////////////////////////////////////////////////////////
	//
	// Methods : Story Core
	//
	////////////////////////////////////////////////////////////////////////////////////////////////////
	public void LoadJson(string json)
	{
		// Any exception is only logged, and the loading dialog shown below stays visible.
		try
		{
			VLLogUtil.Log("LoadJson(): json=" + json);

			_TextDialog.HideSoon();
			_LoadingDialog.Show();

			NReadyDialog.Singleton().Hide();

			// PrepareConfig may assign a new object to _Config, so every SetConfig call below must
			// come after it or they would hold the replaced instance.
			PrepareConfig(json);
			
			_StoryDownload.SetConfig(_Config);
			_MovieDownload.SetConfig(_Config);
			_Player.SetConfig(_Config);
			AudioPlayerMain.SetConfig(_Config);
			AudioPlayerSub.SetConfig(_Config);
			AudioEffectPlayer.Singleton().SetConfig(_Config);
			// Version text comes from a bundled "Version" text asset and is null when that asset
			// is absent.
			_Config.VersionInfo = GetVersionText();

			// Lets both audio players find sound files under the config's TempDir.
			AudioPlayerMain.Resource.AddResource(new ResourceManager.StandardDirectory(_Config.TempDir));
			AudioPlayerSub.Resource.AddResource(new ResourceManager.StandardDirectory(_Config.TempDir));

			// PrepareGui fits the display to the width and height that PrepareConfig put in the
			// config.
			PrepareGui();

			// First attempt to start; if the scenario is not available yet, OnUpdate keeps
			// retrying.
			TryStartStory();
		}
		catch (Exception ex)
		{
			VLLogUtil.Log("Load(): " + ex.Message + "\n" + ex.StackTrace);
		}
	}

	/// <summary>
	/// Unloads first so the previous story's player state, textures, dialogs, audio and download
	/// work are cleared before the new JSON is applied.
	/// </summary>
	public void Load(string json)
	{
		Unload();
		LoadJson(json);
	}

	private void PrepareConfig(String json)
	{
		// Resetting this lets Finish run again after a reload.
		_IsFinished = false;

		// Default Config
		if (!_Config.IsReady)
		{
			// A fresh config is built only when the current one is not ready; a ready config from
			// an earlier load is kept and only re-parsed below.
			_Config = new GameConfig(true);
			_Config.BaseUrl = VLDirectory.OS.Url;
			_Config.SrcBaseUrl = VLDirectory.SrcVersion.Url;
			_Config.Width = Screen.width;
			_Config.Height = Screen.height;
			_Config.EnableBgm = VLUserPrefs.IsBgmFlag ? GameConfig.Tribool.TRUE : GameConfig.Tribool.FALSE;

			Debuggable.Singleton().Assign(_Config);

			// Storage directory
			GameConfig config = _StoryDownload.CheckWritableStorage(new String[] { VLDeviceSetting.ContentsCacheFolder, Application.temporaryCachePath });
			if (config.IsReady)
			{
				_Config.Merge(config);
			}
			else
			{
				// On failure the error dialog is shown, but preparation continues with the config
				// left unmerged.
				OnError(this, GameError.Get(GameError.CAN_NOT_WRITE));
			}
			// Passed by reference, so the debug helper can replace _Config itself.
			Debuggable.Singleton().AssignForDebug(ref _Config);
		}

		// With null JSON, the defaults above are kept as they are.
		if (json != null)
		{
			_Config.Parse(json);
		}

		// Copying the current ids into the Next fields is what makes TryStartStory load the
		// scenario named in the JSON; OnStartStory later moves them back and nulls the Next
		// fields.
		_Config.NextScenarioId  = _Config.ScenarioId;
		_Config.NextGstoryTypeId = _Config.GstoryTypeId;
	}

	private void PrepareGui()
	{
		// Must run after PrepareConfig because FitDisplay reads the config's screen size.
		GuiConfig guiConfig = GuiConfig.Singleton();
		guiConfig.FitDisplay(_Config);
		_TextDialog.TextAreaOrigin = guiConfig.TextAreaRect;
	}

	private void AssignLoadingImage()
	{
		// Single full-screen image article; AssignStoryArticleImages gives it to slot 0 and null
		// to every other slot. With four slots, for example, slot 0 shows the loading image and
		// slots 1 to 3 are cleared.
		Calbezo4b.ArticleImage[] images = new Calbezo4b.ArticleImage[]
		{
			new ArticleImage() { Name = StoryHandler.BG_LOADING_NAME }
		};
		// Width and height scale of 1 stretch the loading image to the full slot.
		images[0].UnitsAdd(new Calbezo4b.ActFix() { WidthScale = 1f, HeightScale = 1f });
		AssignStoryArticleImages(images);
	}


	////////////////////////////////////////////////////////////////////////////////////////////////////
	//
	// Methods : Main
	//
	////////////////////////////////////////////////////////////////////////////////////////////////////
	private void TryStartStory()
	{
		// Once a story is loaded this does nothing, which stops OnUpdate's per-frame calls from
		// reloading it.
		if (_Story != null)
		{
			return;
		}

		// Waits until both the next scenario id and the user id are known; OnStartStory nulls
		// NextScenarioId, so after a story starts this path waits until a merged config sets it
		// again.
		if (_Config.NextScenarioId == null || _Config.DlapUid == null)
		{
			// Thread.Sleep blocks the main thread for 66 ms on each call, which slows OnUpdate's
			// retries to roughly one per blocked interval.
			System.Threading.Thread.Sleep(ONE_FRAME_MSEC);
			return;
		}

		string scenarioid = _Config.NextScenarioId;
		string type = _Config.NextGstoryTypeId;
		
		// Load from local resource
		TextAsset txt_asset = Resources.Load(scenarioid) as TextAsset;
		if (txt_asset != null)
		{
			_Story = _StoryDownload.LoadCurrentStory(txt_asset.bytes);
			// The text asset is released right after its bytes are parsed.
			Resources.UnloadAsset(txt_asset);
			Resources.UnloadUnusedAssets();
			VLLogUtil.Log("load LOCAL scenario: " + scenarioid);
		}
		
		if (_Story == null)
		{
			// Second source: scenario files already downloaded for this type and id.
			_Story = _StoryDownload.LoadCurrentStory(type, scenarioid);
		}

		// No new download starts while one is running or after the downloader has reported an
		// error.
		if ( _Story == null && !(_StoryDownload.IsWorking() || _StoryDownload.IsError()) )
		{
			_StoryDownload.DownloadCurrentStory(type, scenarioid);
		}

		// Not ready yet; OnDownloadedCurrentStory does nothing, so a finished download is picked
		// up by a later call to LoadCurrentStory from OnUpdate.
		if (_Story == null)
		{
			System.Threading.Thread.Sleep(ONE_FRAME_MSEC);
			return;
		}
		StartCoroutine(OnStartStory());
	}

	private IEnumerator OnStartStory()
	{
		// Reads the Next ids before they are cleared below; the yields spread the start-up work
		// over several frames.
		string scenarioid = _Config.NextScenarioId;
		string type = _Config.NextGstoryTypeId;
		
		VLLogUtil.Log("OnStartStory(): " + type + "/" + scenarioid);
		
		yield return 0;
		// Starts fetching the stories that follow this one ahead of time.
		_StoryDownload.PreDownloadStories(type, scenarioid);

		yield return 0;
		// Promotes the Next ids to current and clears them, so TryStartStory waits for a new next
		// id after this story.
		_Config.ScenarioId = scenarioid;
		_Config.GstoryTypeId = type;
		_Config.NextScenarioId = null;
		_Config.NextGstoryTypeId = null;

		// The Player, the texture set and the first unit's display are prepared in this order from
		// the same story.
		_Player.Load(_Story);
		_TextureManager.Build(_Story);
		AssignStoryUnits();

		yield return 0;
		_LoadingDialog.Hide();

		// Shows the skip or auto indicators again if those modes survived the story change.
		if (Option.IsSkip())
		{
			_SkipDialog.Show();
		}

		if (Option.IsAutoForward())
		{
			_AutoDialog.Show(Option);
		}

		yield return 0;
		// Download caches are deleted and a garbage collection is forced while the loading dialog
		// is gone and play has not advanced.
		_StoryDownload.DeleteCaches();
		System.GC.Collect();
		
		yield return 0;
		// The counts are zeroed right after being shown, so the same values are not shown again by
		// GoingToOtherScene.
		NSecretDialog.Singleton().Show(_Config.ClearDialogNumber, _Config.SecretDialogNumber);
		_Config.ClearDialogNumber = 0;
		_Config.SecretDialogNumber = 0;
		// While either end dialog is showing, IsRunningEffect returns true, so MoveNextUnit
		// ignores taps and auto steps.
		while (NSecretDialog.Singleton().IsShowing())
		{
			yield return 0;
		}

		NLoveDialog.Singleton().Show(_Config.Score, _Config.BranchScore);
		while (NLoveDialog.Singleton().IsShowing())
		{
			yield return 0;
		}
	}

	private string GetVersionText()
	{
		TextAsset txt_asset = Resources.Load("Version") as TextAsset;
		if (txt_asset != null)
		{
			return txt_asset.text;
		}
		return null;
	}

	/// <summary>
	/// Each tap is used by only one action, in this order: ignored if the config is not ready; any
	/// auto mode is cancelled; an open menu is closed; otherwise the story advances.
	/// </summary>
	public void OnPress()
	{
		try
		{
			if (!_Config.IsReady)
			{
				return;
			}
			if (_Config.IsDebug())
			{
				// _Log.Info holds the pointer string that AssignStoryUnits stores for each unit,
				// printed here in debug mode.
				string line = _Log.Info;
				if (line.Length > 0)
				{
					this.Notice(line);
					debuglog = line;
				}
			}
			if (Option.IsSkip() || Option.IsAutoForward() || Option.IsAutoBackward())
			{
				ChangeAuto2Manual();
				return;
			}
			if (_MenuDialog.IsShown())
			{
				_MenuDialog.Hide();
				return;
			}
			// Completes the text first and advances only when that allows it.
			MoveLastUnit();
		}
		catch (Exception ex)
		{
			VLLogUtil.Log("OnPress(): " + ex.Message + "@" + ex.StackTrace);
		}
	}

	private void ChangeAuto2Manual()
	{
		// ShowFullText finishes the streaming text, and AssignTextStream reapplies speed and wait
		// from the changed options.
		Option.ChangeAuto2Manual();
		_TextDialog.ShowFullText();
		AssignTextStream();
		_SkipDialog.Hide();
		_AutoDialog.Hide();
		_BackwardDialog.Hide();
	}


	// Callback
	public void OnDownloadedCurrentStory(GameConfig config)
	{
	}
	/// <summary>
	/// Receives the config that CheckNextStory produced; TryStartStory and IsGoingToFinish read the
	/// merged values.
	/// </summary>
	public void OnCheckedNextStory(GameConfig config)
	{
		_Config.Merge(config);
		VLLogUtil.Log("OnCheckedNextStory(): config =" + _Config.ToString());
	}
	public void OnError(object sender, GameError.Item error)
	{
		// Logs, sends the error log text to the report endpoint, then shows the error to the user.
		VLLogUtil.Log("OnError(): " + error.ForSystem);
		this.Report(_Log.Error);
		_ErrorDialog.Show(error);
	}


	////////////////////////////////////////////////////////////////////////////////////////////////////
	//
	// UI Methods
	//
	////////////////////////////////////////////////////////////////////////////////////////////////////
	protected override void OnUpdate()
	{
		// Exceptions are only logged, so a failing frame is retried on the next one.
		try
		{
			if (!_Config.IsReady)
			{
				return;
			}
			// Between stories the Player sits in Start or Finished status, and this branch decides
			// what to do next on every such frame.
			if (_Player.Status == Player.StatusType.Start || _Player.Status == Player.StatusType.Finished)
			{
				// Popup type "1" opens the scenario popup here; _IsPlayEndPopUp stops repeat
				// calls, and the flag it sets blocks the two branches below on the same frame.
				if(_Config.IsPopupDialogTypeValid() == "1")
				{
					// Saves the item id to the purchase preferences before the popup opens.
					VLPurchasePrefs.ItemId = _Config.ItemId;
					this.PopupDialogOfScenario();
				}
				// Finishing is held back while the end-of-play popup is open; it runs on a later
				// frame, once WebViewClosing has cleared PlayEndDialogFlag.
				if (_Config.IsGoingToFinish() && PlayEndDialogFlag == false)
				{
					this.Finish();
					return;
				}
				// Retries loading the next story; TryStartStory returns at once when a story is
				// already loaded.
				if(PlayEndDialogFlag == false)
				{
					this.TryStartStory();
					return;
				}
			}
			else if (_Player.Status == Player.StatusType.Playing)
			{
				// Skip and auto-backward advance on every frame, each step first completing the
				// text.
				if (Option.IsSkip() || Option.IsAutoBackward())
				{
					MoveLastUnit();
				}
				else if (Option.IsAutoForward())
				{
					// Auto-forward moves on only once the text is fully shown or the text dialog
					// is hidden; MoveNextUnit still waits while effects run.
					if (_TextDialog.IsFullTextShown())
					{
						MoveNextUnit();
					}
					else if (!_TextDialog.IsShown())
					{
						MoveNextUnit();
					}
				}

				// The ready indicator is shown only when the text is complete or hidden, no choice
				// is pending, no effect or end dialog is running, skip is off and the menu is
				// closed.
				if (_TextDialog.IsFullTextShown() || !_TextDialog.IsShown())
				{
					if (_Player.CurrentSelector == null && !this.IsRunningEffect() && !Option.IsSkip() && !_MenuDialog.IsShown())
					{
						NReadyDialog.Singleton().Show();
					}
					else
					{
						NReadyDialog.Singleton().Hide();
					}
				}
				else
				{
					NReadyDialog.Singleton().Hide();
				}
				return;
			}
		}
		catch (Exception ex)
		{
			VLLogUtil.Log("StoryHandler.Update():" + ex.Message + "@ " + ex.StackTrace);
		}
	}


	/// <summary>
	/// Called from MoveNextUnit once the Player reports Finished.
	/// </summary>
	private void OnEndStory()
	{
		_SkipDialog.Hide();
		_AutoDialog.Hide();
		_TextDialog.HideSoon();
		_LoadingDialog.Show();

		NReadyDialog.Singleton().Hide();
		
		// A null camera turns every screen effect off, and the loading image replaces the story
		// images.
		AssignStoryActEffect(null);
		AssignLoadingImage();

		// Must run before _Player is destroyed because it reads the choices made; its result
		// arrives through OnCheckedNextStory.
		_StoryDownload.CheckNextStory(_Config.GstoryTypeId, _Config.ScenarioId, _Player.Choiced);
		
		// GC
		_Player.Destory();
		// A null image turns all particle emitters off.
		AssignStoryActParticles(null);
		_TextureManager.Clear();
		// With _Story null, TryStartStory can load the next scenario once a next id is set.
		_Story = null;
	}

	private void MoveLastUnit()
	{
		try
		{
			// ShowFullText is called first on every press; the unit advances only if it returns
			// true or the text dialog is hidden.
			if (_TextDialog.ShowFullText() || !_TextDialog.IsShown())
			{
				MoveNextUnit();
			}
		}
		catch (Exception ex)
		{
			VLLogUtil.Log("MoveLastUnit(): " + ex.Message + "@ " + ex.StackTrace);
		}
	}

	private void MoveNextUnit()
	{
		try
		{
			// While effects or end dialogs run, presses and auto steps are dropped, not queued.
			if (this.IsRunningEffect())
			{
				return;
			}
			if (Option.IsAutoBackward())
			{
				// When Back returns false, backward play stops, returning to manual and hiding the
				// backward indicator.
				if (!_Player.Back())
				{
					ChangeAuto2Manual();
					_BackwardDialog.Hide();
					return;
				}
			}
			else
			{
				_Player.Next();
			}
			// After the step, a Finished status ends the story and a Playing status redraws; any
			// other status leaves the screen unchanged.
			if (_Player.Status == Player.StatusType.Finished)
			{
				this.OnEndStory();
				return;
			}
			if (_Player.Status == Player.StatusType.Playing)
			{
				AssignStoryUnits();
				return;
			}
		}
		catch (Exception ex)
		{
			VLLogUtil.Log("MoveNextUnit(): " + ex.Message + "@ " + ex.StackTrace);
		}
	}

	private void AssignStoryUnits()
	{
		// A pending choice shows the selector with each choice's text and hides the skip and auto
		// indicators; OnReceiveMessage shows them again after a selection.
		if (_Player.CurrentSelector != null)
		{
			List<string> list = new List<string>();
			foreach (Unit unit in _Player.CurrentSelector.Units)
			{
				ArticleChoice article = unit as ArticleChoice;
				list.Add(article.Text);
			}
			_SelectorDialog.Show(list);

			if (Option.IsSkip())
			{
				_SkipDialog.Hide();
			}
			if (Option.IsAutoForward())
			{
				_AutoDialog.Hide();
			}
		}
		else
		{
			// Stored for OnPress to print in debug mode.
			_Log.Info = _Player.CurrentPointerString;
			if (_Player.NeedToClean)
			{
				// Textures are cleared before the new unit's images are assigned when the Player
				// asks for it.
				_TextureManager.Clear();
			}
			AssignStoryArticleImages(_Player.CurrentImages);
			AssignStoryActEffect(_Player.CurrentCamera);
			AssignStoryActParticles(_Player.ParticlesImage);
			AssignStoryArticleText(_Player.CurrentText);
			AssignStoryArticleSound(_Player.BgmMainSound, _Player.BgmSubSound);
			AssignStoryArticleMovie(_Player.CurrentMovie);
		}
	}

	private void AssignStoryArticleText(ArticleText text)
	{
		_TextDialog.Show(text);
	}

	private void AssignStoryActEffect(ArticleCamera camera)
	{
		// Every ActEffect unit is read; the blind type is overwritten by later units, while the
		// other flags only switch on. Units FADE_IN then SHUTTER_OUT, for example, leave
		// SHUTTER_OUT.
		BlindEffect.TypeCode blind = BlindEffect.TypeCode.NONE;
		bool flash = false;
		bool noise = false;
		bool twirl = false;
		bool sepia = false;
		bool gray = false;
		
		bool device_effect = false;


		if (camera != null)
		{
			foreach (Unit u in camera.Units)
			{
				ActEffect act = u as ActEffect;
				if (act == null)
				{
					continue;
				}
				if (act.Image == ImageEffectType.SHUTTER_IN)
				{
					blind = BlindEffect.TypeCode.SHUTTER_IN;
				}
				if (act.Image == ImageEffectType.SHUTTER_OUT)
				{
					blind = BlindEffect.TypeCode.SHUTTER_OUT;
				}
				if (act.Image == ImageEffectType.FADE_IN)
				{
					blind = BlindEffect.TypeCode.FADE_IN;
				}
				if (act.Image == ImageEffectType.FADE_OUT)
				{
					blind = BlindEffect.TypeCode.FADE_OUT;
				}
				if (act.Image == ImageEffectType.FLASH)
				{
					flash = true;
				}
				if (act.Image == ImageEffectType.NOISE)
				{
					noise = true;
				}
				if (act.Image == ImageEffectType.TWIRL)
				{
					twirl = true;
				}
				if (act.Image == ImageEffectType.SEPIA)
				{
					sepia = true;
				}
				if (act.Image == ImageEffectType.GRAY)
				{
					gray = true;
				}
				
				if (act.Device == DeviceEffectType.VIBRATION)
				{
					device_effect = true;
				}
			}
		}

		// Each effect is explicitly turned on or off on every call, so an effect from the previous
		// unit stops unless this unit repeats it.
		if (blind != BlindEffect.TypeCode.NONE)
		{
			BlindEffect.Singleton().On(blind);
		}
		else
		{
			BlindEffect.Singleton().Off();
		}

		if (flash)
		{
			FlashEffect.Singleton().On();
		}
		else
		{
			FlashEffect.Singleton().Off();
		}

		if (noise)
		{
			NoiseEffectInstance.Singleton().On();
		}
		else
		{
			NoiseEffectInstance.Singleton().Off();
		}
		if (twirl)
		{
			TwirlEffectInstance.Singleton().On();
		}
		else
		{
			TwirlEffectInstance.Singleton().Off();
		}
		if (sepia)
		{
			SepiaEffectInstance.Singleton().On();
		}
		else
		{
			SepiaEffectInstance.Singleton().Off();
		}
		if (gray)
		{
			GrayEffectInstance.Singleton().On();
		}
		else
		{
			GrayEffectInstance.Singleton().Off();
		}
		
		// Vibrates only when the option allows it and some unit asked for a vibration.
		if (Option.EnableVibrate)
		{
			if (device_effect)
			{
				Handheld.Vibrate();
			}
		}
	}

	private void AssignStoryActParticles(ArticleImage image)
	{
		DropEffect drop = DropEffect.Singleton();
		SmokeEffect smoke = SmokeEffect.Singleton();
		RainEffect rain = RainEffect.Singleton();
		FireEffect fire = FireEffect.Singleton();
		SparkEffect spark = SparkEffect.Singleton();
		
		// A null image is how story end and Unload switch every emitter off.
		if (image == null)
		{
			drop.Off();
			smoke.Off();
			rain.Off();
			fire.Off();
			spark.Off();
			return;
		}
		ActParticles drop_act = null;
		ActParticles smoke_act = null;
		ActParticles rain_act = null;
		ActParticles fire_act = null;
		ActParticles spark_act = null;

		// For each particle type, the last matching unit wins.
		foreach (Unit u in image.Units)
		{
			ActParticles act = u as ActParticles;
			if (act == null)
			{
				continue;
			}
			if (act.Type == ParticleType.DROP)
			{
				drop_act = act;
			}
			if (act.Type == ParticleType.SMOKE)
			{
				smoke_act = act;
			}
			if (act.Type == ParticleType.RAIN)
			{
				rain_act = act;
			}
			if (act.Type == ParticleType.FIRE)
			{
				fire_act = act;
			}
			if (act.Type == ParticleType.SPARK)
			{
				spark_act = act;
			}
		}
		
		// All five emitters get the image's texture, together with their act, which is null when
		// no unit of that type was found.
		drop.On(_TextureManager.Get(image.Name), drop_act);
		smoke.On(_TextureManager.Get(image.Name), smoke_act);
		rain.On(_TextureManager.Get(image.Name), rain_act);
		fire.On(_TextureManager.Get(image.Name), fire_act);
		spark.On(_TextureManager.Get(image.Name), spark_act);
	}


	private void AssignStoryArticleImages(ArticleImage[] images)
	{
		// Iterates over the slots, not the images, so images beyond the slot count are ignored and
		// slots beyond the image count get null. Null slot objects are skipped.
		for (int i = 0; i < ImageObjectTable.Length; i++)
		{
			GameObject objp = ImageObjectTable[i];
			ArticleImage image = null;
			if (i < images.Length)
			{
				image = images[i];
			}
			if (objp == null) continue;
			this.AssignArticleImage(objp, image);
		}
	}

	private void AssignArticleImage(GameObject target, ArticleImage image)
	{
		// A slot needs both an ImageEffect and a GUITexture; without either, it is left unchanged.
		ImageEffect scrp = target.GetComponent<ImageEffect>();
		GUITexture gui = target.GetComponent<GUITexture>();
		if (scrp == null || gui == null) return;
		scrp.Setup(image);
	}

	private void AssignStoryArticleSound(ArticleSound main, ArticleSound sub)
	{
		// With the BGM preference off, neither the main track nor the sub track is passed to its
		// player.
		if (!VLUserPrefs.IsBgmFlag)
		{
			return;
		}
		AudioPlayerMain.Play(main);
		AudioPlayerSub.Play(sub);
	}

	private void AssignStoryArticleMovie(ArticleMovie movie)
	{
		// Passes the movie article to the movie player, which fetches through the MovieDownload
		// wired in OnStart.
		_MoviePlayer.Play(movie);
	}


	////////////////////////////////////////////////////////////////////////////////////////////////////
	//
	// Methods for Communication
	//
	////////////////////////////////////////////////////////////////////////////////////////////////////
	public void OnReceiveMessage(MonoBehaviour o, GuiCommunicator.IMessage m)
	{
		// Messages are matched by type, and each branch returns after handling its own type.
		if (m is GuiCommunicator.SelectMessage)
		{
			GuiCommunicator.SelectMessage message = m as GuiCommunicator.SelectMessage;
			// Applies the choice, redraws, and restores the indicators that AssignStoryUnits hid
			// while the selector was open.
			_Player.SelectChoice(message.SelectedIndex);
			this.AssignStoryUnits();
			if (Option.IsSkip())
			{
				_SkipDialog.Show();
			}
			if (Option.IsAutoForward())
			{
				_AutoDialog.Show(Option);
			}
			return;
		}
		if (m is GuiCommunicator.OptionMessage)
		{
			// The whole option object is replaced, then text settings and indicators are
			// reapplied.
			this.Option = (m as GuiCommunicator.OptionMessage);
			AssignTextStream();
			if (Option.IsSkip())
			{
				_SkipDialog.Show();
			}
			if (Option.IsAutoForward())
			{
				_AutoDialog.Show(Option);
			}
			if (Option.IsAutoBackward())
			{
				// Back is called here and again inside MoveNextUnit in backward mode, so when no
				// effect is running the first step goes back two units.
				_BackwardDialog.Show();
				_Player.Back();
				MoveNextUnit();
			}
			return;
		}
		if (m is GuiCommunicator.MenuMessage)
		{
			GuiCommunicator.MenuMessage message = m as GuiCommunicator.MenuMessage;
			// Opening the menu cancels every auto mode.
			if (message.IsShown)
			{
				ChangeAuto2Manual();
			}
			return;
		}
		
		if (m is GuiCommunicator.ErrorMessage)
		{
			GuiCommunicator.ErrorMessage message = m as GuiCommunicator.ErrorMessage;
			// Finishing is left to the error message's IsFinishing flag.
			if (message.IsFinishing)
			{
				Finish();
			}
			return;
		}
		if (m is GuiCommunicator.FinishMessage)
		{
			GuiCommunicator.FinishMessage message = m as GuiCommunicator.FinishMessage;

			// SELECT becomes EXTRA_SELECT when ReturnViewId contains "extra" and STORY_SELECT
			// otherwise; HOME and any other destination end up as HOME.
			GuiCommunicator.FinishDestination dest = GuiCommunicator.FinishDestination.HOME;
			if (message.Destination == GuiCommunicator.FinishDestination.SELECT)
			{
				if(!string.IsNullOrEmpty(_Config.ReturnViewId) && _Config.ReturnViewId.Contains("extra"))
				{
					dest = GuiCommunicator.FinishDestination.EXTRA_SELECT;
				}
				else
				{
					dest = GuiCommunicator.FinishDestination.STORY_SELECT;
				}
			}
			else if (message.Destination == GuiCommunicator.FinishDestination.HOME)
			{
				dest = GuiCommunicator.FinishDestination.HOME;
			}
			// Stored as the lower-case enum name, for example "story_select"; GoingToOtherScene
			// parses it back to pick the scene.
			_Config.ReturnViewId = dest.ToString().ToLower();

			_Config.IsPopupDialogType = null;	//Homeのポップアップ震源対策

			Finish();

			return;
		}
	}

	public void Finish()
	{
		// Only the first call unloads and leaves; later calls return until PrepareConfig resets
		// the flag.
		if (_IsFinished)
		{
			return;
		}
		_IsFinished = true;

		Unload();
		GotoOtherController();
	}

	/// <summary>
	/// The argument is ignored; the application simply quits.
	/// </summary>
	public void Quit(String arg)
	{
		Application.Quit();
	}

	public void Unload()
	{
		// Clear Story
		_Story = null;
		// The player is destroyed before AssignStoryUnits so the redraw uses the emptied player.
		_Player.Destory();
		AssignStoryUnits();

		// Clear Image
		AssignLoadingImage();
		_TextureManager.Clear();
		
		// Set OFF Options
		Option.ChangeAuto2Manual();
		// Clears the text and resets its stream speed to the now-manual options.
		_TextDialog.Write(String.Empty);
		_TextDialog.StreamSpeed = Option.CurrentSpeedValue;

		// Hide Dialogs
		_MenuDialog.Hide();
		_AutoDialog.Hide();
		_SkipDialog.Hide();
		_BackwardDialog.Hide();
		_SelectorDialog.HideSoon();
		NOptionDialog.Singleton().Hide();
		NHistoryDialog.Singleton().Hide();
		NFinishDialog.Singleton().Hide();

		// Clear Caches
		_StoryDownload.ClearWork();
		// Download work and both audio players are released last.
		AudioPlayerMain.Unload();
		AudioPlayerSub.Unload();
	}


	////////////////////////////////////////////////////////////////////////////////////////////////////
	//
	// Methods for UI
	//
	////////////////////////////////////////////////////////////////////////////////////////////////////
	private void GotoOtherController()
	{
		// Logs the config JSON; the catch covers only the part of the coroutine that runs before
		// its first yield.
		VLLogUtil.Log("GotoOtherController(): " + _Config.ToJson());
		try
		{
			StartCoroutine(GoingToOtherScene());
		}
		catch (Exception ex)
		{
			VLLogUtil.Log("GotoOtherController(): " + ex.Message + " @" + ex.StackTrace);
		}
	}

	private void GotoAndroidCalbezo()
	{
		// Starts an activity from the app's own package, passing the config JSON as a string
		// extra, then disposes the intent and activity handles.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		string packageName = currentActivity.Call<string>("getPackageName");
		AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
		intent.Call<AndroidJavaObject>("setClassName", packageName, "com.voltage.activity.VLUnityNavigateActivity");
		intent.Call<AndroidJavaObject>("putExtra", "put_extra_unity_data", _Config.ToJson());
		currentActivity.Call("startActivity", intent);
		intent.Dispose();
		currentActivity.Dispose();
	}

	private IEnumerator GoingToOtherScene()
	{
		// Config tribools become booleans, and only TRUE counts; the free-read and home-tips flags
		// are stored as "1"/"0" and 1/0.
		VLScriptPrefs.IsBannerRelease = _Config.IsBannerRelease == GameConfig.Tribool.TRUE;
		VLScriptPrefs.IsOneEndClear = _Config.IsOneEndClear == GameConfig.Tribool.TRUE;
		VLScriptPrefs.IsEndTipsDisplay = _Config.IsEndTipsDisplay == GameConfig.Tribool.TRUE;
		VLScriptPrefs.IsClear = _Config.IsClear == GameConfig.Tribool.TRUE;
		VLExtraSelectPrefs.FreeReadFlag = _Config.IsFreePlayEnd == GameConfig.Tribool.TRUE ? "1" : "0";
		VLUserPrefs.HomeTipsFlag = _Config.IsSecretAlert == GameConfig.Tribool.TRUE ? 1 : 0;
		VLScriptPrefs.IsCheckQualityFlag = _Config.IsQualityCheckFrag == GameConfig.Tribool.TRUE;
		VLScriptPrefs.NowGStoryTypeId = _Config.GstoryTypeId;
		VLPurchasePrefs.ItemId = _Config.ItemId;
		if (_Config.IsSecretAlert == GameConfig.Tribool.TRUE)
		{
			// Falls back to the current story type when no separate secret-alert type is given.
			VLScriptPrefs.SecretAlertGStoryTypeId = string.IsNullOrEmpty(_Config.SecretAlertGstoryTypeId) ? _Config.GstoryTypeId : _Config.SecretAlertGstoryTypeId;
		}
		// The next story type wins when set; otherwise the current type is stored.
		if (!string.IsNullOrEmpty(_Config.NextGstoryTypeId))
		{
			VLScriptPrefs.GStoryTypeId = _Config.NextGstoryTypeId;
			VLScriptPrefs.IsNextFreePlay = _Config.IsNextFreePlay == GameConfig.Tribool.TRUE;
			VLScriptPrefs.IsFreePlayEnd = _Config.IsFreePlayEnd == GameConfig.Tribool.TRUE;
		}
		else if (!string.IsNullOrEmpty(_Config.GstoryTypeId))
		{
			VLScriptPrefs.GStoryTypeId = _Config.GstoryTypeId;
		}
		if (_Config.IsOneEndClear == GameConfig.Tribool.TRUE)
		{
			VLScriptPrefs.EndTipsGStoryTypeId = _Config.GstoryTypeId;
		}
		
		// Reads the stored preference, which is written above only when a next type exists;
		// otherwise it keeps its earlier value.
		if (VLScriptPrefs.IsFreePlayEnd)
		{
			NLoveDialog.Singleton().Show(_Config.Score, _Config.BranchScore);
			while(NLoveDialog.Singleton().IsShowing())
			{
				yield return 0;
			}
		}
		
		// OnStartStory zeroed these counts after showing them, so non-zero values here were set
		// after the story started.
		NSecretDialog.Singleton().Show(_Config.ClearDialogNumber, _Config.SecretDialogNumber);
		
		while (NSecretDialog.Singleton().IsShowing())
		{
			yield return 0;
		}
		// Closes the masking transition and waits 0.3 s for it before switching scenes.
		MaskingTransitionPlayer.Singleton().Close();

		yield return new WaitForSeconds(0.3f);

		// With both a story type and a movie file, the end movie scene is opened and the rest is
		// skipped. Type "12" with file "ed.mp4", for example, gives SrcGstory.Url +
		// "12/movie/ed.mp4".
		if (!string.IsNullOrEmpty(_Config.GstoryTypeId) && !string.IsNullOrEmpty(_Config.MovieFile))
		{
			if (!string.IsNullOrEmpty(_Config.NextGstoryTypeId))
			{
				VLScriptPrefs.NextGStoryTypeId = _Config.NextGstoryTypeId;
			}
			else
			{
				VLScriptPrefs.NextGStoryTypeId = string.Empty;
			}
			VLScriptPrefs.GStoryTypeId = _Config.GstoryTypeId;
			string movieUrl = VLDirectory.SrcGstory.Url + _Config.GstoryTypeId + "/movie/" + _Config.MovieFile;
			VLScriptPrefs.MovieFileName = movieUrl;
			VLScenePrefs.Previous = VLScene.Game.Name;
			MoveScene(VLScene.EndMovie);
			yield break;
		}

		// The static report flags are cleared after reporting, so each event is sent only once
		// while the flag stays cleared.
		VLLogUtil.Log("IsPrologueEnd : ", Melvemex.GameConfig.IsReportPrologueEnd);
		if (Melvemex.GameConfig.IsReportPrologueEnd)
		{
			VLRemarketingPlugin.ReportReadPrologue();
			// The prologue-end tracking event is sent only for story type "1".
			if (_Config.GstoryTypeId == "1")
			{
				VLAdjustPlugin.TrackEventPrologueEnd(VLScriptPrefs.NowGStoryTypeId);
			}
			Melvemex.GameConfig.IsReportPrologueEnd = false;
		}
		
		VLLogUtil.Log("IsFreePlayEnd : ", Melvemex.GameConfig.IsReportFreePlayEnd);
		if (Melvemex.GameConfig.IsReportFreePlayEnd)
		{
			VLRemarketingPlugin.ReportReadFree();
			
			VLAdjustPlugin.TrackEventTutorialEnd(VLScriptPrefs.NowGStoryTypeId);
			Melvemex.GameConfig.IsReportFreePlayEnd = false;
		}

		// Opens popups for any type other than null, "0" or "1" (OnUpdate handles type "1"), and
		// only outside quality-review mode.
		if (_Config.IsPopupDialogTypeValid() != null && _Config.IsPopupDialogTypeValid() != "0" && _Config.IsPopupDialogTypeValid() != "1" && !VLSiteData.Site.isQualityReviewFlag)
		{
			PopupDialogOfScenario();
		}
		
		// PopupDialogOfScenario sets PlayEndDialogFlag, and only WebViewClosing clears it, so
		// leaving the scene waits here until the popup's webview has closed.
		while (PlayEndDialogFlag)
		{
			yield return 0;
		}

		// SELECT and STORY_SELECT go to story select, EXTRA_SELECT goes to extra, and any other
		// value goes home; JudgeReview reads VLScenePrefs.Next to move there.
		switch (GuiCommunicator.EnumParse<GuiCommunicator.FinishDestination>(_Config.ReturnViewId))
		{
		case GuiCommunicator.FinishDestination.SELECT:
		case GuiCommunicator.FinishDestination.STORY_SELECT:
			VLScriptPrefs.CheckReviewName = "RoadMapController";
			VLScenePrefs.Next = "story_select";
			if (VLTutorialPrefs.IsFirstStorySelect)
			{
				VLTutorialPrefs.TutorialStepType = TUTORIAL_GENRE_SELECT;	// 3
			}
			JudgeReview();
			break;
		case GuiCommunicator.FinishDestination.EXTRA_SELECT:
			VLScriptPrefs.CheckReviewName = "ExtraStoryController";
			VLScenePrefs.Next = "extra";
			JudgeReview();
			break;
		default:
			VLScriptPrefs.CheckReviewName = "HomeController";
			VLScenePrefs.Next = "home";
			if (VLTutorialPrefs.IsFirstHomeToStorySelect)
			{
				VLTutorialPrefs.TutorialStepType = TUTORIAL_STORY_SELECT;	// 2
			}
			JudgeReview();
			break;
		}
	}


	////////////////////////////////////////////////////////////////////////////////////////////////////
	//
	// Methods for internal system
	//
	////////////////////////////////////////////////////////////////////////////////////////////////////
	private bool IsRunningEffect()
	{
		// True while a blind transition runs, while an end dialog is showing, or while any image
		// slot's effect is active.
		if (BlindEffect.Singleton().IsActive())
		{
			return true;
		}

		// secretDialog
		if(NLoveDialog.Singleton().IsShowing() || NSecretDialog.Singleton().IsShowing())
		{
			return true;
		}

		// Every slot is checked even after one is found active.
		bool active = false;
		for (int i = 0; i < ImageObjectTable.Length; i++)
		{
			ImageEffect script = ImageObjectTable[i].GetComponent<ImageEffect>();
			if (script == null) continue;
			if (script.IsActive()) active = true;
		}

		return active;
	}

	private void AssignTextStream()
	{
		// Copies speed, wait and board color from the current options onto the text dialog.
		_TextDialog.StreamSpeed = Option.CurrentSpeedValue;
		_TextDialog.StreamWait = Option.CurrentWaitValue;
		_TextDialog.SetBackgroundColor(Option.BackBoardColor);
	}

	// HomeControllerのJson作成の仕様に合わせます
	private string LoadUserAndScriptJson()
	{
		// Keys come from GameConfig constants and values from the saved user and script
		// preferences; GameConfig.Parse later reads the serialized result.
		var param = new Dictionary<string, object>();

		param.Add(GameConfig.DLAP_UID_PARAM, VLUserPrefs.DlapUid);
		param.Add(GameConfig.FIRST_NAME_PARAM, VLUserPrefs.FirstName);
		param.Add(GameConfig.LAST_NAME_PARAM, VLUserPrefs.LastName);
		param.Add(GameConfig.GSTORY_TYPE_PARAM, VLScriptPrefs.GStoryTypeId);
		param.Add(GameConfig.SCENARIO_PARAM, VLScriptPrefs.ScenarioId);
		param.Add(GameConfig.BRANCH_PARAM, VLScriptPrefs.BranchScore);
		param.Add(GameConfig.SCORE_PARAM, VLScriptPrefs.Score);
		param.Add(GameConfig.RETURN_VIEW_PARAM, VLScriptPrefs.ReturnViewName);

		return MiniJson.Serialize(param);
	}

	private void Notice(string str)
	{
		print(str);
	}

	private void Report(string msg)
	{
		// Error text gets a "UNITY/" prefix after conversion and is sent by POST with user id, app
		// version and OS version.
		msg = "UNITY/" + GameError.SafeConvert(msg);
		ApiClient e = ApiClient.Factory();
		e.Set(global::VLCgiParams.dlap_uid.ToString(), VLUserPrefs.DlapUid);
		e.Set(global::VLCgiParams.apl_ver.ToString(), VLUserPrefs.AplVer);
		e.Set(global::VLCgiParams.os_ver.ToString(), VLUserPrefs.OSVer);
		e.Set(GameConfig.ERROR_REPORT_PARAM, new Dictionary<string, object>
			{
				{"message", msg}
			});
		e.RequestByPost(_Config.BaseUrl + GameConfig.REPORT_ERROR_CGI);
	}

	private void JudgeReview()
	{
		// Outside quality-review mode this may show a store-review prompt and then moves straight
		// to the chosen scene.
		if (!VLSiteData.Site.isQualityReviewFlag)
		{
			CheckReview(VLScriptPrefs.CheckReviewName);
			if (VLScenePrefs.Next == "story_select")
			{
				MoveScene(VLScene.StorySelect);
			}
			else if (VLScenePrefs.Next == "extra")
			{
				MoveScene(VLScene.ExtraSelect);
			}
			else
			{
				MoveScene(VLScene.Home);
			}
			return;
		}

		// In review mode, when the quality check is on and the current type's review flag is 0,
		// the quality review scene opens and the popup data is saved if a popup type other than
		// null, "0" or "1" is pending.
		if (VLScriptPrefs.IsCheckQualityFlag && VLScriptPrefs.GetQualityReviewFlag(VLScriptPrefs.NowGStoryTypeId) == 0)
		{
			VLScriptPrefs.NowScenarioId = this._Config.ScenarioId;	//HomeControllerのCheckQualityReview応答時の_ConfigのGstoryIdとScenarioIdをNowで控えておく

			if (_Config.IsPopupDialogTypeValid() != null && _Config.IsPopupDialogTypeValid() != "0" && _Config.IsPopupDialogTypeValid() != "1")
			{
				VLScriptPrefs.PopupDialogFlag = true;
				VLScriptPrefs.PopupDialogType = _Config.IsPopupDialogType;
				VLScriptPrefs.GStoryTypeId = _Config.GstoryTypeId;
				VLScriptPrefs.NextGStoryTypeId = _Config.NextGstoryTypeId;
				VLScriptPrefs.NextScenarioId = _Config.NextScenarioId;
			}
			else
			{
				VLScriptPrefs.PopupDialogFlag = false;
			}

			MoveScene(VLScene.QualityReview);
		}
		else if (_Config.IsPopupDialogTypeValid() != null && _Config.IsPopupDialogTypeValid() != "0" && _Config.IsPopupDialogTypeValid() != "1")
		{
			VLScriptPrefs.PopupDialogFlag = true;
			VLScriptPrefs.PopupDialogType = _Config.IsPopupDialogType;
			VLScriptPrefs.GStoryTypeId = _Config.GstoryTypeId;
			VLScriptPrefs.NextGStoryTypeId = _Config.NextGstoryTypeId;
			VLScriptPrefs.NextScenarioId = _Config.NextScenarioId;
			MoveScene(VLScene.QualityReview);
		}
		else
		{
			// No popup is pending, so the scene is picked from VLScenePrefs.Next as in the
			// non-review path.
			VLScriptPrefs.PopupDialogFlag = false;

			if (VLScenePrefs.Next == "story_select")
			{
				MoveScene(VLScene.StorySelect);
			}
			else if (VLScenePrefs.Next == "extra")
			{
				MoveScene(VLScene.ExtraSelect);
			}
			else
			{
				MoveScene(VLScene.Home);
			}
		}
	}

	private void CheckReview(string scene)
	{
		// The prompt appears only for a clear that is not a one-end clear, and only while the
		// count is below the site limit; with a limit of 3, for example, it shows on at most three
		// such finishes.
		if (VLScriptPrefs.IsClear && !VLScriptPrefs.IsOneEndClear && VLUserPrefs.ReviewCount < VLSiteData.Site.ReviewCount)
		{
			VLUserPrefs.ReviewCount++;
			VLDialog.StoreReview.Show(scene, "ReviewDialogResult");
			VLProperties.iSReveiwDialog = true;
		}
	}

	public void PopupDialogOfScenario()
	{
		// OnPopupDialogOfScenario()が再帰的に呼ばれるのを防ぐためのif文
		if(_IsPlayEndPopUp == true)
		{
			return;
		}

		_IsPlayEndPopUp = true;

		// While PlayEndDialogFlag is true, OnUpdate neither calls Finish nor TryStartStory, so the
		// next chapter cannot start behind the popup.
		PlayEndDialogFlag = true;		//スタートのトリガーOFF
		// The loading dialog is hidden so it does not cover the popup.
		_LoadingDialog.Hide();

		// The popup reads its type and the current and next story ids from the script preferences.
		VLScriptPrefs.PopupDialogType = _Config.IsPopupDialogType;
		VLScriptPrefs.GStoryTypeId = _Config.GstoryTypeId;
		VLScriptPrefs.NextGStoryTypeId = _Config.NextGstoryTypeId;
		VLScriptPrefs.NextScenarioId = _Config.NextScenarioId;
		if(_Config.IsPopupDialogTypeValid() == "1" && _Config.GstoryTypeId == "1")
		{
			VLAdjustPlugin.TrackEventPrologueEnd(_Config.GstoryTypeId);
		}

		// Opens the popup by sending ReadMoreOpen to the object named PlayController; the flags
		// set above are cleared only through WebviewClose.
		GameObject.Find("PlayController").SendMessage("ReadMoreOpen", true);
	}

	public void WebviewClose()
	{
		// The loading dialog comes back because the next step after the popup is starting,
		// finishing or leaving.
		_LoadingDialog.Show();
		StartCoroutine(WebViewClosing());
	}

	private IEnumerator WebViewClosing()
	{
		// OnUpdate and GoingToOtherScene stay blocked for this one-second wait.
		yield return new WaitForSeconds(1);
		PlayEndDialogFlag = false;		//スタートのトリガーON
		// The stored popup type is cleared and the re-entry guard reset, so the next
		// IsPopupDialogTypeValid check no longer sees the old type.
		_Config.IsPopupDialogType = null;
		_IsPlayEndPopUp = false;
	}
}
