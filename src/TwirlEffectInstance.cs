/*
 * Holds the scene's twirl image effect, switches it on or off, and passes an angle through to it.
 * It starts disabled, and Singleton finds and caches the scene instance.
 */
using UnityEngine;

class TwirlEffectInstance : MonoBehaviour
{
	private static TwirlEffectInstance _Instance;
	public TwirlEffect Effect;
	
	public float Angle
	{
		set
		{
			Effect.angle = value;
		}
	}
	
	public TwirlEffectInstance()
	{
	}
	
	public static TwirlEffectInstance Singleton()
	{
		if (_Instance == null)
		{
			_Instance = FindObjectOfType(typeof(TwirlEffectInstance)) as TwirlEffectInstance;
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
