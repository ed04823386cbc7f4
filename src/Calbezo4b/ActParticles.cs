/*
 * Turns one ActParticles into a dictionary and back: the type and depth as enum names, the three
 * floats as numbers.
 */
using System.Collections.Generic;

namespace Calbezo4b {
	/// <summary>
	/// Particles drawn with the picture of its ArticleImage, in front of or behind the scene.
	/// </summary>
	public class ActParticles : Act {
		private const string CLASS_NAME = "particles";

		private const string TYPE_KEY = "type";
		private const string SPEED_KEY = "speed";
		private const string VOLUME_KEY = "volume";
		private const string SIZE_KEY = "size";
		private const string FAR_KEY = "far";

		public ActParticles () {
		}

		/// <summary>
		/// Player takes the particles from only the first ArticleImage in a block that holds an
		/// ActParticles; later ones in that block are passed over.
		/// </summary>
		public ParticleType Type {get; set;}
		public float Speed {get; set;}
		public float Volume {get; set;}
		public float Size {get; set;}
		/// <summary>
		/// Depth uses TinyFarType, not the FarType that ActFix and ActFar use, under the same "far"
		/// key name.
		/// </summary>
		public TinyFarType Far {get; set;}

		public override string ToTitle() {
			return "[particles]";
		}

		public override Dictionary<string, object> ToHash() {
			Dictionary<string, object> hash = new Dictionary<string, object>();
			hash.Add(ACT_KEY, CLASS_NAME);
			hash.Add(TYPE_KEY, Type.ToString());
			hash.Add(SPEED_KEY, Speed);
			hash.Add(VOLUME_KEY, Volume);
			hash.Add(SIZE_KEY, Size);
			hash.Add(FAR_KEY, Far.ToString());
			return hash;
		}

		/// <summary>
		/// Null unless Unit.StringParse finds "particles" under ACT_KEY; every field is read from
		/// the key ToHash writes it under.
		/// </summary>
		public static ActParticles Parse(Dictionary<string, object> d) {
			if (Unit.StringParse(d, ACT_KEY) != CLASS_NAME) {
				return null;
			}
			ActParticles n = new ActParticles();
			n.Type = Unit.EnumParse<ParticleType>(d, TYPE_KEY);
			n.Speed = Unit.FloatParse(d, SPEED_KEY);
			n.Volume = Unit.FloatParse(d, VOLUME_KEY);
			n.Size = Unit.FloatParse(d, SIZE_KEY);
			n.Far = Unit.EnumParse<TinyFarType>(d, FAR_KEY);
			return n;
		}
	}
}
