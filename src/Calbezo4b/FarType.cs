namespace Calbezo4b {
	/// <summary>
	/// A picture's depth: its z is -90 plus the value, so FRONT sits nearest.
	/// </summary>
	public enum FarType {
		BACK = 0,
		MIDDLE = 1,
		FRONT = 2
	}
}
