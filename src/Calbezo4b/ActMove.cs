/*
 * Writes an ActMove as ActFix's hash plus a destination, and reads it back the same way.
 */
using System.Collections.Generic;

namespace Calbezo4b {
	/// <summary>
	/// Places a picture as ActFix does, then moves it from Origin to Destination.
	/// </summary>
	public class ActMove : ActFix {
		private const string CLASS_NAME = "move";

		private const string DESTINATION_KEY = "destination";

		public ActMove () {
		}

		public AnchorType Destination {get; set;}

		public override string ToTitle() {
			return "[move]";
		}

		public override Dictionary<string, object> ToHash() {
			Dictionary<string, object> hash = base.ToHash();
			// The indexer, not Add, because the base hash already holds ACT_KEY and Add would
			// throw on the duplicate key.
			hash[ACT_KEY] = CLASS_NAME;
			hash.Add(DESTINATION_KEY, Destination.ToString());
			return hash;
		}

		public static ActMove Parse(Dictionary<string, object> d) {
			if (Unit.StringParse(d, ACT_KEY) != CLASS_NAME) {
				return null;
			}
			ActMove n = new ActMove();
			// Fills the shared placement keys first, then the one key of its own.
			n.RetrieveFix(d);
			n.Destination = Unit.EnumParse<AnchorType>(d, DESTINATION_KEY);
			return n;
		}
	}
}
