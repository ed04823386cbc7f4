/*
 * Chooses a mode from the command line: a 4a story file played through Vapl, or one of three
 * scenes built by Scenes and driven through Host. Either way the first screen is printed, then
 * each console line goes to that mode's Do until "quit" or the end of input.
 */
using System;
using System.Collections.Generic;
using Melvemex;

/// <summary>
/// Starts a scene or a 4a story file and reads commands from the console until "quit".
/// </summary>
public static class Program
{
	private const string USAGE =
		"usage: example Game --dlap_uid U --type T --scenario N [--return_view home|story_select|extra] [--campaign_story 1]\n"
		+ "       example QualityReview\n"
		+ "       example StorySelectVoice --voice FILE\n"
		+ "       example vapl FILE\n"
		+ "commands: tap, choose N, menu, skip, auto, auto-speed, back, history, option, text-speed, board,\n"
		+ "          vibrate, finish home|story|cancel, retry, quit-error, close, wait N, quit";

	public static int Main(string[] args)
	{
		// A file that cannot be loaded prints the log's error and exits with 1.
		if (args.Length == 2 && args[0] == "vapl")
		{
			Vapl vapl = Vapl.Load(args[1]);
			if (vapl == null)
			{
				Console.Error.WriteLine("cannot read " + args[1] + "\n" + Log.Singleton().Error);
				return 1;
			}
			Console.WriteLine(vapl.Screen());
			return Loop(vapl.Do);
		}

		Dictionary<string, string> options = new Dictionary<string, string>();
		// Options are read as "--key value" pairs after the scene name, up to the first word
		// without "--".
		for (int i = 1; i + 1 < args.Length && args[i].StartsWith("--"); i += 2)
		{
			options[args[i].Substring(2)] = args[i + 1];
		}
		// The scene counts only when every later argument forms a pair: 7 arguments need 3
		// options, and a repeated key lowers the count and fails.
		string scene = args.Length % 2 == 1 && options.Count == args.Length / 2 ? args[0] : null;
		if (scene == VLScene.Game.Name && options.ContainsKey("dlap_uid") && options.ContainsKey("type") && options.ContainsKey("scenario"))
		{
			string returnView, campaign;
			// Only "1" sets the campaign flag.
			VLScriptPrefs.CampaignStoryFlag = options.TryGetValue("campaign_story", out campaign) && campaign == "1";
			Scenes.BuildGame(options["dlap_uid"], options["type"], options["scenario"],
				options.TryGetValue("return_view", out returnView) ? returnView : "home");
		}
		else if (scene == VLScene.QualityReview.Name && options.Count == 0)
		{
			Scenes.BuildQualityReview();
		}
		else if (scene == "StorySelectVoice" && options.ContainsKey("voice"))
		{
			VLScriptPrefs.VoiceStoryFileName = options["voice"];
			Scenes.BuildStorySelectVoice();
		}
		else
		{
			Console.Error.WriteLine(USAGE);
			// Exit code 2 for a command line that fits no mode.
			return 2;
		}
		Host host = new Host();
		// Runs the start-up frames so the first screen is already settled.
		host.Settle();
		Console.WriteLine(host.Screen());
		return Loop(host.Do);
	}

	private static int Loop(Func<string, string> run)
	{
		string line;
		// Trimmed so " quit " also ends; the end of input ends too, and both return 0.
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			Console.WriteLine(run(line));
		}
		return 0;
	}
}
