using System.Collections.Generic;

namespace Calbezo4b {
	/// <summary>
	/// Places a picture as ActFix does, then cross-fades it with SubName in a loop: MainFrame
	/// frames of the picture, then SubFrame frames of the other.
	/// </summary>
	public class ActSwap : ActFix {
		private const string CLASS_NAME = "swap";

		private const string SUB_NAME_KEY = "subname";
		private const string MAIN_FRAME_KEY = "mainframe";
		private const string SUB_FRAME_KEY = "subframe";

		public ActSwap () {
		}

		public string SubName {get; set;}
		public int MainFrame {get; set;}
		public int SubFrame {get; set;}

		public override string ToTitle() {
			return "[swap]";
		}

		public override Dictionary<string, object> ToHash() {
			Dictionary<string, object> hash = base.ToHash();
			hash[ACT_KEY] = CLASS_NAME;
			hash.Add(SUB_NAME_KEY, SubName);
			hash.Add(MAIN_FRAME_KEY, MainFrame);
			hash.Add(SUB_FRAME_KEY, SubFrame);
			return hash;
		}

		public static ActSwap Parse(Dictionary<string, object> d) {
			if (Unit.StringParse(d, ACT_KEY) != CLASS_NAME) {
				return null;
			}
			ActSwap n = new ActSwap();
			n.RetrieveFix(d);
			n.SubName = Unit.StringParse(d, SUB_NAME_KEY);
			n.MainFrame = Unit.IntParse(d, MAIN_FRAME_KEY);
			n.SubFrame = Unit.IntParse(d, SUB_FRAME_KEY);
			return n;
		}
	}
}
