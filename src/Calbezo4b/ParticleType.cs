/*
 * Particle kinds for ActParticles.Type, stored by member name.
 */
namespace Calbezo4b {
	public enum ParticleType {
		NONE,
		DROP,
		SMOKE,
		RAIN,
		FIRE,
		SPARK
	}
}
