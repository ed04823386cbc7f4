/*
 * Axes for ActShake.Direction, stored by member name.
 */
namespace Calbezo4b {
	public enum DirectionType {
		HORIZONTAL,
		VERTICAL
	}
}
