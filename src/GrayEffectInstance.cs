/*
 * Switches a GrayscaleEffect component on and off through a scene instance that is cached once
 * found.
 */
using UnityEngine;

class GrayEffectInstance : MonoBehaviour
{
	static GrayEffectInstance _Instance;
	public GrayscaleEffect Effect;

	public static GrayEffectInstance Singleton()
	{
		if( _Instance == null ) {
			_Instance = FindObjectOfType(typeof(GrayEffectInstance)) as GrayEffectInstance;
		}
		return _Instance;
	}

	/// <summary>
	/// Disabled at Start, so grayscale appears only after On is called.
	/// </summary>
	public void Start()
	{
		Off();
	}

	public void On()
	{
		Effect.enabled = true;
	}

	public void Off()
	{
		Effect.enabled = false;
	}
}
