/*
 * Runs StoryDownload end to end over HTTP. Each test object writes chapters 1 and 2 of story type
 * 1 into its own temp folder, then starts a server on a free port and points the config at it.
 * StoryDownload is given storage first and the server settings second, and it reports through
 * events raised off the test thread. Tests therefore wait on ManualResetEventSlim or SpinWait with
 * timeouts, so a missing event fails the test instead of hanging it. Dispose stops the server and
 * deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Calbezo4b;
using Melvemex;
using Xunit;

/// <summary>
/// StoryDownload and the clients beneath them against the server stand-in, run
/// in-process on a free loopback port over content written to a temp folder.
/// </summary>
public class DownloadTests : IDisposable
{
	/// <summary>
	/// One sheet whose first block holds the text "Hello"; the download test reads that text back
	/// after loading.
	/// </summary>
	private const string SCRIPT = "[{\"number\":1,\"next\":0,\"units\":[{\"article\":\"block\",\"units\":[{\"article\":\"text\",\"text\":\"Hello\"}]}]}]";

	/// <summary>
	/// xUnit builds a new instance for each test, and a fresh Guid gives each test its own content
	/// and cache folders.
	/// </summary>
	private string _Root = Path.Combine(Path.GetTempPath(), "downloadtests-" + Guid.NewGuid().ToString("N"));
	private string _Cache;
	private GameServer.Server _Server;
	private GameConfig _Config = new GameConfig(true);

	public DownloadTests()
	{
		_Cache = Path.Combine(_Root, "cache");
		AddStory("1", "1");
		AddStory("1", "2");
		int port = Stage.FreePort();
		_Server = new GameServer.Server(port, Path.Combine(_Root, "content"));
		_Server.Start();
		// The scripts and the API share one server, so SrcBaseUrl equals BaseUrl.
		_Config.BaseUrl = "http://127.0.0.1:" + port + "/site/";
		_Config.SrcBaseUrl = _Config.BaseUrl;
		_Config.DlapUid = "u1";
		_Config.GstoryTypeId = "1";
	}

	public void Dispose()
	{
		_Server.Stop();
		Directory.Delete(_Root, true);
	}

	/// <summary>
	/// Maps a path under the served tree at site/dl/gstory and creates its parent folders, so the
	/// URL BaseUrl + "dl/gstory/..." reaches the file.
	/// </summary>
	private string ContentPath(string path)
	{
		string full = Path.Combine(_Root, "content/site/dl/gstory", path);
		Directory.CreateDirectory(Path.GetDirectoryName(full));
		return full;
	}

	private void AddStory(string type, string id)
	{
		// Layout: <type>/script/<id>/ holds script.json and pic.png.
		File.WriteAllText(ContentPath(type + "/script/" + id + "/script.json"), SCRIPT);
		File.WriteAllBytes(ContentPath(type + "/script/" + id + "/pic.png"), new byte[] { 1, 2, 3 });
	}

	private StoryDownload NewDownload()
	{
		StoryDownload download = new StoryDownload();
		download.SetConfig(download.CheckWritableStorage(new[] { _Cache }));
		download.SetConfig(_Config);
		return download;
	}

	[Fact]
	public void DownloadCurrentStory_RaisesDownloaded_ThenTheStoryLoads()
	{
		StoryDownload download = NewDownload();
		GameConfig done = default(GameConfig);
		ManualResetEventSlim signal = new ManualResetEventSlim();
		download.OnDownloadedCurrentStory += config => { done = config; signal.Set(); };

		// Nothing is cached yet, so loading gives null before the download.
		Assert.Null(download.LoadCurrentStory("1", "1"));
		download.DownloadCurrentStory("1", "1");
		Assert.True(signal.Wait(5000));
		Assert.Equal("1", done.GstoryTypeId);
		Assert.Equal("1", done.ScenarioId);

		VStory4 story = download.LoadCurrentStory("1", "1");
		Assert.Equal("Hello", ((ArticleText)story.Sheets[1].Units[0].Units[0]).Text);
		Assert.Equal(new byte[] { 1, 2, 3 }, story.Resources["pic.png"]);
	}

	[Fact]
	public void MissingStory_RaisesError4002_WhoseRetryDownloadsOnceTheFileIsThere()
	{
		StoryDownload download = NewDownload();
		GameError.Item error = null;
		ManualResetEventSlim failed = new ManualResetEventSlim();
		ManualResetEventSlim loaded = new ManualResetEventSlim();
		download.OnError += (sender, e) => { error = e; failed.Set(); };
		download.OnDownloadedCurrentStory += config => loaded.Set();

		// No type 2 files exist, so the download fails and raises OnError with DOWNLOAD_STORY.
		download.DownloadCurrentStory("2", "1");
		Assert.True(failed.Wait(10000));
		Assert.Equal(GameError.DOWNLOAD_STORY, error.Code);
		Assert.True(download.IsError());

		// The file is added only after the failure. The retry then finds it, which shows that
		// InvokeRetry downloads again rather than replaying the error.
		AddStory("2", "1");
		error.InvokeRetry();
		Assert.True(loaded.Wait(5000));
		Assert.NotNull(download.LoadCurrentStory("2", "1"));
	}

	[Fact]
	public void CheckNextStory_GivesTheNextIds_AndAClearAtTheLastChapter()
	{
		StoryDownload download = NewDownload();
		GameConfig next = default(GameConfig);
		ManualResetEventSlim signal = new ManualResetEventSlim();
		download.OnCheckedNextStory += config => { next = config; signal.Set(); };

		download.CheckNextStory("1", "1", new Dictionary<string, object> { { "1", "2" } });
		Assert.True(signal.Wait(5000));
		Assert.Equal("1", next.NextGstoryTypeId);
		Assert.Equal("2", next.NextScenarioId);
		Assert.False(next.IsGoingToFinish());

		// The signal must be reset so the second Wait blocks until a new event arrives; the
		// handler overwrites next.
		signal.Reset();
		// Only chapters 1 and 2 exist for type 1, so asking what follows chapter 2 is expected to
		// report a clear.
		download.CheckNextStory("1", "2", null);
		Assert.True(signal.Wait(5000));
		Assert.Equal(GameConfig.Tribool.TRUE, next.IsClear);
	}

	[Fact]
	public void PreDownloadStories_CachesTheFollowingChapter()
	{
		StoryDownload download = NewDownload();
		download.PreDownloadStories("1", "1");
		Assert.True(SpinWait.SpinUntil(() => download.Status != StoryDownload.DownloadStatus.DoingPreload, 5000));
		Assert.Equal(StoryDownload.DownloadStatus.None, download.Status);
		Assert.True(download.IsCurrentReady("2"));

		// A preload that can't save chapter 3 leaves alone the status of a download started
		// during its pause.
		AddStory("1", "3");
		// A folder named 3.bytes occupies the cache file name for chapter 3, so saving that
		// chapter fails.
		Directory.CreateDirectory(Path.Combine(_Cache, "3.bytes"));
		ManualResetEventSlim loaded = new ManualResetEventSlim();
		download.OnDownloadedCurrentStory += config => loaded.Set();
		download.PreDownloadStories("1", "2");
		Thread.Sleep(500);
		download.DownloadCurrentStory("1", "1");
		Assert.True(loaded.Wait(5000));
		// Status must remain None for the full 2 seconds; SpinUntil returning true would mean the
		// failed preload set a status afterwards.
		Assert.False(SpinWait.SpinUntil(() => download.Status != StoryDownload.DownloadStatus.None, 2000));
	}

	[Fact]
	public void CheckWritableStorage_TakesTheFirstWritableFolder()
	{
		// A plain file used as a parent makes file/cache impossible to create, so that path cannot
		// be written.
		string file = Path.Combine(_Root, "file");
		File.WriteAllText(file, "");
		string unwritable = Path.Combine(file, "cache");
		StoryDownload download = new StoryDownload();

		Assert.False(download.CheckWritableStorage(new[] { unwritable }).IsReady);
		GameConfig config = download.CheckWritableStorage(new[] { unwritable, _Cache });
		Assert.True(config.IsReady);
		Assert.Equal(_Cache, config.TempDir);
		// The writability probe leaves no files behind in the chosen folder.
		Assert.Empty(Directory.GetFiles(_Cache));
	}

	[Fact]
	public void DeleteCaches_RemovesTheStoryFilesOnly()
	{
		StoryDownload download = NewDownload();
		// Two story cache files and one movie; only files of the <number>.bytes form are expected
		// to be removed.
		foreach (string name in new[] { "1.bytes", "7.bytes", "op.mp4" })
		{
			File.WriteAllBytes(Path.Combine(_Cache, name), new byte[1]);
		}

		download.DeleteCaches();
		Assert.Equal(new[] { "op.mp4" }, Directory.GetFiles(_Cache).Select(Path.GetFileName));
	}

	[Fact]
	public void RequestByPost_GivesNullOnFailure()
	{
		// an HTTP error, a reply that is no JSON object, no server
		Assert.Null(ApiClient.Factory().RequestByPost(_Config.BaseUrl + "cgi-bin/appli/unknown.cgi"));
		Assert.Null(ApiClient.Factory().RequestByPost(_Config.SrcBaseUrl + "dl/gstory/1/script/1/script.json"));
		// Port 1 on loopback normally has no listener, so the connection fails.
		Assert.Null(ApiClient.Factory().RequestByPost("http://127.0.0.1:1/"));
	}
}
