/*
 * Keeps story data in a local cache and fetches it on background threads. CheckWritableStorage
 * must run first, because it is the only place that creates the cache client used by every cache
 * and download method. SetConfig supplies the URLs and user id that the downloads use.
 * DownloadCurrentStory, PreDownloadStories and CheckNextStory each start a thread that retries and
 * then reports through events. On failure, OnError gets an error item whose retry handler reruns
 * the same call. All three share the single Status field, so a later call overwrites the state of
 * an earlier one that is still running.
 */
using System.Threading;
using System.Collections.Generic;
using System.IO;
using Melvemex;

namespace Calbezo4b
{
	public class StoryDownload
	{
		public StoryDownload(){}

		public delegate void DownloadedHandler(GameConfig config);
		public event DownloadedHandler OnDownloadedCurrentStory;
		public event DownloadedHandler OnCheckedNextStory;
		public event GameError.ReceiveErrorHandler OnError;

		/// <summary>
		/// Both retry loops run while the counter is at least zero, so a limit of 3 gives four
		/// attempts.
		/// </summary>
		private const int RETRY_LIMIT = 3;//試行回数の上限
		private const int SLEEP_MSEC = 1000;// スリープ時間のミリ秒

		public enum DownloadStatus
		{
			None = 0,
			DoingCurrent = 1,
			DoingPreload = 2,
			DoingNext = 3,
			Error = 4
		};
		/// <summary>
		/// Written by the calling thread and by the worker threads. Preload and next-story threads
		/// check that it still holds their own value before setting a final state, so a newer
		/// request wins.
		/// </summary>
		public DownloadStatus Status = DownloadStatus.None;
		
		private GameConfig _Config = new GameConfig(false);
		private Log _Log = Log.Singleton();

		public class RetryDownloadInfo
		{
			public string TypeId;
			public string ScenarioId;
		}
		public class RetryFollowInfo
		{
			public string TypeId;
			public string ScenarioId;
			public Dictionary<string, object> Choices;
		}
	
		private CachingApiClient _CachingApi;//コンストラクタで作りません。
		/// <summary>
		/// Probes each directory in order by writing a 512 KiB (524,288 byte) test file. The first
		/// directory that accepts it is returned with TempDir set, and its client is kept. If none
		/// accepts it, _CachingApi is left on the last directory tried and a config built with
		/// false is returned.
		/// </summary>
		public GameConfig CheckWritableStorage(string[] dirs)
		{
			if(dirs == null || dirs.Length == 0)
			{
				return new GameConfig(false);//利用可能なドライブがないので終了させます
			}

			byte[] bytes = new byte[512u * 1024u];
			for(int count = 0; count < dirs.Length; count++)
			{
				GameConfig config = new GameConfig(true);
				config.TempDir = dirs[count];
				_CachingApi = CachingApiClient.Factory(config.TempDir);
				_Log.Info = config.TempDir;
				if(_CachingApi.Save("tmp.dat", bytes))
				{
					_CachingApi.Delete("tmp.dat");
					return config;
				}
			}

			return new GameConfig(false);//利用可能なドライブがないので終了させます
		}

		public void SetConfig(GameConfig config){ _Config.Merge(config); }
		public void ClearWork(){ Status = DownloadStatus.None; }
		/// <summary>
		/// DoingPreload does not count as working, so a preload never blocks callers that wait on
		/// IsWorking.
		/// </summary>
		public bool IsWorking(){ return (Status == DownloadStatus.DoingCurrent || Status == DownloadStatus.DoingNext); }
		public bool IsError(){ return (Status == DownloadStatus.Error); }

