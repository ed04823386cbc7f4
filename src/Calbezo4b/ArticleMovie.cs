/*
 * Turns one ArticleMovie into a dictionary and back; it has no children.
 */
using System.Collections.Generic;

namespace Calbezo4b {
	/// <summary>
	/// A movie file by name.
	/// </summary>
	public class ArticleMovie : Article {
		private const string CLASS_NAME = "movie";

		private const string NAME_KEY = "name";

		public ArticleMovie () {
		}

		/// <summary>
		/// MovieDownload.GetPath uses it as the file name in the cache and in the download URL.
		/// </summary>
		public string Name {get; set;}

		public override string ToTitle() {
			return "[movie]";
		}

		public override Dictionary<string, object> ToHash() {
			Dictionary<string, object> hash = new Dictionary<string, object>();
			hash.Add(ARTICLE_KEY, CLASS_NAME);
			hash.Add(NAME_KEY, Name);
			return hash;
		}

		/// <summary>
		/// Null unless Unit.StringParse finds "movie" under ARTICLE_KEY. Player shows only a
		/// block's first one.
		/// </summary>
		public static ArticleMovie Parse(Dictionary<string, object> d) {
			if (Unit.StringParse(d, ARTICLE_KEY) != CLASS_NAME) {
				return null;
			}
			ArticleMovie n = new ArticleMovie();
			n.Name = Unit.StringParse(d, NAME_KEY);
			return n;
		}
	}
}
