/*
 * Turns one ArticleSelector and its choices into a dictionary and back.
 */
using System.Collections.Generic;

namespace Calbezo4b {
	/// <summary>
	/// A choice point: its children are the ArticleChoice units offered.
	/// </summary>
	public class ArticleSelector : Article {
		private const string CLASS_NAME = "selector";

		public ArticleSelector () {
		}

		public override string ToTitle() {
			return "[selector]";
		}

		public override Dictionary<string, object> ToHash() {
			Dictionary<string, object> hash = new Dictionary<string, object>();
			hash.Add(ARTICLE_KEY, CLASS_NAME);
			hash.Add(UNITS_KEY, ToChildrenHash());
			return hash;
		}

		/// <summary>
		/// Null unless Unit.StringParse finds "selector" under ARTICLE_KEY. Player keeps only the
		/// ArticleChoice children of a block's first selector, and Next waits until SelectChoice is
		/// called.
		/// </summary>
		public static ArticleSelector Parse(Dictionary<string, object> d) {
			if (Unit.StringParse(d, ARTICLE_KEY) != CLASS_NAME) {
				return null;
			}
			ArticleSelector n = new ArticleSelector();
			n.RetrieveUnits(d, UNITS_KEY);
			return n;
		}
	}
}
