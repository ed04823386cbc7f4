using UnityEngine;
using Melvemex;

/// <summary>
/// The story's sound-effect channel; it holds the story's config.
/// </summary>
public class AudioEffectPlayer : MonoBehaviour
{
	static AudioEffectPlayer _Instance;
	GameConfig _Config;

	public static AudioEffectPlayer Singleton()
	{
		if( _Instance == null ) {
			_Instance = FindObjectOfType(typeof(AudioEffectPlayer)) as AudioEffectPlayer;
		}
		return _Instance;
	}

	public void SetConfig(GameConfig config)
	{
		_Config = config;
	}
}
