/*
 * Drives a built scene one typed command at a time and reports what it then shows. Do hands the
 * split words to Press, which finds the target dialog by object name and sends it a message,
 * clicks the IMGUI window or closes the web view; Settle then runs frames until the screen is
 * still, and Screen reports. Describe reads each section (text, choices, pictures, effects,
 * sounds, dialogs, window, web view, scene) from objects looked up by name. The fields hold the
 * vibration, movie and store review counts from the previous report, plus a pending scene load, so
 * each Screen reports those events once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The device around a built scene: runs the player loop, turns typed commands into the presses
/// NGUI, IMGUI and the web view would deliver, and tells what the screen shows.
/// </summary>
public class Host
{
	// A command's frames run until the screen has been still this long with nothing loading.
	private const int QUIET_FRAMES = 20;
	/// <summary>
	/// Settle stops after this many frames even if the screen never stays still, for example while
	/// a change keeps the description moving every frame.
	/// </summary>
	private const int MAX_FRAMES = 600;

	/// <summary>
	/// Each pair is an object name and the word reported while it is shown; several objects share
	/// "loading", which Describe lists once and IsLoading uses to keep Settle running.
	/// </summary>
	private static readonly string[][] DIALOGS =
	{
		new[] { "Loading", "loading" }, new[] { "LoadingDlQualityReview", "loading" },
		new[] { "LoadingDlStorySelectVoice", "loading" }, new[] { "ReadyMark", "ready" },
		new[] { "SkipMark", "skip" }, new[] { "AutoPlayMark", "auto" }, new[] { "BackwardMark", "backward" },
		new[] { "MenuPanel", "menu" }, new[] { "HistoryPanel", "history" }, new[] { "OptionPanel", "option" },
		new[] { "NFinishDialog", "finish" }, new[] { "SecretPanel", "secret" }, new[] { "LovePanel", "love" },
		new[] { "MaskPanel", "mask" },
	};
	/// <summary>
	/// Base names only: Effects looks for name + "Front" and name + "Back", the two children
	/// Scenes.Particles creates under each effect.
	/// </summary>
	private static readonly string[] PARTICLES = { "Drop", "Smoke", "Rain", "Fire", "Spark" };
	/// <summary>
	/// Command word to the message sent to NMenuDialog; Press's default branch takes only these
	/// keys, through MenuButton.
	/// </summary>
	private static readonly Dictionary<string, string> MENU_BUTTONS = new Dictionary<string, string>
	{
		{ "skip", "OnSkip" }, { "auto", "OnAuto" }, { "back", "OnBackward" }, { "history", "OnHistory" },
		{ "option", "OnOption" }, { "finish", "OnFinish" },
	};
	/// <summary>
	/// The word after "finish" to the message sent to NFinishDialog.
	/// </summary>
	private static readonly Dictionary<string, string> FINISH_BUTTONS = new Dictionary<string, string>
	{
		{ "home", "OnHome" }, { "story", "OnStory" }, { "cancel", "OnCancel" },
	};
	/// <summary>
	/// The keys match Press's case labels for the option dialog, so the indexer lookup there cannot
	/// miss.
	/// </summary>
	private static readonly Dictionary<string, string> OPTION_BUTTONS = new Dictionary<string, string>
	{
		{ "text-speed", "OnTextSpeed" }, { "board", "OnBoardColor" }, { "vibrate", "OnVibrate" },
	};

	/// <summary>
	/// These baselines are read when the Host is built, so the first Screen reports only what
	/// happened after that.
	/// </summary>
	private int _Vibrations = Handheld.VibrateCount;
	private string _Movie = Handheld.LastMovie;
	private int _Reviews = VLDialog.StoreReview.ShowCount;
	/// <summary>
	/// Set by Settle when it builds QualityReview and cleared by Screen once reported.
	/// </summary>
	private string _Loaded;

	/// <summary>
	/// Runs one command and the frames that follow it; returns what the screen then shows, or why
	/// the command was not taken.
	/// </summary>
	public string Do(string command)
	{
		// RemoveEmptyEntries lets runs of spaces separate words; a blank command reports the
		// screen without running a frame.
		string[] words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return Screen();
		}
		// Press returns null when it took the command; a refusal is returned as is, with no frames
		// run.
		string refusal = Press(words);
		if (refusal != null)
		{
			return refusal;
		}
		// "wait N" has already run its own N frames in Press, so it reports right after them
		// instead of settling.
		if (words[0] != "wait")
		{
			Settle();
		}
		return Screen();
	}

	/// <summary>
	/// Frames until the screen has settled: at once on a scene change, an open web view, the
	/// error window or a voice that plays, else once nothing has moved for a while and nothing is
	/// loading. A move to QualityReview loads that scene, as Unity does, and settles there.
	/// </summary>
	public void Settle()
	{
		// The description before any frame, so the first frame's change resets the quiet count.
		string last = Describe();
		int quiet = 0;
		// Ends after QUIET_FRAMES quiet frames in a row or MAX_FRAMES in all, whichever comes
		// first.
		for (int i = 0; i < MAX_FRAMES && quiet < QUIET_FRAMES; i++)
		{
			Engine.Frame();
			if (SceneManager.GetActiveScene().name == VLScene.QualityReview.Name)
			{
				// The frames go on in the new scene, so the caller gets that scene settled, with
				// the load reported by the next Screen.
				Scenes.BuildQualityReview();
				_Loaded = VLScene.QualityReview.Name;
			}
			// The first frame may still show a window the command has just closed.
			else if (SceneManager.GetActiveScene().name != "" || IsVoicePlaying() || (i > 0 && (WebView.Current != null || IsErrorShown())))
			{
				// A moved scene, a playing voice, or from the second frame an open web view or
				// error window ends Settle here, without waiting for quiet frames.
				return;
			}
			string now = Describe();
			// Any change or an open loading dialog restarts the count: with 20 needed, a change on
			// the fifteenth still frame starts it over from 0.
			quiet = now == last && !IsLoading() ? quiet + 1 : 0;
			last = now;
		}
	}

	/// <summary>
	/// What the screen shows now, plus the scene loaded, the vibrations, movies and store review
	/// dialogs since the last call.
	/// </summary>
	public string Screen()
	{
		string screen = Describe();
		if (_Loaded != null)
		{
			// The load goes first, ahead of the screen's own lines.
			screen = "scene: loaded " + _Loaded + "\n" + screen;
			_Loaded = null;
		}
		// Comparing with the baseline and then moving it reports the vibration once; several
		// vibrations between two calls give one line.
		if (Handheld.VibrateCount != _Vibrations)
		{
			screen += "device: vibrated\n";
			_Vibrations = Handheld.VibrateCount;
		}
		// Only a change in the last movie's name is reported.
		if (Handheld.LastMovie != _Movie)
		{
			screen += "movie: " + Handheld.LastMovie + "\n";
			_Movie = Handheld.LastMovie;
		}
		if (VLDialog.StoreReview.ShowCount != _Reviews)
		{
			screen += "store review: asked\n";
			_Reviews = VLDialog.StoreReview.ShowCount;
		}
		return screen;
	}

	private string Press(string[] words)
	{
		// Stays 0 for one-word commands: a bare "choose" looks for Choice0, which Scenes never
		// builds, and a bare "wait" runs no frames.
		int number = 0;
		// At most two words, and the second must be a number except after "finish": "choose x" is
		// refused here, "finish home" is checked below.
		if (words.Length > 2 || (words.Length == 2 && words[0] != "finish" && !int.TryParse(words[1], out number)))
		{
			return "unknown command";
		}
		switch (words[0])
		{
		case "tap":
			return Tap();
		case "choose":
			if (!IsShown("Choice" + number))
			{
				return "no choice " + number + " on screen";
			}
			// Choices on screen count from 1 and OnSelect takes an index from 0: "choose 2" sends
			// OnSelect(1).
			return Send("NSelectorDialog", "OnSelect", number - 1);
		case "menu":
			return Send("NMenuDialog", "Show", null);
		case "finish":
			string button;
			// Exactly one of home, story or cancel.
			if (words.Length != 2 || !FINISH_BUTTONS.TryGetValue(words[1], out button))
			{
				return "finish home|story|cancel";
			}
			// MenuButton opens the menu if needed and has already sent OnFinish before the story
			// button is checked.
			string refusal = MenuButton("finish");
			if (refusal == null && button == "OnStory" && !GameObject.Find("button_story").GetComponent<UIButton>().enabled)
			{
				return "the story button is disabled";
			}
			// A refusal from the menu step wins over the finish dialog's button.
			return refusal ?? Send("NFinishDialog", button, null);
		case "auto-speed":
			return IsShown("AutoPlayMark") ? Send("NAutoPlayDialog", "OnPress", null) : "no auto-play mark on screen";
		case "text-speed":
		case "board":
		case "vibrate":
			return IsShown("OptionPanel") ? Send("NOptionDialog", OPTION_BUTTONS[words[0]], null) : "the option dialog is not open";
		case "retry":
		case "quit-error":
			if (!IsErrorShown())
			{
				return "no error window";
			}
			// IsErrorShown knows the error window by a "[Finish]" entry in GUI.Shown; the click
			// names the button by its text.
			GUI.Click(words[0] == "retry" ? "Retry" : "Finish");
			return null;
		case "close":
			if (WebView.Current == null)
			{
				return "no web view open";
			}
			// Closing fires the view's OnClosed, which drops its object and sends
			// SendWebViewStatus(false) to the scene controller.
			WebView.Current.Close();
			return null;
		case "wait":
			// A negative count runs no frames.
			for (int i = 0; i < number; i++)
			{
				Engine.Frame();
			}
			return null;
		default:
			return MENU_BUTTONS.ContainsKey(words[0]) ? MenuButton(words[0]) : "unknown command";
		}
	}

	// A press lands on the top dialog that takes presses, else on the story's tap area. The
	// error window's back mask takes every press.
	private string Tap()
	{
		if (IsErrorShown())
		{
			return "the error window is open";
		}
		if (IsShown("NFinishDialog"))
		{
			// The checks go from the top dialog down, so a finish dialog over the history panel
			// gets the press.
			return Send("NFinishDialog", "OnPress", true);
		}
		if (IsShown("HistoryPanel"))
		{
			// History and option close on a press through Hide instead of taking OnPress.
			return Send("NHistoryDialog", "Hide", null);
		}
		if (IsShown("OptionPanel"))
		{
			return Send("NOptionDialog", "Hide", null);
		}
		if (IsShown("SecretPanel"))
		{
			return Send("NSecretDialog", "OnPress", true);
		}
		if (IsShown("LovePanel"))
		{
			return Send("NLoveDialog", "OnPress", true);
		}
		return Send("NGameDialog", "OnPress", true);
	}

	// The menu's buttons: the menu is opened first when it is closed.
	private string MenuButton(string name)
	{
		// A missing NMenuDialog ends here with its refusal, before any button is pressed.
		if (!IsShown("MenuPanel"))
		{
			string refusal = Send("NMenuDialog", "Show", null);
			if (refusal != null)
			{
				return refusal;
			}
		}
		// The button message goes out in the same frame as Show, with no frame between them.
		return Send("NMenuDialog", MENU_BUTTONS[name], null);
	}

	private static string Send(string target, string method, object value)
	{
		// A target Find does not return is refused as not on screen instead of throwing.
		GameObject obj = GameObject.Find(target);
		if (obj == null)
		{
			return "no " + target + " on screen";
		}
		// Commands without an argument pass null as the message value.
		obj.SendMessage(method, value);
		return null;
	}

	private static bool IsShown(string name)
	{
		return GameObject.Find(name) != null;
	}

	private static bool IsErrorShown()
	{
		return GUI.Shown.Contains("[Finish]");
	}

	private static bool IsLoading()
	{
		foreach (string[] dialog in DIALOGS)
		{
			// Only the entries tagged "loading" count.
			if (dialog[1] == "loading" && IsShown(dialog[0]))
			{
				return true;
			}
		}
		return false;
	}

	private static bool IsVoicePlaying()
	{
		return Sound("voiceObject", "voice") != null;
	}

	private static string Describe()
	{
		// Sections keep this fixed order; Line drops empty ones, and "(nothing)" stands for a
		// screen where every section is empty.
		List<string> lines = new List<string>();
		Line(lines, "text", Label("TextBoard", "TextLabel"));
		List<string> choices = new List<string>();
		// The Choices check runs each pass, so no button is read while the selector is hidden; a
		// button counts only while shown with text, as in "1) Stay  2) Leave".
		for (int i = 1; IsShown("Choices") && i <= Scenes.CHOICE_BUTTONS; i++)
		{
			string choice = Label("Choice" + i, "Choice" + i);
			if (choice != null)
			{
				choices.Add(i + ") " + choice);
			}
		}
		Line(lines, "choices", string.Join("  ", choices));

		List<string> pictures = new List<string>();
		for (int i = 0; i < Scenes.IMAGE_SLOTS; i++)
		{
			GameObject slot = GameObject.Find("Image" + i);
			// An empty or missing slot is skipped; a filled one shows its texture name and local
			// position to two decimals.
			Texture texture = slot == null ? null : slot.GetComponent<GUITexture>().texture;
			if (texture != null)
			{
				Vector3 p = slot.transform.localPosition;
				pictures.Add(i + ": " + texture.name + " at (" + p.x.ToString("0.00") + ", " + p.y.ToString("0.00") + ")");
			}
		}
		Line(lines, "pictures", string.Join("  ", pictures));
		Line(lines, "effects", string.Join(", ", Effects()));
		// Channels in a fixed order, each as "channel clip" and only while playing.
		Line(lines, "bgm", string.Join(", ", new[] { Sound("BgmMain", "main"), Sound("BgmSub", "sub"),
			Sound("TinySoundPlayer", "menu"), Sound("voiceObject", "voice") }.Where(s => s != null)));

		List<string> dialogs = new List<string>();
		foreach (string[] dialog in DIALOGS)
		{
			// Dedupes shared words: Loading and LoadingDlQualityReview shown together give
			// "loading" once.
			if (IsShown(dialog[0]) && !dialogs.Contains(dialog[1]))
			{
				dialogs.Add(dialog[1]);
			}
		}
		Line(lines, "dialogs", string.Join(", ", dialogs));
		// The auto-play speed is read as the mark's sprite name.
		Line(lines, "auto speed", IsShown("AutoPlayMark") ? GameObject.Find("AutoPlayMark").GetComponent<UISprite>().spriteName : null);
		Line(lines, "love", Label("LovePanel", "LoveLabel"));
		// Names the sprites of whichever of ClearImage and SecretImage are shown.
		Line(lines, "secret", IsShown("SecretPanel") ? string.Join(", ", new[] { "ClearImage", "SecretImage" }
			.Where(IsShown).Select(n => GameObject.Find(n).GetComponent<UISprite>().spriteName)) : null);
		Line(lines, "history", Label("HistoryPanel", "HistoryLabel"));
		Line(lines, "option", Label("OptionPanel", "OptionLabel"));
		Line(lines, "window", string.Join("  ", GUI.Shown));
		if (WebView.Current != null)
		{
			Line(lines, "web view", WebView.Current.Url + (WebView.Current.IsPopup ? " (popup)" : " (full screen)"));
		}
		// No scene line while the active scene name is empty; a move shows as "moved to" and its
		// name.
		Line(lines, "scene", SceneManager.GetActiveScene().name == "" ? null : "moved to " + SceneManager.GetActiveScene().name);
		return lines.Count == 0 ? "(nothing)\n" : string.Join("\n", lines) + "\n";
	}

	private static List<string> Effects()
	{
		List<string> effects = new List<string>();
		GameObject camera = GameObject.Find("camera_story");
		if (camera != null)
		{
			// Camera effects count while their component is enabled.
			if (camera.GetComponent<GrayscaleEffect>().enabled) effects.Add("gray");
			if (camera.GetComponent<NoiseEffect>().enabled) effects.Add("noise");
			if (camera.GetComponent<SepiaToneEffect>().enabled) effects.Add("sepia");
			if (camera.GetComponent<TwirlEffect>().enabled) effects.Add("twirl");
		}
		if (IsShown("Blind")) effects.Add("blind");
		GameObject flash = GameObject.Find("FlashEffect");
		// Scenes parks the flash plane at y 1.5; it counts only once the effect has brought it
		// below 1.
		if (flash != null && flash.transform.position.y < 1f) effects.Add("flash");
		foreach (string particle in PARTICLES)
		{
			// "Drop" with a shown DropFront gives "drop (front)".
			if (IsShown(particle + "Front")) effects.Add(particle.ToLower() + " (front)");
			if (IsShown(particle + "Back")) effects.Add(particle.ToLower() + " (back)");
		}
		return effects;
	}

	private static string Sound(string name, string channel)
	{
		GameObject obj = GameObject.Find(name);
		AudioSource source = obj == null ? null : obj.GetComponent<AudioSource>();
		// Null for a missing object, a missing AudioSource or one not playing, so the caller can
		// filter it out.
		if (source == null || !source.isPlaying)
		{
			return null;
		}
		return channel + " " + source.clip.name;
	}

	// The label's text while its panel is shown.
	private static string Label(string panel, string label)
	{
		GameObject obj = GameObject.Find(label);
		// The label is read only while its panel is shown, even if the label object itself is
		// found.
		if (!IsShown(panel) || obj == null)
		{
			return null;
		}
		return obj.GetComponent<UILabel>().text;
	}

	private static void Line(List<string> lines, string title, string value)
	{
		if (!string.IsNullOrEmpty(value))
		{
			// Continuation lines are indented four spaces: "a\nb" under text gives "text: a" then
			// "    b".
			lines.Add(title + ": " + value.Replace("\n", "\n    "));
		}
	}
}
