/*
 * Turns one ActJump into a dictionary and back, with Number written as an integer.
 */
using System.Collections.Generic;

namespace Calbezo4b {
	/// <summary>
	/// Where an ArticleChoice leads: the number of a sheet.
	/// </summary>
	public class ActJump : Act {
		private const string CLASS_NAME = "jump";

		private const string NUMBER_KEY = "number";

		public ActJump () {
		}

		/// <summary>
		/// Player.SelectChoice moves to block 0 of this sheet; a number with no sheet ends the
		/// story as Finished.
		/// </summary>
		public int Number {get; set;}

		public override string ToTitle() {
			return "[jump]";
		}

		public override Dictionary<string, object> ToHash() {
			Dictionary<string, object> hash = new Dictionary<string, object>();
			hash.Add(ACT_KEY, CLASS_NAME);
			hash.Add(NUMBER_KEY, Number);
			return hash;
		}

		/// <summary>
		/// Null unless Unit.StringParse finds "jump" under ACT_KEY.
		/// </summary>
		public static ActJump Parse(Dictionary<string, object> d) {
			if (Unit.StringParse(d, ACT_KEY) != CLASS_NAME) {
				return null;
			}
			ActJump n = new ActJump();
			n.Number = Unit.IntParse(d, NUMBER_KEY);
			return n;
		}
	}
}
