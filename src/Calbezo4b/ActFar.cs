/*
 * Turns one ActFar into a dictionary and back; Far travels as the FarType member's name.
 */
using System.Collections.Generic;

namespace Calbezo4b {
	/// <summary>
	/// A depth for its ArticleImage, kept in the tree but not played.
	/// </summary>
	public class ActFar : Act {
		private const string CLASS_NAME = "far";

		private const string FAR_KEY = "far";

		public ActFar () {
		}

		public FarType Far {get; set;}

		public override string ToTitle() {
			return "[far]";
		}

		public override Dictionary<string, object> ToHash() {
			Dictionary<string, object> hash = new Dictionary<string, object>();
			hash.Add(ACT_KEY, CLASS_NAME);
			hash.Add(FAR_KEY, Far.ToString());
			return hash;
		}

		/// <summary>
		/// Null unless Unit.StringParse finds "far" under ACT_KEY.
		/// </summary>
		public static ActFar Parse(Dictionary<string, object> d) {
			if (Unit.StringParse(d, ACT_KEY) != CLASS_NAME) {
				return null;
			}
			ActFar n = new ActFar();
			// Read from the same key ToHash writes, so a round trip keeps the depth.
			n.Far = Unit.EnumParse<FarType>(d, FAR_KEY);
			return n;
		}
	}
}
