using System.Collections.Generic;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using Melvemex;

namespace Calbezo4b {
	/// <summary>
	/// Reads a story file: a zip whose entry script.json is a JSON list of sheets and whose other
	/// entries are pictures.
	/// </summary>
	public class Loader {
		private const string SCRIPT_NAME = "script.json";

		private Log _Log = Log.Singleton();

		public Loader () {
		}

		/// <summary>
		/// Null, with the reason logged, when the bytes are no zip, script.json is missing or is
		/// not a list, or any of its sheets does not parse; a repeated sheet number fails too.
		/// </summary>
		public VStory4 TryLoad(byte[] bytes) {
			VStory4 story = new VStory4();
			string script = null;
			try {
				using (ZipFile zip = new ZipFile(new MemoryStream(bytes))) {
					foreach (ZipEntry entry in zip) {
						if (!entry.IsFile) {
							continue;
						}
						byte[] data = ReadEntry(zip, entry);
						if (entry.Name == SCRIPT_NAME) {
							script = Encoding.UTF8.GetString(data);
						} else {
							story.Resources[entry.Name] = data;
						}
					}
				}
				if (script == null) {
					_Log.Error = "TryLoad(): no " + SCRIPT_NAME;
					return null;
				}

				List<object> sheets = Util.MiniJson.Deserialize(script) as List<object>;
				if (sheets == null) {
					_Log.Error = "TryLoad(): " + SCRIPT_NAME + " is not a list";
					return null;
				}
				foreach (object o in sheets) {
					Dictionary<string, object> h = o as Dictionary<string, object>;
					Sheet sheet = (h == null) ? null : Sheet.Parse(h);
					if (sheet == null) {
						_Log.Error = "TryLoad(): a sheet does not parse";
						return null;
					}
					story.Sheets.Add(sheet.Number, sheet);
				}
			} catch (System.Exception e) {
				_Log.Error = "TryLoad(): " + e.Message;
				return null;
			}
			return story;
		}

		private byte[] ReadEntry(ZipFile zip, ZipEntry entry) {
			using (Stream s = zip.GetInputStream(entry)) {
				MemoryStream m = new MemoryStream();
				s.CopyTo(m);
				return m.ToArray();
			}
		}
	}
}
