/*
 * Tests three scene parts on their own: a texture manager singleton that builds pictures from a
 * story's resource bytes, an audio player that loads clips by name from a registered directory,
 * and a debug helper that merges a config saved in PlayerPrefs. The texture manager and the debug
 * helper are singletons, so state from one call carries into the next.
 */
using System.IO;
using Calbezo4b;
using Melvemex;
using UnityEngine;
using Xunit;

public class ScenePartsTests
{
	[Fact]
	public void TextureManagerMakesPicturesOnDemandAndClearKeepsStaticRegistrations()
	{
		// Only header bytes are given, and Get is expected to build a texture from them whose
		// height is then checked.
		byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 7, 0, 0, 0, 9 };
		TextureManager tm = TextureManager.Singleton();
		Texture2D splash = new Texture2D(4, 4);
		// A static registration survives both Clear and a Build from another story, as the last
		// asserts show.
		tm.StaticRegister(splash, "test_splash");
		VStory4 story = new VStory4();
		story.Resources["bg1"] = png;
		tm.Build(story);

		Texture2D bg = tm.Get("bg1");
		Assert.Equal(9, bg.height);
		// A second Get returns the cached texture instead of building another.
		Assert.Same(bg, tm.Get("bg1"));
		Assert.Null(tm.Get("unknown"));

		// Clear drops the built textures but keeps the story's bytes, so the next Get of bg1
		// builds a new object.
		tm.Clear();
		Assert.Same(splash, tm.Get("test_splash"));
		Assert.NotSame(bg, tm.Get("bg1"));

		// Building from an empty story replaces the resource table, so bg1 is gone while the
		// static texture stays.
		tm.Build(new VStory4());
		Assert.Null(tm.Get("bg1"));
		Assert.Same(splash, tm.Get("test_splash"));
	}

	[Fact]
	public void AudioPlayerKeepsTheSameNameAndStopsOnEmptyOrMissing()
	{
		Engine.Reset();
		string dir = Path.Combine(Path.GetTempPath(), "scene-parts-audio");
		Directory.CreateDirectory(dir);
		File.WriteAllBytes(Path.Combine(dir, "bgm.wav"), new byte[] { 1, 2, 3 });
		GameObject go = new GameObject("Audio");
		AudioSource source = go.AddComponent<AudioSource>();
		AudioPlayer player = go.AddComponent<AudioPlayer>();
		player.SetConfig(new GameConfig(true));
		// Names passed to Play are looked up in this directory.
		player.Resource.AddResource(new ResourceManager.StandardDirectory(dir));

		player.Play(new ArticleSound { Name = "bgm.wav" });
		AudioClip clip = source.clip;
		Assert.True(source.isPlaying && source.loop);
		// Playing the name that is already playing keeps the loaded clip.
		player.Play(new ArticleSound { Name = "bgm.wav" });
		Assert.Same(clip, source.clip);

		// An empty name stops playback, and playing the same name afterwards loads a fresh clip.
		player.Play(new ArticleSound { Name = "" });
		Assert.False(source.isPlaying);
		player.Play(new ArticleSound { Name = "bgm.wav" });
		Assert.True(source.isPlaying);
		Assert.NotSame(clip, source.clip);

		// A name with no file also stops playback.
		player.Play(new ArticleSound { Name = "missing.wav" });
		Assert.False(source.isPlaying);
	}

	[Fact]
	public void AssignForDebugMergesTheSavedConfigOnlyIntoDebugConfigs()
	{
		PlayerPrefs.SetString("DebugConfig", "{\"dlap_uid\":\"debug_user\"}");
		GameConfig config = new GameConfig(true) { BaseUrl = "http://127.0.0.1:8765/", DlapUid = "u" };
		// With the loopback BaseUrl the saved DlapUid is not applied, but after switching to
		// another host it is.
		Debuggable.Singleton().AssignForDebug(ref config);
		Assert.Equal("u", config.DlapUid);

		config.BaseUrl = "http://test-host.example/";
		Debuggable.Singleton().AssignForDebug(ref config);
		Assert.Equal("debug_user", config.DlapUid);
		// PlayerPrefs persist, so the saved config is removed.
		PlayerPrefs.DeleteKey("DebugConfig");
	}
}
