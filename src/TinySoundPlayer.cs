using System.IO;
using UnityEngine;

/// <summary>
/// The menu BGM player. Plays files from the contents cache on the AudioSource of its object.
/// </summary>
public class TinySoundPlayer : MonoBehaviour
{
	private static TinySoundPlayer _Instance;

	/// <summary>
	/// The scene's player, or a new object with a player and an AudioSource when there is none.
	/// </summary>
	public static TinySoundPlayer Singleton()
	{
		if (_Instance == null)
		{
			_Instance = FindObjectOfType(typeof(TinySoundPlayer)) as TinySoundPlayer;
		}
		if (_Instance == null)
		{
			GameObject obj = new GameObject("TinySoundPlayer");
			obj.AddComponent<AudioSource>();
			_Instance = obj.AddComponent<TinySoundPlayer>();
		}
		return _Instance;
	}

	/// <summary>
	/// Loads the file from the contents cache and plays it in a loop. A file that cannot be read
	/// is logged and leaves the player as it was.
	/// </summary>
	public void Play(string file)
	{
		string path = Path.Combine(VLDeviceSetting.ContentsCacheFolder, file);
		WWW www = new WWW("file://" + path);
		if (www.error != null)
		{
			Debug.Log("TinySoundPlayer.Play(): " + path + ": " + www.error);
			return;
		}

		AudioSource source = GetComponent<AudioSource>();
		source.clip = www.GetAudioClip(false);
		source.loop = true;
		source.Play();
	}

	public void Pause()
	{
		GetComponent<AudioSource>().Pause();
	}
}
