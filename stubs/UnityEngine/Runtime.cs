// Stand-in for the Unity engine's runtime services: Screen, Application, Time, Debug,
// PlayerPrefs (in memory), Resources (reads the game's src/Resources copied beside the program),
// Handheld and AndroidJavaClass (no device), and SceneManager (records the scene asked for).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Application
	{
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-persistent");
		public static string temporaryCachePath = Path.Combine(Path.GetTempPath(), "game-cache");
		public static string identifier = "com.example.app";
		public static int targetFrameRate;
		public static void Quit() { }
	}

	public static class Time
	{
		public static float deltaTime { get { return 1f / 30f; } }
		public static float time { get; internal set; }
	}

	public static class Debug
	{
		private static TextWriter _Output;

		/// <summary>The engine log: Player.log in the persistent data folder, as on a device.</summary>
		private static void Write(string line)
		{
			lock (typeof(Debug))
			{
				if (_Output == null)
				{
					Directory.CreateDirectory(Application.persistentDataPath);
					_Output = new StreamWriter(Path.Combine(Application.persistentDataPath, "Player.log"), true) { AutoFlush = true };
				}
				_Output.WriteLine(line);
			}
		}

		public static void Log(object message) { Write("" + message); }
		public static void LogError(object message) { Write("ERROR " + message); }
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, object> _Values = new Dictionary<string, object>();

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void DeleteKey(string key) { lock (_Values) _Values.Remove(key); }
		public static void DeleteAll() { lock (_Values) _Values.Clear(); }

		private static T Get<T>(string key, T defaultValue)
		{
			lock (_Values)
			{
				object v;
				return _Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
			}
		}
		private static void Set(string key, object value) { lock (_Values) _Values[key] = value; }
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}

	public static class Resources
	{
		/// <summary>The folder holding the game's Resources; beside the program by default.</summary>
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>path.txt or path.bytes as a TextAsset, path.prefab as a blank GameObject asset.</summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(Root, path);
			foreach (string ext in new[] { ".txt", ".bytes" })
			{
				if (File.Exists(file + ext)) return new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(file + ext) };
			}
			if (File.Exists(file + ".prefab")) return new GameObject(Path.GetFileName(path), false);
			return null;
		}

		public static void UnloadAsset(Object asset) { }
		public static void UnloadUnusedAssets() { }
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	/// <summary>No device here: vibration and movies are only recorded.</summary>
	public static class Handheld
	{
		public static int VibrateCount { get; private set; }
		public static string LastMovie { get; private set; }
		public static void Vibrate() { VibrateCount++; }
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode mode) { LastMovie = path; }
	}

	/// <summary>Java classes exist only on Android; as off Android, making one throws.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { throw new Exception("AndroidJavaObject: not running on Android (" + className + ")"); }
		public T GetStatic<T>(string field) { throw new InvalidOperationException(); }
		public T Call<T>(string method, params object[] args) { throw new InvalidOperationException(); }
		public void Call(string method, params object[] args) { throw new InvalidOperationException(); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	/// <summary>Records the scene asked for; the host decides what a scene change does.</summary>
	public static class SceneManager
	{
		private static string _Active = "";
		public static void LoadScene(string sceneName) { _Active = sceneName; }
		public static Scene GetActiveScene() { return new Scene { name = _Active }; }
		internal static void Reset() { _Active = ""; }
	}
}
