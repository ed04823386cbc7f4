/*
 * Turns one ActEffect into a dictionary and back, with both effect kinds written as their enum
 * names.
 */
using System.Collections.Generic;

namespace Calbezo4b {
	/// <summary>
	/// A screen effect and a device effect of an ArticleCamera.
	/// </summary>
	public class ActEffect : Act {
		private const string CLASS_NAME = "effect";

		private const string IMAGE_KEY = "image";
		private const string DEVICE_KEY = "device";

		public ActEffect () {
		}

		/// <summary>
		/// A new ActEffect holds NONE for both, the enums' zero value.
		/// </summary>
		public ImageEffectType Image {get; set;}
		public DeviceEffectType Device {get; set;}

		public override string ToTitle() {
			return "[effect]";
		}

		public override Dictionary<string, object> ToHash() {
			Dictionary<string, object> hash = new Dictionary<string, object>();
			hash.Add(ACT_KEY, CLASS_NAME);
			hash.Add(IMAGE_KEY, Image.ToString());
			hash.Add(DEVICE_KEY, Device.ToString());
			return hash;
		}

		/// <summary>
		/// Null unless Unit.StringParse finds "effect" under ACT_KEY, so the same dictionary can be
		/// offered to each kind's Parse in turn.
		/// </summary>
		public static ActEffect Parse(Dictionary<string, object> d) {
			if (Unit.StringParse(d, ACT_KEY) != CLASS_NAME) {
				return null;
			}
			ActEffect n = new ActEffect();
			n.Image = Unit.EnumParse<ImageEffectType>(d, IMAGE_KEY);
			n.Device = Unit.EnumParse<DeviceEffectType>(d, DEVICE_KEY);
			return n;
		}
	}
}
