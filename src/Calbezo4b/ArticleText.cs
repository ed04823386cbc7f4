/*
 * Turns one ArticleText into a dictionary and back; it has no children.
 */
using System.Collections.Generic;

namespace Calbezo4b {
	/// <summary>
	/// The text shown in the text window.
	/// </summary>
	public class ArticleText : Article {
		private const string CLASS_NAME = "text";

		private const string TEXT_KEY = "text";

		public ArticleText () {
		}

		/// <summary>
		/// Player shows a copy of a block's first one with the user name placeholders filled in,
		/// and History collects those copies' texts.
		/// </summary>
		public string Text {get; set;}

		public override string ToTitle() {
			return "[text]";
		}

		public override Dictionary<string, object> ToHash() {
			Dictionary<string, object> hash = new Dictionary<string, object>();
			hash.Add(ARTICLE_KEY, CLASS_NAME);
			hash.Add(TEXT_KEY, Text);
			return hash;
		}

		/// <summary>
		/// Null unless Unit.StringParse finds "text" under ARTICLE_KEY.
		/// </summary>
		public static ArticleText Parse(Dictionary<string, object> d) {
			if (Unit.StringParse(d, ARTICLE_KEY) != CLASS_NAME) {
				return null;
			}
			ArticleText n = new ArticleText();
			n.Text = Unit.StringParse(d, TEXT_KEY);
			return n;
		}
	}
}
