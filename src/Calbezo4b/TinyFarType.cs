/*
 * Declares an enum with two members, BACK and FRONT.
 */
namespace Calbezo4b {
	public enum TinyFarType {
		BACK,
		FRONT
	}
}
