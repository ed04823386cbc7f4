/*
 * Works the same as DropEffect, but On accepts only an ActParticles whose Type is FIRE.
 */
using UnityEngine;
using Calbezo4b;

//-----------------------------------------------------
// Particle - FIRE

class FireEffect : BaseParticleEffect
{
	static FireEffect _Instance;

	public static FireEffect Singleton()
	{
		if( _Instance == null ) {
			_Instance = FindObjectOfType(typeof(FireEffect)) as FireEffect;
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
		// Null input hides both systems. A non-FIRE act returns false without changing anything.
		if (t == null || act == null) { Off(); return false; }
		if (act.Type != ParticleType.FIRE) { return false; }
		ParticleTexture = t;
		Speed = act.Speed;
		Volume = act.Volume;
		Size = act.Size;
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
