/*
 * Turns one ArticleBlock and its children into a dictionary and back.
 */
using System.Collections.Generic;

namespace Calbezo4b {
	/// <summary>
	/// One step of a sheet: the articles shown together.
	/// </summary>
	public class ArticleBlock : Article {
		private const string CLASS_NAME = "block";

		public ArticleBlock () {
		}

		public override string ToTitle() {
			return "[block]";
		}

		public override Dictionary<string, object> ToHash() {
			Dictionary<string, object> hash = new Dictionary<string, object>();
			hash.Add(ARTICLE_KEY, CLASS_NAME);
			hash.Add(UNITS_KEY, ToChildrenHash());
			return hash;
		}

		/// <summary>
		/// Null unless Unit.StringParse finds "block" under ARTICLE_KEY. Player.MoveTo indexes only
		/// a sheet's ArticleBlock units, so other units there never count as a step.
		/// </summary>
		public static ArticleBlock Parse(Dictionary<string, object> d) {
			if (Unit.StringParse(d, ARTICLE_KEY) != CLASS_NAME) {
				return null;
			}
			ArticleBlock n = new ArticleBlock();
			n.RetrieveUnits(d, UNITS_KEY);
			return n;
		}
	}
}
