/*
 * Drives the Calbezo 4b Player over stories built in code. Play fills a VStory4 keyed by sheet
 * number, gives the player a config naming the user Mika Sato, and loads the story, which starts
 * play at the first block. Each test then steps with Next, Back and SelectChoice. It checks what
 * the player exposes: current text, pictures, particles, sounds, camera, movie, selector, history
 * and recorded choices.
 */
using System.Collections.Generic;
using Calbezo4b;
using Melvemex;
using Xunit;

public class PlayerTests
{
	private static ArticleBlock Block(params Unit[] units)
	{
		ArticleBlock b = new ArticleBlock();
		foreach (Unit u in units) b.UnitsAdd(u);
		return b;
	}

	private static Sheet Sheet(int number, int next, params Unit[] blocks)
	{
		Sheet s = new Sheet() { Number = number, NextNumber = next };
		foreach (Unit u in blocks) s.UnitsAdd(u);
		return s;
	}

	/// <summary>
	/// Loading puts the player in Playing on its first block, or in Finished at once when there is
	/// nothing to play.
	/// </summary>
	private static Player Play(params Sheet[] sheets)
	{
		VStory4 story = new VStory4();
		foreach (Sheet s in sheets) story.Sheets[s.Number] = s;
		GameConfig config = new GameConfig(true) { UserFirstName = "Mika", UserLastName = "Sato" };
		Player p = new Player();
		p.SetConfig(config);
		p.Load(story);
		return p;
	}

	private static ArticleText Text(string t) { return new ArticleText() { Text = t }; }

	private static ArticleImage Image(string name, Unit act)
	{
		ArticleImage i = new ArticleImage() { Name = name };
		i.UnitsAdd(act);
		return i;
	}

	private static ArticleChoice Choice(string text, int jump)
	{
		ArticleChoice c = new ArticleChoice() { Text = text };
		// A jump of 0 leaves the choice without ActJump, so picking it continues to the next block
		// of the same sheet.
		if (jump > 0) c.UnitsAdd(new ActJump() { Number = jump });
		return c;
	}

	[Fact]
	public void StepsThroughBlocksAndNextSheetsToFinished()
	{
		Assert.Equal(Player.StatusType.Start, new Player().Status);
		// sheet 5 comes first (lowest number), sheet 6 has no blocks and leads on to 9
		Player p = Play(Sheet(9, 0, Block(Text("c"))), Sheet(6, 9), Sheet(5, 6, Block(Text("a")), new ArticleText(), Block(Text("b"))));
		Assert.Equal(Player.StatusType.Playing, p.Status);
		Assert.Equal("a", p.CurrentText.Text);
		Assert.Equal("sheet=5 block=0", p.CurrentPointerString);
		p.Next();
		Assert.Equal("sheet=5 block=1", p.CurrentPointerString);
		Assert.Equal("b", p.CurrentText.Text);
		p.Next();
		Assert.Equal("sheet=9 block=0", p.CurrentPointerString);
		p.Next();
		Assert.Equal(Player.StatusType.Finished, p.Status);
		Assert.Equal(new[] { "a", "b", "c" }, p.History);

		Assert.Equal(Player.StatusType.Finished, Play().Status);
	}

	[Fact]
	public void PicturesStayUntilABlockBringsItsOwn()
	{
		ArticleImage bg = Image("bg", new ActFix());
		ArticleImage man = Image("man", new ActShake());
		ArticleImage rain = Image("rain", new ActParticles() { Type = ParticleType.RAIN });
		ArticleImage far = Image("far", new ActFar());
		// NeedToClean is true only on a step whose block changed the pictures or particles; the
		// empty last block keeps the rain.
		Player p = Play(Sheet(1, 0, Block(bg, man), Block(far), Block(rain), Block()));
		Assert.Equal(new[] { bg, man }, p.CurrentImages);
		Assert.Null(p.ParticlesImage);
		Assert.True(p.NeedToClean);
		p.Next();	// an image with no ActFix is not a picture
		Assert.Equal(new[] { bg, man }, p.CurrentImages);
		Assert.False(p.NeedToClean);
		p.Next();	// a particles-only block replaces the pictures
		Assert.Empty(p.CurrentImages);
		Assert.Same(rain, p.ParticlesImage);
		Assert.True(p.NeedToClean);
		p.Next();
		Assert.Same(rain, p.ParticlesImage);
		Assert.False(p.NeedToClean);
	}

	[Fact]
	public void BgmChannelsStayUntilChangedAndEmptyNameStops()
	{
		ArticleSound main = new ArticleSound() { Name = "m.mp3" };
		ArticleSound sub = new ArticleSound() { Name = "s.mp3", Sub = true };
		// An empty name on the sub channel stops it while the main sound plays on.
		Player p = Play(Sheet(1, 0, Block(main, sub), Block(), Block(new ArticleSound() { Name = "", Sub = true })));
		Assert.Same(main, p.BgmMainSound);
		Assert.Same(sub, p.BgmSubSound);
		p.Next();
		Assert.Same(main, p.BgmMainSound);
		Assert.Same(sub, p.BgmSubSound);
		p.Next();
		Assert.Same(main, p.BgmMainSound);
		Assert.Null(p.BgmSubSound);
	}

