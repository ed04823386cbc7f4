/*
 * Turns one ArticleChoice, its text and its children into a dictionary and back.
 */
using System.Collections.Generic;

namespace Calbezo4b {
	/// <summary>
	/// One choice: its text, and an ActJump child when it leads to another sheet.
	/// </summary>
	public class ArticleChoice : Article {
		private const string CLASS_NAME = "choice";

		private const string TEXT_KEY = "text";

		public ArticleChoice () {
		}

		/// <summary>
		/// Player shows a copy with [USER_FIRST_NAME] and [USER_LAST_NAME] filled in; this object
		/// keeps the raw text.
		/// </summary>
		public string Text {get; set;}

		public override string ToTitle() {
			return "[choice]";
		}

		public override Dictionary<string, object> ToHash() {
			Dictionary<string, object> hash = new Dictionary<string, object>();
			hash.Add(ARTICLE_KEY, CLASS_NAME);
			hash.Add(TEXT_KEY, Text);
			hash.Add(UNITS_KEY, ToChildrenHash());
			return hash;
		}

		/// <summary>
		/// Null unless Unit.StringParse finds "choice" under ARTICLE_KEY. Without an ActJump child,
		/// picking it moves on to the next block.
		/// </summary>
		public static ArticleChoice Parse(Dictionary<string, object> d) {
			if (Unit.StringParse(d, ARTICLE_KEY) != CLASS_NAME) {
				return null;
			}
			ArticleChoice n = new ArticleChoice();
			n.Text = Unit.StringParse(d, TEXT_KEY);
			n.RetrieveUnits(d, UNITS_KEY);
			return n;
		}
	}
}
