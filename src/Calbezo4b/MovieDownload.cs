using System.IO;
using System.Threading;
using Melvemex;

namespace Calbezo4b
{
	/// <summary>
	/// Finds story movies in the cache directory of the config and fetches missing ones in the
	/// background.
	/// </summary>
	public class MovieDownload
	{
		private GameConfig _Config = new GameConfig(false);

		/// <summary>
		/// Merges rather than replaces, as StoryDownload.SetConfig does.
		/// </summary>
		public void SetConfig(GameConfig config){ _Config.Merge(config); }

		/// <summary>
		/// The cached movie's path; otherwise null, and a download from SrcBaseUrl +
		/// "dl/gstory/{type}/movie/{name}" starts unless one is running. Null too without a name or
		/// a cache directory.
		/// </summary>
		public string GetPath(string name)
		{
			if(string.IsNullOrEmpty(name) || string.IsNullOrEmpty(_Config.TempDir)){ return null; }

			CachingApiClient cachingApi = CachingApiClient.Factory(_Config.TempDir);
			CachingApiClient.CacheStatus status = cachingApi.GetStatus(name);
			if(status == CachingApiClient.CacheStatus.Ready)
			{
				return Path.Combine(_Config.TempDir, name);
			}
			if(status == CachingApiClient.CacheStatus.None)
			{
				string url = _Config.SrcBaseUrl + string.Format("dl/gstory/{0}/movie/{1}", _Config.GstoryTypeId, name);
				Log.Singleton().Info = "MovieDownload.GetPath()[start]: " + url;
				new Thread( () => { cachingApi.RequestSync(url); } ).Start();
			}
			return null;
		}
	}
}
