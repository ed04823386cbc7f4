/*
 * Plays a 4a story file without a scene. Load reads it after calling SetVersion30 on the loader,
 * gives a config with a fixed user name and the story to VStoryPlayer, and opens the sheet with
 * the lowest key. Do turns tap, choose N and history into the player's Next, SwitchChoice and
 * History, and Screen prints the current band: its text, pictures and effects, or its choices,
 * then the sheet and status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calbezo4a;
using Melvemex;

/// <summary>
/// Plays a Calbezo 4a story file with VStoryPlayer by the same commands as the scenes: tap,
/// choose N and history.
/// </summary>
public class Vapl
{
	/// <summary>
	/// One player for the whole session; every command works on its current band.
	/// </summary>
	private VStoryPlayer _Player = new VStoryPlayer();

	/// <summary>
	/// Null when the file cannot be read as a 4a story; the loader's log then says why.
	/// </summary>
	public static Vapl Load(string path)
	{
		VStoryLoader loader = new VStoryLoader();
		loader.SetVersion30();
		VStory story = loader.Load(path);
		if (story == null)
		{
			return null;
		}
		Vapl vapl = new Vapl();
		vapl._Player.LoadConfig(new GameConfig(true) { UserFirstName = "Alex", UserLastName = "Reed" });
		vapl._Player.LoadStory(story);
		// Play starts from the sheet with the smallest key.
		vapl._Player.SelectSheet(story.Sheets.Keys.Min());
		return vapl;
	}

	public string Do(string command)
	{
		string[] words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Non-null while a choice is waiting.
		VStory.Selector selector = _Player.CurrentBand as VStory.Selector;
		int number;
		if (words.Length == 1 && words[0] == "tap")
		{
			if (selector != null)
			{
				// Tapping is refused until a choice is made.
				return "choose first";
			}
			_Player.Next();
		}
		else if (words.Length == 2 && words[0] == "choose" && int.TryParse(words[1], out number))
		{
			// Only 1 to the choice count is taken: "choose 2" switches to index 1.
			if (selector == null || number < 1 || number > selector.Choices.Count)
			{
				return "no choice " + number + " on screen";
			}
			_Player.SwitchChoice(number - 1);
		}
		else if (words.Length == 1 && words[0] == "history")
		{
			// One history entry per line, each indented four spaces.
			return "history:\n    " + string.Join("\n", _Player.History).Replace("\n", "\n    ") + "\n";
		}
		else if (words.Length != 0)
		{
			return "unknown command";
		}
		return Screen();
	}

	public string Screen()
	{
		List<string> lines = new List<string>();
		VStory.Text text = _Player.CurrentBand as VStory.Text;
		VStory.Selector selector = _Player.CurrentBand as VStory.Selector;
		if (text != null)
		{
			lines.Add("text: " + string.Join("\n", text.Lines).Replace("\n", "\n    "));
			// Empty picture names are dropped, and the line is left out when all three are empty.
			string[] pictures = { Picture("back", text.BackImg), Picture("left", text.CharImgLeft), Picture("right", text.CharImgRight) };
			if (pictures.Any(p => p != null))
			{
				lines.Add("pictures: " + string.Join("  ", pictures.Where(p => p != null)));
			}
			List<string> effects = new List<string>();
			if (text.Blind != VStory.Text.EffectType.None) effects.Add("blind " + text.Blind);
			if (text.IsFlash) effects.Add("flash");
			if (text.IsDeviceVibrating) effects.Add("vibration");
			if (text.Mode == VStory.Text.ModeType.FullScreen) effects.Add("full screen");
			if (effects.Count > 0)
			{
				lines.Add("effects: " + string.Join(", ", effects));
			}
		}
		if (selector != null)
		{
			// Choices are numbered from 1, as "choose" expects.
			lines.Add("choices: " + string.Join("  ", selector.Choices.Select((c, i) => (i + 1) + ") " + c.Text)));
		}
		lines.Add("sheet: " + _Player.SheetNo + "  status: " + _Player.Status);
		return string.Join("\n", lines) + "\n";
	}

	private static string Picture(string place, string name)
	{
		return string.IsNullOrEmpty(name) ? null : place + " " + name;
	}
}
