using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using Melvemex;

namespace Calbezo4b
{
	/// <summary>
	/// Keeps downloaded files in one directory under their names. Downloads block, so callers run
	/// them on worker threads.
	/// </summary>
	public class CachingApiClient
	{
		public enum CacheStatus
		{
			None,
			Requesting,
			Ready
		};

		private static readonly HttpClient _Http = new HttpClient();
		// Full paths of the files being downloaded, shared by every client so that a client of the
		// same directory on another thread sees the request.
		private static readonly HashSet<string> _Requesting = new HashSet<string>();

		private string _Dir;

		private CachingApiClient(string dir){ _Dir = dir; }

		public static CachingApiClient Factory(string dir){ return new CachingApiClient(dir); }

		/// <summary>
		/// Creates the directory when it is missing. False, with the failure logged, when the file
		/// cannot be written.
		/// </summary>
		public bool Save(string name, byte[] bytes)
		{
			try{
				Directory.CreateDirectory(_Dir);
				File.WriteAllBytes(GetPath(name), bytes);
				return true;
			}catch(Exception exception){
				Log.Singleton().Error = "CachingApiClient.Save(): " + name + " " + exception.Message;
			}
			return false;
		}

		public void Delete(string name)
		{
			try{
				File.Delete(GetPath(name));
			}catch(Exception exception){
				Log.Singleton().Error = "CachingApiClient.Delete(): " + name + " " + exception.Message;
			}
		}

		/// <summary>
		/// Null, with the failure logged, when the file cannot be read.
		/// </summary>
		public byte[] LoadBytes(string name)
		{
			try{
				return File.ReadAllBytes(GetPath(name));
			}catch(Exception exception){
				Log.Singleton().Error = "CachingApiClient.LoadBytes(): " + name + " " + exception.Message;
			}
			return null;
		}

		/// <summary>
		/// Requesting wins over Ready, so a file counts as ready only once its download has been
		/// written completely.
		/// </summary>
		public CacheStatus GetStatus(string name)
		{
			string path = GetPath(name);
			lock(_Requesting)
			{
				if(_Requesting.Contains(path)){ return CacheStatus.Requesting; }
			}
			return File.Exists(path) ? CacheStatus.Ready : CacheStatus.None;
		}

		/// <summary>
		/// The names of the directory's files with the extension ext (given without the dot); empty
		/// when the directory is missing.
		/// </summary>
		public string[] ListupFiles(string ext)
		{
			if(!Directory.Exists(_Dir)){ return new string[0]; }
			string[] files = Directory.GetFiles(_Dir, "*." + ext);
			for(int i = 0; i < files.Length; i++)
			{
				files[i] = Path.GetFileName(files[i]);
			}
			return files;
		}

		/// <summary>
		/// Downloads url into the directory under the last segment of its path, the query dropped,
		/// and returns that name, also when the download fails (logged) or when the same file is
		/// already being downloaded, which is then left to finish on its own.
		/// </summary>
		public string RequestSync(string url)
		{
			string name = url.Split('?')[0];
			name = name.Substring(name.LastIndexOf('/') + 1);
			string path = GetPath(name);
			lock(_Requesting)
			{
				if(!_Requesting.Add(path)){ return name; }
			}

			try{
				using(HttpResponseMessage response = _Http.Send(new HttpRequestMessage(HttpMethod.Get, url)))
				{
					if(!response.IsSuccessStatusCode)
					{
						Log.Singleton().Error = "CachingApiClient.RequestSync(): " + url + " " + (int)response.StatusCode;
						return name;
					}
					using(MemoryStream stream = new MemoryStream())
					{
						response.Content.ReadAsStream().CopyTo(stream);
						Save(name, stream.ToArray());
					}
				}
			}catch(Exception exception){
				Log.Singleton().Error = "CachingApiClient.RequestSync(): " + url + " " + exception.Message;
			}finally{
				lock(_Requesting)
				{
					_Requesting.Remove(path);
				}
			}
			return name;
		}

		private string GetPath(string name){ return Path.GetFullPath(Path.Combine(_Dir, name)); }
	}
}
