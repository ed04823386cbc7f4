/*
 * Shows a weather-style particle effect through two particle systems, one in front and one behind.
 * The abstract base copies each texture, emission, gravity and size setting onto both systems, and
 * Off clears and hides them. DropEffect caches the scene instance, hides itself at Start, and On
 * applies an ActParticles of type DROP, then shows just one of the two systems.
 */
using UnityEngine;
using Calbezo4b;

//-----------------------------------------------------
// Abstract Class of Effect Drawer

public abstract class BaseParticleEffect : MonoBehaviour
{
	public ParticleSystem FrontObject;
	public ParticleSystem BackObject;

	public abstract bool On(Texture t, ActParticles act);

	/// <summary>
	/// Giving both fields the same system means each later setter writes to that one system twice.
	/// </summary>
	public ParticleSystem System { set {FrontObject = value; BackObject = value;} }
	public Texture ParticleTexture { set {
		FrontObject.GetComponent<Renderer>().material.mainTexture = value;
		BackObject.GetComponent<Renderer>().material.mainTexture = value; } }
	public float Volume { set { FrontObject.emissionRate = value; BackObject.emissionRate = value;} }
	public float Speed  { set { FrontObject.gravityModifier = value; BackObject.gravityModifier = value;} }
	public float Size   { set { FrontObject.startSize = value; BackObject.startSize = value;} }

	public bool IsActive() { return FrontObject.gameObject.activeSelf || BackObject.gameObject.activeSelf; }
	/// <summary>
	/// Particles are cleared before the objects are deactivated, so both systems are empty when
	/// hidden.
	/// </summary>
	public void Off()
	{
		FrontObject.Clear();
		BackObject.Clear();
		FrontObject.gameObject.SetActive(false);
		BackObject.gameObject.SetActive(false);
	}
}

//-----------------------------------------------------
// Particle - DROP(Water Drop Falling)

class DropEffect : BaseParticleEffect
{
	static DropEffect _Instance;

	/// <summary>
	/// Looks up the scene instance only while the cache is null, then returns the cached one.
	/// </summary>
	public static DropEffect Singleton()
	{
		if( _Instance == null ) {
			_Instance = FindObjectOfType(typeof(DropEffect)) as DropEffect;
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
		// A missing texture or act hides the effect. An act of another type returns false and
		// leaves the current state untouched.
		if (t == null || act == null) { Off(); return false; }
		if (act.Type != ParticleType.DROP) { return false; }
		ParticleTexture = t;
		Speed = act.Speed;
		Volume = act.Volume;
		Size = act.Size;
		// FRONT shows only the front system, and any other Far value shows only the back one.
		if (act.Far == TinyFarType.FRONT) {
			FrontObject.gameObject.SetActive(true);
			BackObject.gameObject.SetActive(false);
		} else {
			FrontObject.gameObject.SetActive(false);
			BackObject.gameObject.SetActive(true);
		}
		return true;
	}
}
