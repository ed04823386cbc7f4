/*
 * Turns one ArticlePiece, its name and its children into a dictionary and back.
 */
using System.Collections.Generic;

namespace Calbezo4b {
	/// <summary>
	/// A named group of any units, kept in the tree but not played.
	/// </summary>
	public class ArticlePiece : Article {
		private const string CLASS_NAME = "piece";

		private const string NAME_KEY = "name";

		public ArticlePiece () {
		}

		/// <summary>
		/// Written even when null, as ToHash adds it unconditionally.
		/// </summary>
		public string Name {get; set;}

		public override string ToTitle() {
			return "[piece]";
		}

		public override Dictionary<string, object> ToHash() {
			Dictionary<string, object> hash = new Dictionary<string, object>();
			hash.Add(ARTICLE_KEY, CLASS_NAME);
			hash.Add(NAME_KEY, Name);
			hash.Add(UNITS_KEY, ToChildrenHash());
			return hash;
		}

		/// <summary>
		/// Null unless Unit.StringParse finds "piece" under ARTICLE_KEY; the name and every child
		/// come back from the keys ToHash writes.
		/// </summary>
		public static ArticlePiece Parse(Dictionary<string, object> d) {
			if (Unit.StringParse(d, ARTICLE_KEY) != CLASS_NAME) {
				return null;
			}
			ArticlePiece n = new ArticlePiece();
			n.Name = Unit.StringParse(d, NAME_KEY);
			n.RetrieveUnits(d, UNITS_KEY);
			return n;
		}
	}
}
