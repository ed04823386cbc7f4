/*
 * Turns one ArticleCamera and its ActEffect children into a dictionary and back.
 */
using System.Collections.Generic;

namespace Calbezo4b {
	/// <summary>
	/// Screen and device effects, held as ActEffect children.
	/// </summary>
	public class ArticleCamera : Article {
		private const string CLASS_NAME = "camera";

		public ArticleCamera () {
		}

		public override string ToTitle() {
			return "[camera]";
		}

		public override Dictionary<string, object> ToHash() {
			Dictionary<string, object> hash = new Dictionary<string, object>();
			hash.Add(ARTICLE_KEY, CLASS_NAME);
			hash.Add(UNITS_KEY, ToChildrenHash());
			return hash;
		}

		/// <summary>
		/// Null unless Unit.StringParse finds "camera" under ARTICLE_KEY. Player keeps the first
		/// one in a block for that step only; unlike pictures it is not carried to the next step.
		/// </summary>
		public static ArticleCamera Parse(Dictionary<string, object> d) {
			if (Unit.StringParse(d, ARTICLE_KEY) != CLASS_NAME) {
				return null;
			}
			ArticleCamera n = new ArticleCamera();
			n.RetrieveUnits(d, UNITS_KEY);
			return n;
		}
	}
}
