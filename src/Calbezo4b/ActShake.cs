/*
 * Writes an ActShake as ActFix's hash plus a direction, and reads it back.
 */
using System.Collections.Generic;

namespace Calbezo4b {
	/// <summary>
	/// Places a picture as ActFix does, then shakes it along Direction.
	/// </summary>
	public class ActShake : ActFix {
		private const string CLASS_NAME = "shake";

		private const string DIRECTION_KEY = "direction";

		public ActShake () {
		}

		public DirectionType Direction {get; set;}

		public override string ToTitle() {
			return "[shake]";
		}

		public override Dictionary<string, object> ToHash() {
			Dictionary<string, object> hash = base.ToHash();
			// Overwrites the "fix" name set by the base hash; Add would throw, as the key is
			// already there.
			hash[ACT_KEY] = CLASS_NAME;
			hash.Add(DIRECTION_KEY, Direction.ToString());
			return hash;
		}

		public static ActShake Parse(Dictionary<string, object> d) {
			if (Unit.StringParse(d, ACT_KEY) != CLASS_NAME) {
				return null;
			}
			ActShake n = new ActShake();
			// Base placement keys through RetrieveFix, then Direction by its DirectionType name.
			n.RetrieveFix(d);
			n.Direction = Unit.EnumParse<DirectionType>(d, DIRECTION_KEY);
			return n;
		}
	}
}
