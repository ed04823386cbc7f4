using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// A scene's world: the game's settings in a temp Resources folder point it at the server
/// stand-in, run in-process on a free loopback port over content the test writes; a temp device
/// folder and fresh prefs. The server's request lines are kept in ServerLog.
/// </summary>
public sealed class Stage : IDisposable
{
	public StringWriter ServerLog = new StringWriter();
	private string _Root = Directory.CreateTempSubdirectory("scenes").FullName;
	private string _Resources = Resources.Root;
	private TextWriter _Console = Console.Out;
	private GameServer.Server _Server;

	public Stage()
	{
		int port = FreePort();
		Put("Resources/ServerUrl.txt", "http://127.0.0.1:" + port + "/");
		Site("VLAstraEn");
		Put("Resources/Prefabs/LoadingAnimation.prefab", "");
		Resources.Root = Path.Combine(_Root, "Resources");
		Application.persistentDataPath = Path.Combine(_Root, "data");
		Application.temporaryCachePath = Path.Combine(_Root, "cache");
		PlayerPrefs.DeleteAll();
		Console.SetOut(TextWriter.Synchronized(ServerLog));
		_Server = new GameServer.Server(port, Path.Combine(_Root, "content"));
		_Server.Start();
	}

	/// <summary>
	/// A loopback port no one listens on, for the server stand-in.
	/// </summary>
	public static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	/// <summary>
	/// The Site setting, read afresh at its next use, as it is again after the stage.
	/// </summary>
	public void Site(string name)
	{
		Put("Resources/Site.txt", name);
		ForgetSite();
	}

	private static void ForgetSite()
	{
		typeof(VLSiteData).GetField("_Site", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	/// <summary>
	/// A file of the site's content, by its path under the site's folder.
	/// </summary>
	public void Write(string path, string text, string site = "astra")
	{
		Put("content/" + site + "/" + path, text);
	}

	public void Write(string path, byte[] bytes)
	{
		Put("content/astra/" + path, "");
		File.WriteAllBytes(Path.Combine(_Root, "content/astra", path), bytes);
	}

	private void Put(string path, string text)
	{
		string file = Path.Combine(_Root, path);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, text);
	}

	public void Dispose()
	{
		Engine.Reset();
		_Server.Stop();
		Console.SetOut(_Console);
		Resources.Root = _Resources;
		ForgetSite();
		Directory.Delete(_Root, true);
	}
}

/// <summary>
/// The story scene, built by the example's scene builder and played by its commands against the
/// server stand-in: chapter 1 steps One, Two, Three, then a choice jumping to sheet 2 or 3;
/// chapter 2 is one step.
/// </summary>
public class GameSceneTests : IDisposable
{
	private const string CHAPTER1 = "[{'number':1,'next':0,'units':["
		+ "{'article':'block','units':[{'article':'image','name':'bg.png','units':[{'act':'fix'}]},{'article':'text','text':'One'}]},"
		+ "{'article':'block','units':[{'article':'image','name':'bg.png','units':[{'act':'fix'}]},"
		+ "{'article':'image','name':'ch.png','units':[{'act':'fix','origin':'RIGHT'}]},{'article':'text','text':'Two'}]},"
		+ "{'article':'block','units':[{'article':'text','text':'Three'}]},"
		+ "{'article':'block','units':[{'article':'selector','units':["
		+ "{'article':'choice','text':'Left','units':[{'act':'jump','number':2}]},{'article':'choice','text':'Right','units':[{'act':'jump','number':3}]}]}]}]},"
		+ "{'number':2,'next':0,'units':[{'article':'block','units':[{'article':'text','text':'Left path'}]}]},"
		+ "{'number':3,'next':0,'units':[{'article':'block','units':[{'article':'text','text':'Right path'}]}]}]";

	private const string CHAPTER2 = "[{\"number\":1,\"next\":0,\"units\":[{\"article\":\"block\",\"units\":[{\"article\":\"text\",\"text\":\"Last\"}]}]}]";

	private Stage _Stage = new Stage();
	private Host _Host = new Host();

	public GameSceneTests()
	{
		_Stage.Write("dl/gstory/1/script/1/script.json", CHAPTER1.Replace('\'', '"'));
		_Stage.Write("dl/gstory/1/script/1/bg.png", Png(1280, 720));
		_Stage.Write("dl/gstory/1/script/1/ch.png", Png(400, 600));
		_Stage.Write("dl/gstory/1/script/2/script.json", CHAPTER2);
	}