		/// <summary>
		/// Stores a local file's bytes in the cache under its base name plus ".bytes" and returns
		/// that base name. The name then works as the id for LoadCurrentStory and IsCurrentReady.
		/// Returns null if reading or saving fails.
		/// </summary>
		public string CopyStory(string path)
		{
			try{
				FileInfo info = new FileInfo(path);
				string name = Path.GetFileNameWithoutExtension(path);

				using(BinaryReader reader = new BinaryReader(File.Open(path, FileMode.Open)))
				{
					byte[] bytes = reader.ReadBytes((int)info.Length);
					if(_CachingApi.Save(GetCurrentCacheName(name), bytes))
					{
						return name;
					}
				}
			}catch(System.Exception exception){
				_Log.Error = exception.Message;
			}
			return null;
		}

		public VStory4 LoadCurrentStory(byte[] bytes){ return new Loader().TryLoad(bytes); }

		/// <summary>
		/// Returns null rather than waiting when the entry is missing, still being requested, or
		/// empty.
		/// </summary>
		public VStory4 LoadCurrentStory(string type, string id)
		{
			//キャッシュファイル名
			string cacheName = GetCurrentCacheName(id);

			//キャッシュの状態をチェック
			if(_CachingApi.GetStatus(cacheName) != CachingApiClient.CacheStatus.Ready)
			{
				return null;
			}

			//キャッシュ読み込み
			byte[] bytes = _CachingApi.LoadBytes(cacheName);
			if(bytes == null || bytes.Length == 0)
			{
				return null;
			}

			return LoadCurrentStory(bytes);
		}

		public void DownloadCurrentStory(string type, string id)
		{
			if(string.IsNullOrEmpty(type) || string.IsNullOrEmpty(id)){ return; }
			// Avoids starting a second thread for an id that is already cached or being fetched.
			if(IsCurrentReady(id) || IsCurrentRequesting(id)){ return; }

			Status = DownloadStatus.DoingCurrent;
			new Thread( () => { 
				_Log.Info = "DownloadCurrentStory()[start]: " + GetStoryUrl(type, id);

				//シナリオベンをダウンロードする処理
				int retry = RETRY_LIMIT;
				// Success is judged only by the cache entry id + ".bytes" becoming Ready, checked
				// after every request. A failed last attempt still sleeps before giving up.
				while(retry >= 0)
				{
					retry--;
					_CachingApi.RequestSync(GetStoryUrl(type, id));

					if(IsCurrentReady(id))
					{
						break;
					}
					Thread.Sleep(SLEEP_MSEC);
				}

				//コールバック処理
				GameConfig config = new GameConfig();
				config.GstoryTypeId = type;
				config.ScenarioId = id;
				
				if(IsCurrentReady(id))
				{
					Status = DownloadStatus.None;
					_Log.Info = "DownloadCurrentStory()[ready]: " + GetStoryUrl(type, id);
					if(OnDownloadedCurrentStory != null){ OnDownloadedCurrentStory.Invoke(config); }
				}
				else
				{
					// Status becomes Error even when no OnError handler is attached, and in that
					// case no retry item is created.
					Status = DownloadStatus.Error;
					if(OnError != null)
					{
						GameError.Item error = GameError.Get(GameError.DOWNLOAD_STORY);
						RetryDownloadInfo info = new RetryDownloadInfo();
						info.TypeId = type;
						info.ScenarioId = id;
						error.Argument = info;
						// The retry handler reads type and id back from Argument and calls
						// DownloadCurrentStory again with them.
						error.OnRetry += RetryDownloadCurrentStory;
						OnError.Invoke(this, error);
					}
				}
			
			} ).Start();
		} //DownloadCurrentStory()

		private void RetryDownloadCurrentStory(GameError.Item e)
		{
			RetryDownloadInfo info = e.Argument as RetryDownloadInfo;
			if(info == null){ return; }

			DownloadCurrentStory(info.TypeId, info.ScenarioId);
		}

