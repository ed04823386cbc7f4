/*
 * Builds scenes through the Scenes builders, drives them and checks the resulting page, sound or
 * active scene. The quality-review test sets static prefs, lets a Host settle, inspects the
 * current WebView and then closes it to see where it routes. The voice test writes a wav into the
 * Stage and runs the engine. The mask test reads strip positions after one frame.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The QualityReview and StorySelectVoice scenes and the Game scene's camera mask, built by the
/// example's scene builders.
/// </summary>
public class ScenesTests : System.IDisposable
{
	/// <summary>
	/// xUnit creates a new instance for each test and calls Dispose after it, so each test gets its
	/// own Stage.
	/// </summary>
	private Stage _Stage = new Stage();

	public void Dispose()
	{
		_Stage.Dispose();
	}

	[Theory]
	[InlineData(true, "story_select", false, "appli_quality_review.cgi", "StorySelect")]
	[InlineData(false, "extra", false, "appli_read_more.cgi", "ExtraSelect")]
	[InlineData(false, "home", false, "appli_read_more.cgi", "Home")]
	[InlineData(true, "story_select", true, "appli_quality_review.cgi", "")]
	public void QualityReviewOpensItsPageThenRoutesWhenTheWebViewCloses(bool check, string next, bool popup, string page, string scene)
	{
		// The check flag picks the page: true opens quality review inline, and false opens
		// read-more as a popup. For example, the last row (check and popup) stays in a scene with
		// an empty name and reopens read-more.
		VLScriptPrefs.IsCheckQualityFlag = check;
		VLScriptPrefs.NowGStoryTypeId = "1";
		VLScenePrefs.Next = next;
		VLScriptPrefs.PopupDialogFlag = popup;
		Scenes.BuildQualityReview();
		Host host = new Host();
		host.Settle();
		Assert.Contains(page, WebView.Current.Url);
		Assert.Equal(!check, WebView.Current.IsPopup);
		Assert.Null(GameObject.Find("BgClosePopUp"));

		host.Do("close");
		Assert.Equal(scene, SceneManager.GetActiveScene().name);
		// With the popup flag, the read-more popup opens again instead.
		Assert.Equal(popup, WebView.Current != null && WebView.Current.Url.Contains("appli_read_more.cgi"));
	}

	[Theory]
	[InlineData("voice/v1.wav", true)]
	[InlineData("voice/none.wav", false)]
	public void StorySelectVoicePlaysTheVoiceThenMovesToStorySelect(string file, bool present)
	{
		// one second of 8 kHz 8-bit mono: a 44-byte header and 8000 bytes of data
		byte[] wav = new byte[8044];
		// Bytes 0 to 15 hold the RIFF, WAVE and fmt tags, and the four dots fill the RIFF size
		// field without a real length.
		System.Text.Encoding.ASCII.GetBytes("RIFF....WAVEfmt ").CopyTo(wav, 0);
		// Offset 28 is the byte rate and offset 40 is the data length, both 8000, which gives one
		// second.
		System.BitConverter.GetBytes(8000).CopyTo(wav, 28);
		System.Text.Encoding.ASCII.GetBytes("data").CopyTo(wav, 36);
		System.BitConverter.GetBytes(8000).CopyTo(wav, 40);
		// The fmt chunk length at offset 16 does not overlap the other fields, so writing it last
		// is fine.
		System.BitConverter.GetBytes(16).CopyTo(wav, 16);
		// Only v1.wav is written, so the none.wav row finds no file.
		_Stage.Write("dl/voice/v1.wav", wav);
		VLScriptPrefs.VoiceStoryFileName = file;
		Scenes.BuildStorySelectVoice();

		// After a short run, a present voice is playing and the scene has not switched yet, while
		// a missing voice moves on at once.
		Engine.Run(2);
		AudioSource voice = GameObject.Find("voiceObject").GetComponent<AudioSource>();
		Assert.Equal(present, voice.isPlaying);
		Assert.Equal(present ? "" : "StorySelect", SceneManager.GetActiveScene().name);
		// A longer run outlasts the clip, and the scene then switches.
		Engine.Run(30);
		Assert.Equal("StorySelect", SceneManager.GetActiveScene().name);
		Assert.False(voice.isPlaying);
	}

	[Fact]
	public void CameraMaskPlacesItsStripsOnTheEdgesOfTheDesignArea()
	{
		Scenes.BuildGame("u1", "1", "1", "home");
		// Positions are checked after one frame, not straight after BuildGame.
		Engine.Frame();
		// Each strip sits half of a 1280 by 720 area out from the centre at z -10, parented to UI
		// Root.
		Assert.Equal(new Vector3(0, 360, -10), GameObject.Find("MaskTop").transform.localPosition);
		Assert.Equal(new Vector3(0, -360, -10), GameObject.Find("MaskBottom").transform.localPosition);
		Assert.Equal(new Vector3(-640, 0, -10), GameObject.Find("MaskLeft").transform.localPosition);
		Assert.Equal(new Vector3(640, 0, -10), GameObject.Find("MaskRight").transform.localPosition);
		Assert.Equal("UI Root", GameObject.Find("MaskTop").transform.parent.gameObject.name);
	}
}
