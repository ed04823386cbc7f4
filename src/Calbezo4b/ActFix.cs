using System.Collections.Generic;

namespace Calbezo4b {
	/// <summary>
	/// Places a picture: anchor, depth and size on screen (both scales 0 keep the picture's own
	/// size, one scale 0 keeps its aspect).
	/// </summary>
	public class ActFix : Act {
		private const string CLASS_NAME = "fix";

		private const string ORIGIN_KEY = "origin";
		private const string FAR_KEY = "far";
		private const string WIDTH_SCALE_KEY = "widthscale";
		private const string HEIGHT_SCALE_KEY = "heightscale";

		public ActFix () {
		}

		public AnchorType Origin {get; set;}
		public FarType Far {get; set;}
		public float WidthScale {get; set;}
		public float HeightScale {get; set;}

		public override string ToTitle() {
			return "[fix]";
		}

		/// <summary>
		/// ActMove, ActShake and ActSwap start from this hash and put their own name under
		/// ACT_KEY.
		/// </summary>
		public override Dictionary<string, object> ToHash() {
			Dictionary<string, object> hash = new Dictionary<string, object>();
			hash.Add(ACT_KEY, CLASS_NAME);
			hash.Add(ORIGIN_KEY, Origin.ToString());
			hash.Add(FAR_KEY, Far.ToString());
			hash.Add(WIDTH_SCALE_KEY, WidthScale);
			hash.Add(HEIGHT_SCALE_KEY, HeightScale);
			return hash;
		}

		public static ActFix Parse(Dictionary<string, object> d) {
			if (Unit.StringParse(d, ACT_KEY) != CLASS_NAME) {
				return null;
			}
			ActFix n = new ActFix();
			n.RetrieveFix(d);
			return n;
		}

		/// <summary>
		/// Reads the keys that every kind of ActFix shares.
		/// </summary>
		protected void RetrieveFix(Dictionary<string, object> d) {
			Origin = Unit.EnumParse<AnchorType>(d, ORIGIN_KEY);
			Far = Unit.EnumParse<FarType>(d, FAR_KEY);
			WidthScale = Unit.FloatParse(d, WIDTH_SCALE_KEY);
			HeightScale = Unit.FloatParse(d, HEIGHT_SCALE_KEY);
		}
	}
}