	[Fact]
	public void TextCameraMovieBelongToTheirBlock()
	{
		ArticleCamera cam = new ArticleCamera();
		ArticleMovie movie = new ArticleMovie() { Name = "op.mp4" };
		Player p = Play(Sheet(1, 0, Block(Text("x"), cam, movie), Block()));
		Assert.Same(cam, p.CurrentCamera);
		Assert.Same(movie, p.CurrentMovie);
		p.Next();
		Assert.Null(p.CurrentText);
		Assert.Null(p.CurrentCamera);
		Assert.Null(p.CurrentMovie);
	}

	[Fact]
	public void SelectorWaitsAndChoicesJumpOrGoOn()
	{
		ArticleSelector sel = new ArticleSelector();
		sel.UnitsAdd(Choice("stay, [USER_FIRST_NAME]", 0));
		sel.UnitsAdd(Choice("go", 3));
		Player p = Play(Sheet(1, 0, Block(Text("q")), Block(sel), Block(Text("stayed"))), Sheet(3, 0, Block(Text("went"))));
		p.Next();
		// The shown choice text has the user's name filled in, while the selector's own unit keeps
		// the tag.
		Assert.Equal(new[] { "stay, Mika", "go" }, p.CurrentSelector.Units.ConvertAll(u => ((ArticleChoice)u).Text));
		Assert.Equal("stay, [USER_FIRST_NAME]", ((ArticleChoice)sel.Units[0]).Text);
		// Next does not leave a selector until a choice is made.
		p.Next();
		Assert.NotNull(p.CurrentSelector);

		p.SelectChoice(1);
		Assert.Equal("went", p.CurrentText.Text);
		Assert.Null(p.CurrentSelector);

		// back past the selector to its question, forward again, pick the other one
		Assert.True(p.Back());
		Assert.Equal("q", p.CurrentText.Text);
		p.Next();
		p.SelectChoice(0);
		Assert.Equal("stayed", p.CurrentText.Text);
		// The second pass picks index 0, "stay", which continues to block 2; Choiced keeps the
		// first pick, index 1 stored as "2".
		Assert.Equal(new Dictionary<string, object> { { "1", "2" } }, p.Choiced);

		// a new story starts with no choices; the old ones stay as they were for the next-story request
		Dictionary<string, object> old = p.Choiced;
		// Load gives the player a new Choiced dictionary instead of clearing the old one.
		p.Load(new VStory4());
		Assert.Empty(p.Choiced);
		Assert.Equal("2", old["1"]);
	}

	[Fact]
	public void BackRestoresThePreviousStepUntilTheStart()
	{
		ArticleImage a = Image("a", new ActFix());
		ArticleImage b = Image("b", new ActFix());
		ArticleSound m1 = new ArticleSound() { Name = "1.mp3" };
		ArticleSound m2 = new ArticleSound() { Name = "2.mp3" };
		Player p = Play(Sheet(1, 2, Block(Text("[USER_LAST_NAME]"), a, m1), Block(Text("one"))), Sheet(2, 0, Block(Text("two"), b, m2)));
		// Back restores the whole previous step (pointer, text, pictures, NeedToClean and main
		// sound) and drops the later history entry.
		p.Next();
		p.Next();
		Assert.True(p.Back());
		Assert.Equal("sheet=1 block=1", p.CurrentPointerString);
		Assert.Equal("one", p.CurrentText.Text);
		Assert.Equal(new[] { a }, p.CurrentImages);
		Assert.True(p.NeedToClean);
		Assert.Same(m1, p.BgmMainSound);
		Assert.Equal(new[] { "Sato", "one" }, p.History);
		Assert.True(p.Back());
		Assert.Equal("Sato", p.CurrentText.Text);
		Assert.False(p.NeedToClean);
		// At the first step, Back returns false and leaves history with only the first text, its
		// [USER_LAST_NAME] filled in as "Sato".
		Assert.False(p.Back());
		Assert.Equal(new[] { "Sato" }, p.History);
	}

	[Fact]
	public void HistoryHoldsPassedAndCurrentTextsWithNames()
	{
		ArticleText t = Text("[USER_FIRST_NAME] [USER_LAST_NAME]!");
		Player p = Play(Sheet(1, 0, Block(t), Block(), Block(Text("bye"))));
		Assert.Equal(new[] { "Mika Sato!" }, p.History);
		p.Next();
		p.Next();
		Assert.Equal(new[] { "Mika Sato!", "bye" }, p.History);
		// Names are filled in only in the history entry; the text unit itself is unchanged.
		Assert.Equal("[USER_FIRST_NAME] [USER_LAST_NAME]!", t.Text);
	}

	[Fact]
	public void DestoryLeavesEmptyPicturesAndNulls()
	{
		ArticleSelector sel = new ArticleSelector();
		sel.UnitsAdd(Choice("c", 0));
		Player p = Play(Sheet(1, 0, Block(Image("a", new ActFix()), Image("r", new ActParticles()), new ArticleSound() { Name = "m" },
			new ArticleSound() { Name = "s", Sub = true }, Text("t"), new ArticleCamera(), new ArticleMovie(), sel)));
		// Destory returns the player to Start with every current item cleared, so Back has nothing
		// to return to.
		p.Destory();
		Assert.Equal(Player.StatusType.Start, p.Status);
		Assert.Empty(p.CurrentImages);
		Assert.Null(p.ParticlesImage);
		Assert.Null(p.BgmMainSound);
		Assert.Null(p.BgmSubSound);
		Assert.Null(p.CurrentText);
		Assert.Null(p.CurrentCamera);
		Assert.Null(p.CurrentMovie);
		Assert.Null(p.CurrentSelector);
		Assert.False(p.Back());
	}
}
