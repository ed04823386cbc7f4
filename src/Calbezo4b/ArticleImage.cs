using System.Collections.Generic;

namespace Calbezo4b {
	/// <summary>
	/// A picture by name; its acts (ActFix and its kinds, ActParticles, ActFar) say how it is shown.
	/// </summary>
	public class ArticleImage : Article {
		private const string CLASS_NAME = "image";

		private const string NAME_KEY = "name";

		public ArticleImage () {
		}

		public string Name {get; set;}

		public override string ToTitle() {
			return "[image]";
		}

		public override Dictionary<string, object> ToHash() {
			Dictionary<string, object> hash = new Dictionary<string, object>();
			hash.Add(ARTICLE_KEY, CLASS_NAME);
			hash.Add(NAME_KEY, Name);
			hash.Add(UNITS_KEY, ToChildrenHash());
			return hash;
		}

		public static ArticleImage Parse(Dictionary<string, object> d) {
			if (Unit.StringParse(d, ARTICLE_KEY) != CLASS_NAME) {
				return null;
			}
			ArticleImage n = new ArticleImage();
			n.Name = Unit.StringParse(d, NAME_KEY);
			n.RetrieveUnits(d, UNITS_KEY);
			return n;
		}
	}
}
