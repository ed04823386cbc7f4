/*
 * Rain particle effect. On accepts only RAIN settings, copies texture, speed, volume and size, and
 * shows either the front or the back emitter object.
 */
using UnityEngine;
using Calbezo4b;

public class RainEffect : BaseParticleEffect
{
	private static RainEffect _Instance;
		
	public RainEffect()
	{
	}
	
	public static RainEffect Singleton()
	{
		if (_Instance == null)
		{
			_Instance = FindObjectOfType(typeof(RainEffect)) as RainEffect;
		}
		return _Instance;
	}

	public void Start()
	{
		Singleton();
		Off();
	}

	public override bool On(Texture t, ActParticles act)
	{
		// A missing texture or act turns the effect off. A type mismatch returns false but leaves
		// the current state untouched.
		if (t == null
		 || act == null)
		{
			Off();
			return false;
		}
		if (act.Type != ParticleType.RAIN)
		{
			return false;
		}
		ParticleTexture = t;
		Speed = act.Speed;
		Volume = act.Volume;
		Size = act.Size;
		// Only one layer is active at a time; any Far value other than FRONT selects the back
		// object.
		if (act.Far == TinyFarType.FRONT)
		{
			FrontObject.gameObject.SetActive(true);
			BackObject.gameObject.SetActive(false);
		}
		else
		{
			FrontObject.gameObject.SetActive(false);
			BackObject.gameObject.SetActive(true);
		}
		return true;
	}
}
