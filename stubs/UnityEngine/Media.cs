// Stand-in for the Unity engine's media and rendering components: textures, sprites, fonts,
// cameras, renderers, particle systems, GUITexture, audio and WWW. Nothing is drawn or heard;
// each keeps the values the scripts set so the host can show them.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>Reads a PNG's width and height from its header; false for anything else.</summary>
		public bool LoadImage(byte[] data)
		{
			byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			if (data == null || data.Length < 24) return false;
			for (int i = 0; i < sig.Length; i++) if (data[i] != sig[i]) return false;
			width = BigEndian(data, 16);
			height = BigEndian(data, 20);
			return true;
		}

		private static int BigEndian(byte[] d, int o) { return (d[o] << 24) | (d[o + 1] << 16) | (d[o + 2] << 8) | d[o + 3]; }
	}

	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
	}

	public class Font : Object { }

	public class Camera : Behaviour
	{
		public Rect rect { get; set; }
	}

	public class Material
	{
		public Texture mainTexture { get; set; }
	}

	public class Renderer : Component
	{
		public Material material { get; } = new Material();
	}

	public class ParticleSystem : Component
	{
		public float emissionRate { get; set; }
		public float gravityModifier { get; set; }
		public float startSize { get; set; }
		public void Clear() { }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture { get; set; }
		public Color color { get; set; }
		public Rect pixelInset { get; set; }
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }

		/// <summary>Length from a PCM WAV header (byte rate and data size), else 0.</summary>
		internal static AudioClip FromBytes(string name, byte[] data)
		{
			AudioClip clip = new AudioClip { name = name };
			if (data == null || data.Length < 44 || data[0] != 'R' || data[1] != 'I' || data[8] != 'W') return clip;
			int byteRate = BitConverter.ToInt32(data, 28);
			for (int i = 12; i + 8 <= data.Length; )
			{
				string id = System.Text.Encoding.ASCII.GetString(data, i, 4);
				int size = BitConverter.ToInt32(data, i + 4);
				if (id == "data")
				{
					if (byteRate > 0) clip.length = (float)size / byteRate;
					break;
				}
				i += 8 + size;
			}
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	/// <summary>A GET over HTTP or file://, done when made; yielding it waits one frame.</summary>
	public class WWW : IDisposable
	{
		private static readonly HttpClient _Http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		public string url { get; private set; }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			try
			{
				if (url.StartsWith("file://")) bytes = File.ReadAllBytes(url.Substring(7));
				else
				{
					HttpResponseMessage res = _Http.GetAsync(url).GetAwaiter().GetResult();
					if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
					else bytes = res.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public AudioClip GetAudioClip(bool threeD) { return AudioClip.FromBytes(Path.GetFileName(url), bytes); }
		public void Dispose() { }
	}
}
