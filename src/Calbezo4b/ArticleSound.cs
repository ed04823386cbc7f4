using System.Collections.Generic;

namespace Calbezo4b {
	/// <summary>
	/// A sound file by name, for the main channel or, when Sub is set, the sub channel.
	/// </summary>
	public class ArticleSound : Article {
		private const string CLASS_NAME = "sound";

		private const string NAME_KEY = "name";
		private const string SUB_KEY = "sub";

		public ArticleSound () {
		}

		public string Name {get; set;}
		public bool Sub {get; set;}

		public override string ToTitle() {
			return "[sound]";
		}

		public override Dictionary<string, object> ToHash() {
			Dictionary<string, object> hash = new Dictionary<string, object>();
			hash.Add(ARTICLE_KEY, CLASS_NAME);
			hash.Add(NAME_KEY, Name);
			hash.Add(SUB_KEY, Sub);
			return hash;
		}

		public static ArticleSound Parse(Dictionary<string, object> d) {
			if (Unit.StringParse(d, ARTICLE_KEY) != CLASS_NAME) {
				return null;
			}
			ArticleSound n = new ArticleSound();
			n.Name = Unit.StringParse(d, NAME_KEY);
			n.Sub = Unit.BoolParse(d, SUB_KEY);
			return n;
		}
	}
}
