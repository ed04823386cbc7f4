/*
 * Screen effects of an ActEffect, stored by member name; NONE is the default.
 */
namespace Calbezo4b {
	public enum ImageEffectType {
		NONE,
		SHUTTER_IN,
		SHUTTER_OUT,
		FADE_IN,
		FADE_OUT,
		FLASH,
		NOISE,
		TWIRL,
		SEPIA,
		GRAY
	}
}
