/*
 * Checks the story sheet format from JSON through to a typed tree of articles and acts. One JSON
 * sheet that holds every unit kind is parsed and checked by a single shared assertion. The same
 * check is then run on a copy rebuilt through ToHash and on a sheet loaded from a zip by
 * Loader.TryLoad. The last test feeds broken archives and expects TryLoad to give null and leave a
 * non-empty Log error.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Calbezo4b;
using ICSharpCode.SharpZipLib.Zip;
using Melvemex;
using Xunit;

public class Calbezo4bFormatTests
{
	// Every unit kind once, each field away from its default; the two units whose "act" /
	// "article" value differs from a class name only by case must be dropped.
	private const string SHEET = @"{""number"":1,""next"":2,""units"":[
		{""article"":""block"",""units"":[
			{""article"":""text"",""text"":""Hello""},
			{""article"":""image"",""name"":""bg.png"",""units"":[
				{""act"":""move"",""origin"":""LEFT"",""far"":""FRONT"",""widthscale"":0.5,""heightscale"":1.5,""destination"":""MORE_RIGHT""},
				{""act"":""far"",""far"":""MIDDLE""}]},
			{""article"":""image"",""name"":""a.png"",""units"":[
				{""act"":""fix"",""origin"":""TOP"",""far"":""MIDDLE"",""widthscale"":0.25,""heightscale"":0.75}]},
			{""article"":""image"",""name"":""b.png"",""units"":[
				{""act"":""shake"",""origin"":""BOTTOM"",""direction"":""VERTICAL""}]},
			{""article"":""image"",""name"":""c.png"",""units"":[
				{""act"":""swap"",""origin"":""MORE_TOP"",""subname"":""d.png"",""mainframe"":10,""subframe"":20}]},
			{""article"":""image"",""name"":""rain.png"",""units"":[
				{""act"":""particles"",""type"":""RAIN"",""speed"":2.5,""volume"":30,""size"":0.125,""far"":""FRONT""}]},
			{""article"":""sound"",""name"":""bgm.ogg"",""sub"":true},
			{""article"":""camera"",""units"":[{""act"":""effect"",""image"":""SEPIA"",""device"":""VIBRATION""}]},
			{""article"":""movie"",""name"":""op.mp4""},
			{""act"":""Fix""},
			{""article"":""Text"",""text"":""dropped""}]},
		{""article"":""selector"",""units"":[
			{""article"":""choice"",""text"":""Go"",""units"":[{""act"":""jump"",""number"":3}]}]},
		{""article"":""piece"",""name"":""memo"",""units"":[{""article"":""text"",""text"":""kept""}]}]}";

	/// <summary>
	/// MiniJson.Deserialize returns an object; the cast assumes the top-level JSON value is an
	/// object and throws InvalidCastException for an array or a scalar.
	/// </summary>
	private static Sheet ParseSheet(string json)
	{
		return Sheet.Parse((Dictionary<string, object>)Util.MiniJson.Deserialize(json));
	}

	/// <summary>
	/// Every test that yields a parsed sheet runs this same check, so one expected tree covers
	/// direct parsing, the ToHash round trip and zip loading. The block in SHEET lists eleven
	/// units, and the count of 9 proves the two case-variant units ("Fix" and "Text") were dropped
	/// rather than parsed.
	/// </summary>
	private static void AssertTree(Sheet sheet)
	{
		Assert.Equal(1, sheet.Number);
		Assert.Equal(2, sheet.NextNumber);
		Assert.Equal(3, sheet.Units.Count);

		ArticleBlock block = Assert.IsType<ArticleBlock>(sheet.Units[0]);
		Assert.Equal(9, block.Units.Count);
		Assert.Equal("Hello", Assert.IsType<ArticleText>(block.Units[0]).Text);

		ArticleImage image = Assert.IsType<ArticleImage>(block.Units[1]);
		Assert.Equal("bg.png", image.Name);
		ActMove move = Assert.IsType<ActMove>(image.Units[0]);
		Assert.Equal(AnchorType.LEFT, move.Origin);
		Assert.Equal(FarType.FRONT, move.Far);
		Assert.Equal(0.5f, move.WidthScale);
		Assert.Equal(1.5f, move.HeightScale);
		Assert.Equal(AnchorType.MORE_RIGHT, move.Destination);
		Assert.Equal(FarType.MIDDLE, Assert.IsType<ActFar>(image.Units[1]).Far);
		// The parser links each act back to the image article that holds it.
		Assert.Same(image, move.GetParent());

		ActFix fix = Assert.IsType<ActFix>(Assert.Single(block.Units[2].Units));
		Assert.Equal(AnchorType.TOP, fix.Origin);
		Assert.Equal(FarType.MIDDLE, fix.Far);
		Assert.Equal(0.25f, fix.WidthScale);
		Assert.Equal(0.75f, fix.HeightScale);

		ActShake shake = Assert.IsType<ActShake>(Assert.Single(block.Units[3].Units));
		Assert.Equal(AnchorType.BOTTOM, shake.Origin);
		Assert.Equal(DirectionType.VERTICAL, shake.Direction);

		ActSwap swap = Assert.IsType<ActSwap>(Assert.Single(block.Units[4].Units));
		Assert.Equal(AnchorType.MORE_TOP, swap.Origin);
		Assert.Equal("d.png", swap.SubName);
		Assert.Equal(10, swap.MainFrame);
		Assert.Equal(20, swap.SubFrame);

		ActParticles particles = Assert.IsType<ActParticles>(Assert.Single(block.Units[5].Units));
		Assert.Equal(ParticleType.RAIN, particles.Type);
		Assert.Equal(2.5f, particles.Speed);
		Assert.Equal(30f, particles.Volume);
		Assert.Equal(0.125f, particles.Size);
		// The particles act's distance uses TinyFarType, a separate enum from the FarType of move,
		// far and fix.
		Assert.Equal(TinyFarType.FRONT, particles.Far);

		ArticleSound sound = Assert.IsType<ArticleSound>(block.Units[6]);
		Assert.Equal("bgm.ogg", sound.Name);
		Assert.True(sound.Sub);

		ActEffect effect = Assert.IsType<ActEffect>(Assert.Single(Assert.IsType<ArticleCamera>(block.Units[7]).Units));
		Assert.Equal(ImageEffectType.SEPIA, effect.Image);
		Assert.Equal(DeviceEffectType.VIBRATION, effect.Device);

		Assert.Equal("op.mp4", Assert.IsType<ArticleMovie>(block.Units[8]).Name);

		ArticleSelector selector = Assert.IsType<ArticleSelector>(sheet.Units[1]);
		ArticleChoice choice = Assert.IsType<ArticleChoice>(Assert.Single(selector.Units));
		Assert.Equal("Go", choice.Text);
		Assert.Equal(3, Assert.IsType<ActJump>(Assert.Single(choice.Units)).Number);

		ArticlePiece piece = Assert.IsType<ArticlePiece>(sheet.Units[2]);
		Assert.Equal("memo", piece.Name);
		Assert.Equal("kept", Assert.IsType<ArticleText>(Assert.Single(piece.Units)).Text);
	}

	[Fact]
	public void SheetParseBuildsEveryUnitKind()
	{
		AssertTree(ParseSheet(SHEET));
	}

	[Fact]
	public void SheetToHashParsesBackToTheSameTree()
	{
		// The sheet goes tree, hash, JSON text, tree again. The final equality requires that
		// serializing a reparsed sheet reproduces the same JSON text, so ToHash must emit its keys
		// and values in a stable form.
		string json = Util.MiniJson.Serialize(ParseSheet(SHEET).ToHash());
		Sheet again = ParseSheet(json);
		AssertTree(again);
		Assert.Equal(json, Util.MiniJson.Serialize(again.ToHash()));
	}

	/// <summary>
	/// Disposing the ZipOutputStream writes the archive's central directory. The stream is read
	/// only after the using block, and MemoryStream.ToArray still works after the stream has been
	/// closed.
	/// </summary>
	private static byte[] Zip(params (string name, byte[] data)[] entries)
	{
		MemoryStream m = new MemoryStream();
		using (ZipOutputStream zip = new ZipOutputStream(m))
		{
			foreach ((string name, byte[] data) in entries)
			{
				zip.PutNextEntry(new ZipEntry(name));
				zip.Write(data, 0, data.Length);
			}
		}
		return m.ToArray();
	}

	private static byte[] Utf8(string s)
	{
		return Encoding.UTF8.GetBytes(s);
	}

	[Fact]
	public void TryLoadReadsSheetsByNumberAndPicturesByName()
	{
		byte[] picture = new byte[] { 1, 2, 3 };
		// script.json is a JSON array of sheets. The second sheet, number 5, has no "next" and no
		// units, so it tests the smallest sheet accepted.
		VStory4 story = new Loader().TryLoad(Zip(
			("script.json", Utf8("[" + SHEET + @",{""number"":5,""units"":[]}]")),
			("bg.png", picture)));

		Assert.NotNull(story);
		// Sheets are keyed by their "number" field. Resources hold every other zip entry by name,
		// so script.json itself is not among them.
		Assert.Equal(new[] { 1, 5 }, story.Sheets.Keys);
		AssertTree(story.Sheets[1]);
		Assert.Equal(5, story.Sheets[5].Number);
		Assert.Equal(new[] { "bg.png" }, story.Resources.Keys);
		Assert.Equal(picture, story.Resources["bg.png"]);
	}

	/// <summary>
	/// The five cases are: a few bytes that are not a complete archive; an archive without
	/// script.json; a script.json holding one object instead of an array; truncated JSON; and a
	/// sheet with no "number".
	/// </summary>
	public static IEnumerable<object[]> BadFiles()
	{
		yield return new object[] { new byte[] { 0x50, 0x4b, 1, 2, 3 } };
		yield return new object[] { Zip(("bg.png", new byte[] { 1 })) };
		yield return new object[] { Zip(("script.json", Utf8(@"{""number"":1,""units"":[]}"))) };
		yield return new object[] { Zip(("script.json", Utf8("[1,"))) };
		yield return new object[] { Zip(("script.json", Utf8(@"[{""next"":2,""units"":[]}]"))) };
	}

	[Theory]
	[MemberData(nameof(BadFiles))]
	public void TryLoadGivesNullAndLogsForAnUnreadableFile(byte[] bytes)
	{
		_ = Log.Singleton().Error;
		Assert.Null(new Loader().TryLoad(bytes));
		Assert.NotEqual("", Log.Singleton().Error);
	}
}
