/*
 * Device effects of an ActEffect, stored by member name; NONE is the default.
 */
namespace Calbezo4b {
	public enum DeviceEffectType {
		NONE,
		VIBRATION
	}
}