		public void PreDownloadStories(string type, string id)
		{
			if(string.IsNullOrEmpty(type) || string.IsNullOrEmpty(id)){ return; }

			Status = DownloadStatus.DoingPreload;
			new Thread( () => { 

				//条件分岐に対する次シナリオを取得する処理
				GameConfig config = _Config.Clone();
				int retry = RETRY_LIMIT;
				Dictionary<string, object> followInfo = null;
				// retry is decremented only on failure here, so whatever this loop leaves becomes
				// the budget for the downloads below. For example, one failed lookup leaves 2,
				// which allows three failed downloads.
				while(retry >= 0)
				{
					followInfo = GetFollowScenario(type, id);
					if(followInfo != null)
					{
						config.Parse(followInfo);
						break;
					}
					Thread.Sleep(SLEEP_MSEC);
					retry--;
				}

				// Preload failures only set Status and never raise OnError, and leave the status of a
				// current or next request started meanwhile.
				if(followInfo == null)
				{
					_Log.Error = "PreDownloadStories(): No follow scenarios";
					if(Status == DownloadStatus.DoingPreload){ Status = DownloadStatus.Error; }
					return;
				}

				// URLs use the type from the cloned config, which Parse may have replaced from the
				// follow info, not the type argument.
				Queue<string> urls = new Queue<string>();//ダウンロードするURLのリスト

				//following_next_scenario_id
				if(followInfo.ContainsKey(GameConfig.FOLLOWING_NEXT_SCENARIO_PARAM))
				{
					Dictionary<string, object> scens = followInfo[GameConfig.FOLLOWING_NEXT_SCENARIO_PARAM] as Dictionary<string, object>;
					foreach(object obj in scens.Values)
					{
						string scenId = obj as string;
						if(string.IsNullOrEmpty(scenId)){ continue; }

						urls.Enqueue(GetStoryUrl(config.GstoryTypeId, scenId));
					}
				}

				//シナリオベンをダウンロードする処理
				while(retry >= 0)
				{
					// Stops as soon as another call changes Status, so preloading yields to a
					// current or next request.
					if(Status != DownloadStatus.DoingPreload){ break; }
					if(urls.Count == 0){ break; }

					string url = urls.Dequeue();
					_Log.Info = "PreDownloadStories()[start]: " + url;
					string cacheName = _CachingApi.RequestSync(url);
					if(_CachingApi.GetStatus(cacheName) != CachingApiClient.CacheStatus.Ready)
					{
						// A URL whose entry is not Ready goes to the back of the queue, so the
						// other URLs are tried before it again. Successful downloads cost no
						// retries.
						urls.Enqueue(url);
						Thread.Sleep(SLEEP_MSEC);
						retry--;
					}
				}

				//後処理
				if(Status != DownloadStatus.DoingPreload){ return; }
				// Anything left in the queue means the shared retry budget ran out.
				if(urls.Count == 0)
				{
					Status = DownloadStatus.None;
				}
				else
				{
					Status = DownloadStatus.Error;
				}

			} ).Start();
		} //PreDownloadStories()

		public void CheckNextStory(string type, string id, Dictionary<string, object> choices)
		{
			if(string.IsNullOrEmpty(type) || string.IsNullOrEmpty(id)){ return; }

			Status = DownloadStatus.DoingNext;
			new Thread( () => { 

				//条件分岐に対する次シナリオを取得する処理
				int retry = RETRY_LIMIT;
				while(retry >= 0)
				{
					retry--;
					// A null reply costs a retry and a sleep. A reply whose parameters fail
					// IsNextParametersValid costs a retry but is retried at once.
					Dictionary<string, object> followInfo = RequestPlayCheck(type, id, choices);
					if(followInfo == null)
					{
						Thread.Sleep(SLEEP_MSEC);
						continue;
					}

					GameConfig config = GameConfig.Factory(followInfo);
					if(!config.IsNextParametersValid())
					{
						continue;
					}

					Status = DownloadStatus.None;
					OnCheckedNextStory.Invoke(config);
					return;
				}

				// Another call has taken over Status, so this failure is dropped without raising
				// OnError.
				if(Status != DownloadStatus.DoingNext){ return; }//エラー状態ではなくなっている場合は何もしない

				Status = DownloadStatus.Error;
				if(OnError != null)
				{
					GameError.Item error = GameError.Get(GameError.USER_PLAY_CHECK);
					error.OnRetry += RetryCheckNextStory;
					RetryFollowInfo info = new RetryFollowInfo();
					info.TypeId = type;
					info.ScenarioId = id;
					info.Choices = choices;
					error.Argument = info;
					OnError.Invoke(this, error);
				}

			} ).Start();
		} 

