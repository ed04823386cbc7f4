using System.Collections.Generic;

namespace Calbezo4b {
	/// <summary>
	/// A loaded story file: its sheets by number and its pictures' bytes by entry name.
	/// </summary>
	public class VStory4 {
		public Dictionary<int, Sheet> Sheets = new Dictionary<int, Sheet>();
		public Dictionary<string, byte[]> Resources = new Dictionary<string, byte[]>();

		public VStory4 () {
		}
	}
}
