/*
 * Holds the scene's sepia image effect and switches it on or off. It starts disabled, and
 * Singleton finds and caches the scene instance.
 */
using UnityEngine;

class SepiaEffectInstance : MonoBehaviour
{
	private static SepiaEffectInstance _Instance;
	public SepiaToneEffect Effect;
	
	public SepiaEffectInstance()
	{
	}
	
	public static SepiaEffectInstance Singleton()
	{
		if (_Instance == null)
		{
			_Instance = FindObjectOfType(typeof(SepiaEffectInstance)) as SepiaEffectInstance;
		}
		return _Instance;
	}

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