	public void Dispose()
	{
		_Stage.Dispose();
	}

	// A PNG header: signature and IHDR with the size, all Texture2D.LoadImage reads.
	private static byte[] Png(int width, int height)
	{
		byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 0, 0, 0, 0, 0 };
		BitConverter.GetBytes(IPAddress.HostToNetworkOrder(width)).CopyTo(png, 16);
		BitConverter.GetBytes(IPAddress.HostToNetworkOrder(height)).CopyTo(png, 20);
		return png;
	}

	private string Start(string scenario, string returnView)
	{
		Scenes.BuildGame("u1", "1", scenario, returnView);
		_Host.Settle();
		return _Host.Screen();
	}

	[Theory]
	[InlineData("story_select", "StorySelect")]
	[InlineData("extra_select", "ExtraSelect")]
	[InlineData("", "Home")]
	public void TapsPlayAChapterChoiceGoesToServerNextChapterStartsClearMovesToReturnView(string returnView, string scene)
	{
		string screen = Start("1", returnView);
		Assert.Contains("text: One", screen);
		Assert.Contains("pictures: 0: bg.png at (0.50, 0.50)\n", screen);
		Assert.Contains("pictures: 0: bg.png at (0.50, 0.50)  1: ch.png at (0.75, 0.50)", _Host.Do("tap"));
		_Host.Do("tap");
		Assert.Contains("choices: 1) Left  2) Right", _Host.Do("tap"));
		Assert.Contains("text: Right path", _Host.Do("choose 2"));

		screen = _Host.Do("tap");
		Assert.Contains("choice_answer={\"1\":\"2\"}", _Stage.ServerLog.ToString());
		Assert.Contains("text: Last", screen);
		Assert.DoesNotContain("scene:", screen);
		Assert.Contains("scene: moved to " + scene, _Host.Do("tap"));
	}

	[Fact]
	public void SkipPlaysToTheEndWithoutTaps()
	{
		Start("1", "home");
		Assert.Contains("choices: 1) Left  2) Right", _Host.Do("skip"));
		Assert.Contains("scene: moved to Home", _Host.Do("choose 1"));
		Assert.Contains("scenario=2", _Stage.ServerLog.ToString());
	}

	[Fact]
	public void BackwardStepsBackToTheFirstStep()
	{
		Start("1", "home");
		_Host.Do("tap");
		Assert.Contains("text: Three", _Host.Do("tap"));
		string screen = _Host.Do("back");
		Assert.Contains("text: One", screen);
		Assert.Contains("pictures: 0: bg.png at (0.50, 0.50)\n", screen);
		Assert.DoesNotContain("backward", screen);
		screen = _Host.Do("history");
		Assert.Contains("history: One\n", screen);
		Assert.DoesNotContain("Two", screen);
	}

	[Theory]
	[InlineData("home", "story_select", "Home")]
	[InlineData("story", "story_select", "StorySelect")]
	[InlineData("story", "extra", "ExtraSelect")]
	public void FinishDialogLeavesForItsDestination(string button, string returnView, string scene)
	{
		Start("1", returnView);
		Assert.Contains("scene: moved to " + scene, _Host.Do("finish " + button));
	}

	[Fact]
	public void ErrorWindowRetriesThenFinishLeavesForTheReturnView()
	{
		string screen = Start("9", "story_select");
		Assert.Contains("[Retry]  [Finish]", screen);
		int tries = _Stage.ServerLog.ToString().Split("GET /astra/dl/gstory/1/script/9.bytes").Length - 1;
		Assert.Contains("[Finish]", _Host.Do("retry"));
		Assert.Equal(2 * tries, _Stage.ServerLog.ToString().Split("GET /astra/dl/gstory/1/script/9.bytes").Length - 1);
		Assert.Contains("scene: moved to StorySelect", _Host.Do("quit-error"));
	}

	[Fact]
	public void LoadPlaysTheChapterTheAppsJsonNames_AfterItsPopupCloses()
	{
		// No chapter chosen yet: the story comes with the JSON the app hands to Load.
		Scenes.BuildGame("u1", "1", "", "home");
		Engine.Frame();
		StoryHandler.Singleton().Load("{\"dlap_uid\":\"u1\",\"gstory_type_id\":\"1\",\"scenario_id\":\"2\",\"popup_dialog_type\":\"1\"}");
		_Host.Settle();
		string screen = _Host.Do("wait 60");
		Assert.Contains("appli_read_more.cgi?dlap_uid=u1", screen);
		Assert.Contains("(popup)", screen);
		Assert.DoesNotContain("text:", screen);
		Assert.Contains("text: Last", _Host.Do("close"));
	}

