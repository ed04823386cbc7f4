/*
 * Exercises the Calbezo 4a story pieces without a scene around them. A VStory built in code is
 * saved by VStoryLoader in UTF-8 or Shift_JIS, read back and checked field by field. The binary
 * XML codec is round-tripped under the 3.0 and 2.3 tag tables. VStoryPlayer is walked through a
 * choice to the end, or to an error. GameError and ButtonEffectConfig are checked as lookup
 * tables, and the tests share Log.Singleton, so error checks read it before the step under test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Calbezo4a;
using Melvemex;
using Xunit;

// The first commit's code that needs nothing else: the Calbezo 4a loader, binary XML and player,
// the error table and the button effect table.
public class FirstCommitTests
{
	// As in Unity, the engine is up before any script runs; its start registers shift_jis.
	public FirstCommitTests ()
	{
		UnityEngine.Engine.Reset ();
	}

	static VStory.Text Line (int no, string text, bool end)
	{
		return new VStory.Text { No = no, Lines = new[] { text }, IsEnd = end };
	}

	// Sheet 1: text 1, then a choice ("Go": text 2 and sheet 2; "Stay": text 3); sheet 2 ends the story.
	static VStory TwoSheets ()
	{
		// NextNo 9 names no sheet in this story; it reappears as the next sheet of the "Stay"
		// choice after a save and load.
		var s1 = new VStory.Sheet { No = 1, NextNo = 9 };
		// The "[0]" prefix and the name tag survive the loader verbatim and are resolved only by
		// the player, which turns this line into "Aoi\nHi Mia".
		s1.Texts.Add (1, Line (1, "[0]Hi [USER_FIRST_NAME]", false));
		s1.Texts.Add (2, Line (2, "A", true));
		s1.Texts.Add (3, Line (3, "B", true));
		s1.Selector = new VStory.Selector { BeginNo = 1 };
		s1.Selector.Choices.Add (new VStory.Choice { Text = "Go", NextTextNo = 2, NextSheetNo = 2, Point = 5 });
		s1.Selector.Choices.Add (new VStory.Choice { Text = "Stay", NextTextNo = 3 });
		var s2 = new VStory.Sheet { No = 2, NextNo = 9 };
		s2.Texts.Add (1, Line (1, "お終い", true));
		// ViewNames is indexed by the bracketed number at the start of a line, so "[0]" picks
		// "Aoi".
		var story = new VStory { GameId = 7, ViewNames = new List<string> { "Aoi", "Ren" } };
		story.Sheets.Add (1, s1);
		story.Sheets.Add (2, s2);
		return story;
	}

	static VStoryLoader Loader (string charset)
	{
		var loader = new VStoryLoader ();
		loader.SetCharset (charset);
		loader.SetVersion30 ();
		return loader;
	}

	[Theory]
	[InlineData (VStoryLoader.UTF8)]
	[InlineData (VStoryLoader.SJIS)]
	public void Loader_SaveThenLoad_KeepsSheetsSelectorAndResource (string charset)
	{
		var dir = Directory.CreateTempSubdirectory ().FullName;
		var log = Log.Singleton ();
		// Reads the shared log before the loader is set up; the check below then expects it empty,
		// so a valid charset and version must log nothing.
		_ = log.Error;
		var first = Loader (charset);
		Assert.Equal ("", log.Error);
		var png = new byte[] { 1, 2, 3 };
		var built = TwoSheets ();
		built.Resources.Add ("絵.png", new VStory.Resource { Name = "絵.png", Data = png });
		first.Load (built);
		Assert.True (first.Save (Path.Combine (dir, "a.vapl")));
		var bytes = File.ReadAllBytes (Path.Combine (dir, "a.vapl"));
		var encoding = Encoding.GetEncoding (charset);
		// Compares hex strings so the check finds the encoded bytes of the sheet-2 text anywhere
		// in the file, which shows it was written in the chosen charset.
		Assert.Contains (Convert.ToHexString (encoding.GetBytes ("お終い")), Convert.ToHexString (bytes));

		// Loading the file and saving it again keeps its resource.
		var second = Loader (charset);
		Assert.NotNull (second.Load (bytes));
		Assert.True (second.Save (Path.Combine (dir, "b.vapl")));

		var story = Loader (charset).Load (Path.Combine (dir, "b.vapl"));
		Assert.Equal (7, story.GameId);
		Assert.Equal (new[] { "Aoi", "Ren" }, story.ViewNames);
		Assert.Equal (new[] { 1, 2 }, story.Sheets.Keys.OrderBy (k => k));
		Assert.Equal (new[] { "[0]Hi [USER_FIRST_NAME]" }, story.Sheets [1].Texts [1].Lines);
		Assert.Equal (new[] { "お終い" }, story.Sheets [2].Texts [1].Lines);
		Assert.True (story.Sheets [2].Texts [1].IsEnd);
		Assert.False (story.Sheets [1].Texts [1].IsEnd);
		var selector = story.Sheets [1].Selector;
		Assert.Equal (1, selector.BeginNo);
		// "Stay" set no next sheet or point, yet it comes back as 9 and 0; 9 is its sheet's
		// NextNo.
		Assert.Equal (new[] { "Go:2:2:5", "Stay:3:9:0" }, selector.Choices.Select (c => c.Text + ":" + c.NextTextNo + ":" + c.NextSheetNo + ":" + c.Point));
		Assert.Equal (png, story.Resources ["絵.png"].Data);
		// Ext was never set but comes back as "png", the extension of the resource name.
		Assert.Equal ("png", story.Resources ["絵.png"].Ext);

		// Cleared, the loader reads a file without the resources of the one before.
		var plain = Loader (charset);
		plain.Load (TwoSheets ());
		Assert.True (plain.Save (Path.Combine (dir, "c.vapl")));
		// After Clear, the reused loader is given version 3.0 again before it reads c.vapl, which
		// has no resources.
		second.Clear ();
		second.SetVersion30 ();
		Assert.Empty (second.Load (File.ReadAllBytes (Path.Combine (dir, "c.vapl"))).Resources);
	}

	[Fact]
	public void Loader_BadInput_LogsAndReturnsNull ()
	{
		var log = Log.Singleton ();
		_ = log.Error;
		// A loader with neither charset nor version set refuses any bytes.
		Assert.Null (new VStoryLoader ().Load (new byte[] { 1, 0, 0, 0, 0 }));
		Assert.Contains ("Not SET", log.Error);
		// An empty document, then a record that claims 9 data bytes and has none.
		Assert.Null (Loader (VStoryLoader.UTF8).Load (new byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 9 }));
		Assert.NotEqual ("", log.Error);
		Assert.Null (Loader (VStoryLoader.UTF8).Load ("/nonexistent/story.vapl"));
		new VStoryLoader ().SetCharset ("no-such-charset");
		Assert.NotEqual ("", log.Error);
	}

	[Fact]
	public void Loader_SaveXml_WritesTheBuiltDocument ()
	{
		var path = Path.Combine (Directory.CreateTempSubdirectory ().FullName, "story.xml");
		var loader = new VStoryLoader ();
		loader.SaveXml (path);
		// With no version set and nothing loaded, SaveXml writes no file.
		Assert.False (File.Exists (path));
		loader.SetVersion30 ();
		loader.Load (TwoSheets ());
		loader.SaveXml (path);
		var xml = new XmlDocument ();
		xml.Load (path);
		var scenario = xml.SelectSingleNode ("/game/scenarios/scenario[scenario_no=1]");
		// The second choice's text is written as select_b; a text band marked IsEnd gets "[NEXT]"
		// appended and text_end "YES".
		Assert.Equal ("Stay", scenario.SelectSingleNode ("select_b").InnerText);
		Assert.Equal ("A[NEXT]", scenario.SelectSingleNode ("texts/text[text_no=2]/text_text").InnerText);
		Assert.Equal ("YES", scenario.SelectSingleNode ("texts/text[text_no=2]/text_end").InnerText);
	}

	[Fact]
	public void BinaryXml_RoundTrip_DropsUnknownAndEmptyElements ()
	{
		var doc = new TinyBinaryXml (TinyBinaryXml.CalbezoVer.VER_30);
		doc.LoadXml ("<game><game_id>7</game_id><unknown><game_name>x</game_name></unknown><game_name/>"
			+ "<scenarios><scenario><select_g>g</select_g></scenario></scenarios></game>");
		var bytes = doc.WriteBinaryXml (Encoding.UTF8).ToArray ();
		var back = new TinyBinaryXml (TinyBinaryXml.CalbezoVer.VER_30);
		Assert.True (back.LoadBinaryXml (Encoding.UTF8, bytes));
		// The unknown element, its child and the empty game_name all vanish in the round trip.
		Assert.Equal ("<game><game_id>7</game_id><scenarios><scenario><select_g>g</select_g></scenario></scenarios></game>", back.OuterXml);
		// The same byte names another tag in the 2.3 table.
		var old = new TinyBinaryXml (TinyBinaryXml.CalbezoVer.VER_23);
		old.LoadBinaryXml (Encoding.UTF8, bytes);
		Assert.Equal ("g", old.SelectSingleNode ("//select_a_point").InnerText);
		Assert.False (new TinyBinaryXml (TinyBinaryXml.CalbezoVer.VER_30).LoadBinaryXml (Encoding.UTF8, new byte[] { 3, 1, 0 }));
	}

	[Fact]
	public void Player_PlaysThroughChoiceToTheEnd ()
	{
		var player = new VStoryPlayer ();
		var config = new GameConfig (true);
		config.UserFirstName = "Mia";
		player.LoadConfig (config);
		player.LoadStory (TwoSheets ());
		Assert.Equal (VStoryPlayer.PlayerStatus.Loaded, player.Status);
		Assert.True (player.SelectSheet (1));
		// History entry for text 1: "[0]" becomes the view name "Aoi" plus a newline, and
		// [USER_FIRST_NAME] becomes the configured "Mia".
		Assert.Equal (new[] { "Aoi\nHi Mia" }, player.History);
		// Next on text 1 yields the selector, and further Next calls keep returning it until a
		// choice is made.
		Assert.IsType<VStory.Selector> (player.Next ());
		Assert.IsType<VStory.Selector> (player.Next ());
		// Only the first pick is recorded; "Go" sends the sheet on to sheet 2.
		Assert.True (player.SwitchChoice (1));
		Assert.True (player.SwitchChoice (0));
		// The first pick, "Stay" at index 1, is stored one-based as "2" under sheet 1's number,
		// while the later pick of index 0 decides the path: text 2, "A".
		Assert.Equal ("2", player.Choiced ["1"]);
		Assert.Equal (new[] { "A" }, ((VStory.Text)player.CurrentBand).Lines);
		player.Next ();
		Assert.Equal (2, player.SheetNo);
		Assert.False (player.SwitchChoice (0));
		// After sheet 2's end text, Next returns null and the player finishes.
		Assert.Null (player.Next ());
		Assert.Equal (VStoryPlayer.PlayerStatus.Finished, player.Status);
		Assert.Equal (new[] { "Aoi\nHi Mia", "A", "お終い" }, player.History);
	}

	[Fact]
	public void Player_MissingNextText_EndsWithError ()
	{
		var player = new VStoryPlayer ();
		player.LoadConfig (new GameConfig (true));
		var story = TwoSheets ();
		// Without the end flag the player looks for a following text on sheet 2, which does not
		// exist.
		story.Sheets [2].Texts [1].IsEnd = false;
		player.LoadStory (story);
		Assert.True (player.SelectSheet (2));
		Assert.Null (player.Next ());
		Assert.Equal (VStoryPlayer.PlayerStatus.Error, player.Status);
		// Once in Error, the player refuses to select any sheet.
		Assert.False (player.SelectSheet (1));
	}

	[Fact]
	public void GameError_GetClonesKnownCodes_AndHandlersFireOnce ()
	{
		// Get returns a separate copy per call: the handler added here does not make a fresh copy
		// retry-enabled, and InvokeRetry fires it once though it is called twice.
		var error = GameError.Get (GameError.USER_PLAY_CHECK);
		Assert.Equal ("CanNotCheckUserPlay", error.ForSystem);
		var calls = 0;
		error.OnRetry += e => calls++;
		Assert.False (GameError.Get (GameError.USER_PLAY_CHECK).IsEnableRetry ());
		error.InvokeRetry ();
		error.InvokeRetry ();
		Assert.Equal (1, calls);
		// A code not in the table yields an entry with code -1 and no English text.
		var unknown = GameError.Get (1);
		Assert.Equal (-1, unknown.Code);
		Assert.Null (unknown.ForEnglish);
		// SafeConvert maps " = " to ":", and maps ", ", ";" and the newline to "&".
		Assert.Equal ("a:b&c&d&e", GameError.SafeConvert ("a = b, c;d\ne"));
	}

	[Fact]
	public void ButtonEffectConfig_BuiltOnceWithEachButtonsSettings ()
	{
		// getInstance builds the table once and returns the same object, indexed by button name.
		var table = ButtonEffectConfig.getInstance ();
		Assert.Same (table, ButtonEffectConfig.getInstance ());
		Assert.Equal (ButtonEffectConfig.EFFECT_TYPE.POP_UP, table ["Skip"].play);
		Assert.Equal (ButtonEffectConfig.SE_TYPE.SE_02, table ["ButtonHome"].se);
	}
}
