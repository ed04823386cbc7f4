/*
 * Holds the scene's noise image effect and switches it on or off. It starts disabled, and
 * Singleton finds and caches the scene instance.
 */
using UnityEngine;

class NoiseEffectInstance : MonoBehaviour
{
	private static NoiseEffectInstance _Instance;
	public NoiseEffect Effect;
	
	public NoiseEffectInstance()
	{
	}
	
	public static NoiseEffectInstance Singleton()
	{
		if (_Instance == null)
		{
			_Instance = FindObjectOfType(typeof(NoiseEffectInstance)) as NoiseEffectInstance;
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