		private void RetryCheckNextStory(GameError.Item error)
		{
			RetryFollowInfo info = error.Argument as RetryFollowInfo;
			if(info == null){ return; }
			CheckNextStory(info.TypeId, info.ScenarioId, info.Choices);
		}

		#region cache
		public bool IsCurrentRequesting(string id){ return (_CachingApi.GetStatus(GetCurrentCacheName(id)) == CachingApiClient.CacheStatus.Requesting); }

		public bool IsCurrentReady(string id){ return (_CachingApi.GetStatus(GetCurrentCacheName(id)) == CachingApiClient.CacheStatus.Ready); }

		public void DeleteCaches()
		{
			// Each listed file name loses its extension here, and Delete adds ".bytes" back, so
			// the id passed on matches GetCurrentCacheName.
			string[] files = _CachingApi.ListupFiles("bytes");
			if(files != null && files.Length > 0)
			{
				foreach(string file in files)
				{
					Delete(Path.GetFileNameWithoutExtension(file));
				}
			}
		}

		public void Delete(string id){ _CachingApi.Delete(GetCurrentCacheName(id)); }

		private string GetCurrentCacheName(string id){ return (id + ".bytes"); }
		/// <summary>
		/// Builds SrcBaseUrl plus STORY_CGI formatted with type and then id, and appends the user
		/// id as a dlap_uid query parameter.
		/// </summary>
		private string GetStoryUrl(string type, string id){ return (_Config.SrcBaseUrl + string.Format(GameConfig.STORY_CGI, type, id)) + "?dlap_uid=" + _Config.DlapUid; }

		#endregion cache

		#region private methods for scenario 

		public Dictionary<string, object> RequestPlayCheck(string type, string id, Dictionary<string, object> choices)
		{
			if(string.IsNullOrEmpty(type) || string.IsNullOrEmpty(id)){ return null; }

			ApiClient client= ApiClient.Factory();
			client.Set(GameConfig.DLAP_UID_PARAM, _Config.DlapUid);
			client.Set(GameConfig.GSTORY_TYPE_PARAM, type);
			client.Set(GameConfig.SCENARIO_PARAM, id);
			// Choices are sent only when there is at least one; a null or empty dictionary leaves
			// the parameter out.
			if(choices != null && choices.Count > 0)
			{
				client.Set(GameConfig.CHOICE_PARAM, choices);
			}
			return client.RequestByPost(_Config.BaseUrl + GameConfig.PLAY_CHECK_CGI + "?dlap_uid=" + _Config.DlapUid);
		}

		/// <summary>
		/// Same request shape as RequestPlayCheck but without choices, posted to the
		/// follow-scenario endpoint. Returns null without making a request when type or id is
		/// empty.
		/// </summary>
		public Dictionary<string, object> GetFollowScenario(string type, string id)
		{
			if(string.IsNullOrEmpty(type) || string.IsNullOrEmpty(id)){ return null; }

			ApiClient client= ApiClient.Factory();
			client.Set(GameConfig.DLAP_UID_PARAM, _Config.DlapUid);
			client.Set(GameConfig.GSTORY_TYPE_PARAM, type);
			client.Set(GameConfig.SCENARIO_PARAM, id);
			return client.RequestByPost(_Config.BaseUrl + GameConfig.FOLLOW_SCENARIO_CGI + "?dlap_uid=" + _Config.DlapUid);
		}

		#endregion private methods for scenario
	}
}
