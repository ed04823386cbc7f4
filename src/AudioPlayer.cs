using UnityEngine;
using Melvemex;
using Calbezo4b;

/// <summary>
/// One BGM channel of the story: loops the sound file the story names, on the AudioSource of its
/// object. The files are found through Resource.
/// </summary>
public class AudioPlayer : MonoBehaviour
{
	public ResourceManager Resource = new ResourceManager();
	GameConfig _Config;
	string _Name;

	public void SetConfig(GameConfig config)
	{
		_Config = config;
	}

	/// <summary>
	/// Null, an empty name or a config with BGM off stops; the name already playing keeps playing;
	/// any other name starts that file in a loop. A file that cannot be found or read is logged
	/// and stops the channel.
	/// </summary>
	public void Play(ArticleSound sound)
	{
		if( sound == null || string.IsNullOrEmpty(sound.Name) || _Config.EnableBgm == GameConfig.Tribool.FALSE ) {
			Stop();
			return;
		}
		if( sound.Name == _Name ) { return; }
		Stop();

		string path = Resource.Find(sound.Name);
		if( path == null ) {
			Debug.Log("AudioPlayer.Play(): not found: " + sound.Name);
			return;
		}
		WWW www = new WWW("file://" + path);
		if( www.error != null ) {
			Debug.Log("AudioPlayer.Play(): " + path + ": " + www.error);
			return;
		}

		AudioSource source = GetComponent<AudioSource>();
		source.clip = www.GetAudioClip(false);
		source.loop = true;
		source.Play();
		_Name = sound.Name;
	}

	public void Unload()
	{
		Stop();
		GetComponent<AudioSource>().clip = null;
	}

	void Stop()
	{
		GetComponent<AudioSource>().Stop();
		_Name = null;
	}
}