	[Fact]
	public void AMovieNotYetCachedPlaysOnItsStep_OneTheServerLacksPlaysNothing()
	{
		_Stage.Write("dl/gstory/1/script/3/script.json", ("[{'number':1,'next':0,'units':["
			+ "{'article':'block','units':[{'article':'movie','name':'op.mp4'},{'article':'text','text':'A'}]},"
			+ "{'article':'block','units':[{'article':'movie','name':'none.mp4'},{'article':'text','text':'B'}]}]}]").Replace('\'', '"'));
		_Stage.Write("dl/gstory/1/movie/op.mp4", new byte[] { 9 });
		Assert.Contains("movie: ", Start("3", "home"));
		Assert.Equal(new byte[] { 9 }, File.ReadAllBytes(Handheld.LastMovie));
		string screen = _Host.Do("tap");
		Assert.Contains("text: B", screen);
		Assert.DoesNotContain("movie:", screen);
	}

	// Plays chapter 1 through its left path to its end; returns the screen then.
	private string PlayChapter1()
	{
		Start("1", "home");
		foreach (string command in new[] { "tap", "tap", "tap", "choose 1" })
		{
			_Host.Do(command);
		}
		return _Host.Do("tap");
	}

	[Fact]
	public void ChapterEndFollowsTheServersFlags()
	{
		// popup type 1: the read-more popup holds the next chapter; the plain clear asks for the
		// store review, once.
		_Stage.Write("dl/gstory/1/script/1/play_check.json", "{\"popup_dialog_type\":\"1\"}");
		string screen = PlayChapter1();
		Assert.Contains("appli_read_more.cgi?dlap_uid=u1&gstory_type_id=1&next_gstory_type_id=1&next_scenario_id=2&popup_dialog_type=1 (popup)", screen);
		Assert.DoesNotContain("text:", screen);
		Assert.Contains("text: Last", _Host.Do("close"));
		Assert.Contains("store review: asked", _Host.Do("tap"));

		// the secret, then the love dialog open the next chapter
		_Stage.Write("dl/gstory/1/script/1/play_check.json", "{\"clear_dialog_type\":\"2\",\"secret_dialog_type\":\"1\",\"score\":\"40\",\"branch_score\":\"50\"}");
		Assert.Contains("secret: clear_2, secret_1", PlayChapter1());
		Assert.Contains("love: 40/50", _Host.Do("tap"));
		Assert.Contains("text: Last", _Host.Do("tap"));
		screen = _Host.Do("tap");
		Assert.Contains("scene: moved to Home", screen);
		Assert.DoesNotContain("store review", screen);

		// an ending movie, and a secret alert for the story type the server names
		_Stage.Write("dl/gstory/1/script/2/play_check.json", "{\"movie_file_name\":\"end.mp4\",\"secret_alert_flag\":\"1\",\"secret_alert_gstory_type_id\":\"5\"}");
		Start("2", "home");
		Assert.Contains("scene: moved to EndMovie", _Host.Do("tap"));
		Assert.EndsWith("/astra/dl/gstory/1/movie/end.mp4", VLScriptPrefs.MovieFileName);
		Assert.Equal("5", VLScriptPrefs.SecretAlertGStoryTypeId);

		// the quality review of a site that has it, in the scene the clear loads, then the return view
		_Stage.Site("VLHtkoiEn");
		_Stage.Write("dl/gstory/1/script/2/script.json", CHAPTER2, "htkoi");
		_Stage.Write("dl/gstory/1/script/2/play_check.json", "{\"clear_flag\":\"1\",\"quality_review_check_flag\":\"1\"}", "htkoi");
		Start("2", "home");
		screen = _Host.Do("tap");
		Assert.Contains("scene: loaded QualityReview", screen);
		Assert.Contains("appli_quality_review.cgi?dlap_uid=u1&gstory_type_id=1&scenario_id=2 (full screen)", screen);
		Assert.Contains("scene: moved to Home", _Host.Do("close"));
	}
}
