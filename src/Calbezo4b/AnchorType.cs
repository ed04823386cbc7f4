/*
 * Anchors for ActFix.Origin and ActMove.Destination, stored by member name.
 */
namespace Calbezo4b {
	public enum AnchorType {
		CENTER,
		TOP,
		MORE_TOP,
		BOTTOM,
		MORE_BOTTOM,
		LEFT,
		MORE_LEFT,
		RIGHT,
		MORE_RIGHT
	}
}
