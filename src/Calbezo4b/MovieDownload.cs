using System.IO;
using Melvemex;

namespace Calbezo4b
{
	/// <summary>
	/// Finds story movies in the cache directory of the config and fetches missing ones.
	/// </summary>
	public class MovieDownload
	{
		private GameConfig _Config = new GameConfig(false);

		/// <summary>
		/// Merges rather than replaces, as StoryDownload.SetConfig does.
		/// </summary>
		public void SetConfig(GameConfig config){ _Config.Merge(config); }

		/// <summary>
		/// The cached movie's path. A movie missing from the cache is downloaded first, from
		/// SrcBaseUrl + "dl/gstory/{type}/movie/{name}", so that the step that asks for it plays it.
		/// Null when the download fails or another one of it is still running, and without a name
		/// or a cache directory.
		/// </summary>
		public string GetPath(string name)
		{
			if(string.IsNullOrEmpty(name) || string.IsNullOrEmpty(_Config.TempDir)){ return null; }

			CachingApiClient cachingApi = CachingApiClient.Factory(_Config.TempDir);
			if(cachingApi.GetStatus(name) == CachingApiClient.CacheStatus.None)
			{
				string url = _Config.SrcBaseUrl + string.Format("dl/gstory/{0}/movie/{1}", _Config.GstoryTypeId, name);
				Log.Singleton().Info = "MovieDownload.GetPath()[download]: " + url;
				cachingApi.RequestSync(url);
			}
			if(cachingApi.GetStatus(name) == CachingApiClient.CacheStatus.Ready)
			{
				return Path.Combine(_Config.TempDir, name);
			}
			return null;
		}
	}
}
