/*
 * Reads and writes the packed story file. The layout is one leading byte, then a 4-byte big-endian
 * length followed by that many bytes of binary XML, then resource records until the end of the
 * data. Each record is a big-endian data length, a 10-byte zero-padded name, and the data.
 * SetVersion23 or SetVersion30 must be called first to create the TinyBinaryXml. Load(byte[]) then
 * fills the XML and the resource dictionary, and ToCalbezoData turns them into a VStory through
 * XPath queries. Saving runs the other way: Load(VStory) appends elements for the story and adopts
 * its resources, then Save writes the same layout. The chosen Charset encodes both the XML and the
 * resource names.
 */
using System.Xml;
using Melvemex;
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;

namespace Calbezo4a
{

	//---------------------------------------------------------------------------
	// ローダー
	//=================================================
	public class VStoryLoader
	{
		/// <summary>
		/// Encoding names meant for SetCharset, which passes them to Encoding.GetEncoding.
		/// </summary>
		public const string UTF8 = "utf-8";
		public const string UTF16 = "utf-16";
		public const string SJIS = "shift_jis";

		//------
		// リソースバイナリを読み込むための簡易Reader
		class ByteReader
		{
			/// <summary>
			/// Cursor over the whole file. Reading past the end throws from indexing or Array.Copy;
			/// Load catches that.
			/// </summary>
			public byte[] Bytes;
			public long Offset;
			public ByteReader (byte[] bytes)
			{
				this.Bytes = bytes;
			}

			public long Length
			{
				get
				{
					// A null array counts as length 0, so IsEnd is true at once.
					if(this.Bytes == null){
						return(0);
					}
					return(this.Bytes.Length);
				}
			}

			public bool IsEnd ()
			{
				return (this.Offset >= this.Length);
			}

			public byte ReadByte ()
			{
				return (this.Bytes [this.Offset++]);
			}

			/// <summary>
			/// The bytes are reversed before BitConverter, so on a little-endian host the stored
			/// order is big-endian; for example, 00 00 01 00 reads as 256.
			/// </summary>
			public int ReadInt ()
			{
				byte[] src = new byte[4];
				Array.Copy (this.Bytes, this.Offset, src, 0, 4);
				this.Offset += 4;
				Array.Reverse (src);
				return (BitConverter.ToInt32 (src, 0));
			}

			public byte[] Read (int size)
			{
				byte[] src = new byte[size];
				Array.Copy (this.Bytes, this.Offset, src, 0, size);
				this.Offset += size;
				return (src);
			}
		}

		//------
		// リソースバイナリ保存用
		public class ByteWriter
		{
			private BinaryWriter _Writer;
			private Encoding _Charset;

			public ByteWriter (Encoding charset, BinaryWriter writer)
			{
                _Charset = charset;
                _Writer = writer;
			}

			public void Close ()
			{
				if (_Writer != null) {
					_Writer.Close ();
				}
				_Writer = null;
			}

			public void WriteByte (byte b)
			{
				_Writer.Write (b);
			}

			public void WriteInt (int value)
			{
				// Mirror of ReadInt: 256 is written as 00 00 01 00 on a little-endian host.
				byte[] src = BitConverter.GetBytes (value);
				Array.Reverse (src);
				_Writer.Write (src);
			}

			/// <summary>
			/// Writes a fixed-width field. Shorter encodings are padded with zero bytes and longer
			/// ones are cut; for example, "bg01.png" in UTF-8 is 8 bytes plus 2 zeros.
			/// </summary>
			public void WriteString (string value, int size)
			{
				byte[] src = new byte[size];
				byte[] tmp = _Charset.GetBytes (value);
				Array.Copy (tmp, src, (src.Length <= tmp.Length) ? src.Length : tmp.Length);
				_Writer.Write (src);
			}

			public void WriteBytes (byte[] bytes)
			{
				_Writer.Write (bytes);
			}
		}

		///------
		/// Log メソッド
		private Log _Log = Log.Singleton ();

		///------
		/// 生のvapl XML を操作
		private TinyBinaryXml Xml;

		/// ------
		/// リソース
		///
		Dictionary<string, VStory.Resource> Resources = new Dictionary<string, VStory.Resource> ();

		/// ------
		/// テキスト文字列の文字コード
		private Encoding Charset = Encoding.UTF8;

		public TinyBinaryXml GetXml ()
		{
			return (this.Xml);
		}

		/// <summary>
		/// An unknown name only logs the error and keeps the previous encoding, which starts as
		/// UTF-8.
		/// </summary>
		public void SetCharset (string charset)
		{
			try {
				this.Charset = Encoding.GetEncoding (charset);
			} catch (Exception e) {
				_Log.Error = e.Message;
			}
		}

		/// <summary>
		/// Creates the XML with a root node when none exists; otherwise it only rebuilds the tokens
		/// of the existing XML for version 23.
		/// </summary>
		public void SetVersion23 ()
		{
			if (this.Xml == null) {
				this.Xml = new TinyBinaryXml (TinyBinaryXml.CalbezoVer.VER_23);
				this.Xml.CreateRootNode ();
			} else {
				this.Xml.BuildTokens (TinyBinaryXml.CalbezoVer.VER_23);
			}
		}

		public void SetVersion30 ()
		{
			if (this.Xml == null) {
				this.Xml = new TinyBinaryXml (TinyBinaryXml.CalbezoVer.VER_30);
			} else {
				this.Xml.BuildTokens (TinyBinaryXml.CalbezoVer.VER_30);
			}
		}

		/// <summary>
		/// Dropping the XML means a SetVersion call is needed again before the next Load. Resources
		/// restart empty, because they otherwise accumulate across loads.
		/// </summary>
		public void Clear ()
		{
			if (this.Xml != null) {
				this.Xml.ClearNodes ();
				this.Xml = null;
			}
			this.Resources = new Dictionary<string, VStory.Resource> ();
		}

		/// <summary>
		/// Returns null when anything fails, including the XML version not having been set; the
		/// exception is only logged.
		/// </summary>
		public VStory Load (byte[] bytes)
		{	
			var reader = new ByteReader (bytes);
			VStory story = null;
			try {
				// The leading byte is skipped without being checked; Save writes 0x01 there.
				reader.ReadByte ();
				RetrieveBinaryXml (reader);
				// Reads resource records until the cursor reaches the end of the data.
				while (RetrieveResource (reader))
					;
				story = ToCalbezoData ();
			} catch (System.Exception e) {
				_Log.Error = "Load(): " + e.Message + e.StackTrace;
			}
			return(story);
		}

		/// <summary>
		/// Returns null for a missing file; otherwise the whole file is read into memory and parsed
		/// like a byte array.
		/// </summary>
		public VStory Load (string path)
		{
			if (!File.Exists (path)) {
				return null;
			}
			byte[] bytes;
			using (var fs = new FileStream (path, FileMode.Open)) {
				bytes = new byte[fs.Length];
				fs.Read (bytes, 0, (int)fs.Length);
			}

			return Load (bytes);
		}

		/// <summary>
		/// Builds XML from a story for Save. It needs a SetVersion call first, because it appends
		/// to this.Xml. Each call appends another game element. The story's resource dictionary is
		/// adopted by reference rather than copied.
		/// </summary>
		public bool Load (VStory story)
		{
			this.Resources = story.Resources;
			// `最初`に game の情報を作成する。
			var game = this.AppendChildElement (this.Xml, "game", null);
			this.AppendChildElement (game, "game_id", story.GameId.ToString());
			this.AppendChildElement (game, "app_name", story.AppName.ToString());
			this.AppendChildElement (game, "today_play_max", story.PlayMax.ToString());
			foreach (var viewName in story.ViewNames) {
				this.AppendChildElement (game, "view_name", viewName);
			}
			this.AppendChildElement (game, "textImage", story.TextImage);

			// Choice slots are named a to h, so at most eight choices per sheet are written and
			// the rest are dropped.
			var names = new string[]{ "a", "b", "c", "d", "e", "f", "g", "h" };

			var scenarios = this.AppendChildElement (game, "scenarios", null);
			foreach (var sheet in story.Sheets.Values) {
				var scenario = this.AppendChildElement (scenarios, "scenario", null);
				// `最初`に情報を入れる
				this.AppendChildElement (scenario, "scenario_no", sheet.No.ToString ());
				this.AppendChildElement (scenario, "next_no", sheet.NextNo.ToString ());
				// 選択肢があれば
				if (sheet.Selector != null) {
					this.AppendChildElement (scenario, "select_begin_id", sheet.Selector.BeginNo.ToString ());
					for (int i = 0; i < sheet.Selector.Choices.Count && i < names.Length; ++i) {
						var choice = sheet.Selector.Choices [i];
						var prefix = names [i];
						this.AppendChildElement (scenario, "select_" + prefix, choice.Text);
						this.AppendChildElement (scenario, "select_" + prefix + "_point", choice.Point.ToString ());
						this.AppendChildElement (scenario, "select_" + prefix + "_id", choice.NextTextNo.ToString ());
						this.AppendChildElement (scenario, "select_" + prefix + "_next_no", choice.NextSheetNo.ToString ());
					}
				}
				// 文章データを作成する
				var texts = this.AppendChildElement (scenario, "texts", null);
				foreach (var v in sheet.Texts.Values) {
					var text = this.AppendChildElement (texts, "text", null);
					// `最初`に情報を入れる
					this.AppendChildElement (text, "text_no", v.No.ToString ());
					this.AppendChildElement (text, "text_backImg", v.BackImg);
					this.AppendChildElement (text, "text_charImgL", v.CharImgLeft);
					this.AppendChildElement (text, "text_charImgR", v.CharImgRight);
					this.AppendChildElement (text, "text_accessory_1", v.AccessoryImg1);
					this.AppendChildElement (text, "text_accessory_2", v.AccessoryImg2);
					this.AppendChildElement (text, "text_voice", v.Voice);
					// Flags and options are written only when set; the reader treats a missing
					// element as false or None.
					if (v.IsEnd) {
						this.AppendChildElement (text, "text_end", "YES");
					}
					if (v.Mode != VStory.Text.ModeType.None) {
						this.AppendChildElement (text, "text_mode", v.ToModeString ());
					}
					if (v.Blind != VStory.Text.EffectType.None) {
						this.AppendChildElement (text, "text_blind", v.ToBlindString ());
					}
					if (v.IsDeviceVibrating) {
						this.AppendChildElement (text, "text_device_vive", "YES");
					}
					if (v.IsCharacterVibrating) {
						this.AppendChildElement (text, "text_char_vive", "YES");
					}
					if (v.IsTextVibrating) {
						this.AppendChildElement (text, "text_str_vive", "YES");
					}
					if (v.Scroll != VStory.Text.ScrollType.None) {
						this.AppendChildElement (text, "text_scroll", v.ToScrollString ());
					}
					if (v.IsFlash) {
						this.AppendChildElement (text, "text_flash", "YES");
					}
					if (v.FontSize != VStory.Text.Size.None) {
						this.AppendChildElement (text, "text_size", v.ToFontSizeString ());
					}
					// Every page is followed by [NEXT]; for example, ["A","B"] becomes
					// "A[NEXT]B[NEXT]". The loader's RemoveEmptyEntries discards the trailing
					// empty piece.
					this.AppendChildElement (text, "text_text", string.Join ("[NEXT]", v.Lines) + "[NEXT]");
				}
			}
			return (true);
		}

		/// <summary>
		/// A null value leaves an empty element rather than omitting it, so the reader gets ""
		/// instead of null for such fields.
		/// </summary>
		private XmlNode AppendChildElement (XmlNode parent, string name, string value)
		{
			var node = this.Xml.CreateElement (name);
			parent.AppendChild (node);
			if (value != null) {
				node.InnerText = value;
			}
			return (node);
		}

		/// <summary>
		/// Returns false and logs on any exception, closing the writer if it was opened.
		/// </summary>
		public bool Save (string path)
		{
			ByteWriter writer = null;
			try {
				string pathDir = Path.GetDirectoryName (path);
				if (!string.IsNullOrEmpty (pathDir)) {
					Directory.CreateDirectory (pathDir);
				}

				// FileMode.Create overwrites an existing file.
				writer = new ByteWriter (this.Charset, new BinaryWriter (File.Open (path, FileMode.Create)));
				writer.WriteByte (0x01);
				PackBinaryXml (writer);
				PackResources (writer);
				writer.Close ();
			} catch (Exception ex) {
				if (writer != null) {
					writer.Close ();
				}
				_Log.Error = "Save(): " + ex.Message + "\n" + ex.StackTrace;
				return(false);
			}
			return (true);
		}

		public void SaveXml (string path)
		{
			if (this.Xml == null) {
				return;
			}
			this.Xml.Save (path);
		}

		///---
		/// Load() 経由で呼ばれるメソッド
		///
		private XmlDocument RetrieveBinaryXml (ByteReader reader)
		{
			if (this.Xml == null) {
				// Load catches this and returns null.
				throw new Exception("Not SET Calbezo XML Version");
			}
			// The XML block is prefixed with its byte length, which is read big-endian.
			int length = reader.ReadInt ();
			byte[] bytes = reader.Read (length);
			this.Xml.LoadBinaryXml (this.Charset, bytes);
			return (this.Xml);
		}

		/// <summary>
		/// Returns false at the end of the data, which ends Load's loop. A truncated record throws
		/// instead and fails the whole load.
		/// </summary>
		private bool RetrieveResource (ByteReader reader)
		{
			if (reader.IsEnd ()) {
				return(false);
			}
			int length = reader.ReadInt ();
			byte[] bytes = reader.Read (10);
			byte[] data = reader.Read (length);
			var res = new VStory.Resource ();
			// Zero padding is trimmed from the 10-byte name field.
			res.Name = Charset.GetString (bytes).TrimEnd (new[]{ '\0' });
			res.Data = data;
			// For example, "bg01.png" gives "png"; a name without an extension gives "".
			res.Ext = Path.GetExtension (res.Name).TrimStart (new[]{ '.' });
			// On a duplicate name, the first record is kept.
			if (!this.Resources.ContainsKey (res.Name)) {
				this.Resources.Add (res.Name, res);
			}
			return(true);
		}

		/// <summary>
		/// Every scenario becomes a Sheet keyed by scenario_no. A duplicate scenario_no or text_no
		/// makes Dictionary.Add throw, which fails the whole Load.
		/// </summary>
		private VStory ToCalbezoData ()
		{
			VStory story = new VStory ();

			//------
			// リソース
			story.Resources = this.Resources;

			//------
			// ゲーム
			story.GameId = ParseInt (this.Xml, "/game/game_id");
			story.GameName = ParseString (this.Xml, "/game/game_name");
			story.AppName = ParseInt (this.Xml, "/game/app_name");
			story.PlayMax = ParseInt (this.Xml, "/game/today_play_max");
			story.ViewNames = ParseStrings (this.Xml, "/game/view_name");

			//------
			// シナリオ
			var scenarios = this.Xml.SelectNodes ("//scenario");
			foreach (XmlNode scenario in scenarios) {
				var sheet = new VStory.Sheet ();
				sheet.No = ParseInt (scenario, "scenario_no");
				sheet.NextNo = ParseInt (scenario, "next_no");
				var texts = scenario.SelectNodes ("texts/text");
				foreach (XmlNode text in texts) {
					var t = new VStory.Text ();
					t.No = ParseInt (text, "text_no");
					t.BackImg = ParseString (text, "text_backImg");
					t.CharImgLeft = ParseString (text, "text_charImgL");
					t.CharImgRight = ParseString (text, "text_charImgR");
					t.AccessoryImg1 = ParseString (text, "text_accessory_1");
					t.AccessoryImg2 = ParseString (text, "text_accessory_2");
					t.Voice = ParseString (text, "text_voice");
					var str = ParseString (text, "text_text") ?? string.Empty;
					// Raw newlines in the XML text are discarded, so page breaks come only from
					// [NEXT] and line breaks only from placeholders the player expands.
					str = str.Replace ("\n", string.Empty);
					// For example, "Hi[NEXT]Bye[NEXT]" gives ["Hi","Bye"]; a missing element gives
					// an empty array.
					t.Lines = str.Split (new[] { "[NEXT]" }, StringSplitOptions.RemoveEmptyEntries);
					// The flags need exactly "YES" (case-sensitive), whereas ParseBlind,
					// ParseScroll and ParseFontSize upper-case their input.
					t.IsEnd = "YES" == ParseString (text, "text_end");
					t.ParseMode (ParseString (text, "text_mode"));
					t.ParseBlind (ParseString (text, "text_blind"));
					t.IsDeviceVibrating = "YES" == ParseString (text, "text_device_vive");
					t.IsCharacterVibrating = "YES" == ParseString (text, "text_char_vive");
					t.IsTextVibrating = "YES" == ParseString (text, "text_str_vive");
					t.ParseScroll (ParseString (text, "text_scroll"));
					t.IsFlash = "YES" == ParseString (text, "text_flash");
					t.ParseFontSize (ParseString (text, "text_size"));
					sheet.Texts.Add (t.No, t);
				}
				var choices = new[]{ "a", "b", "c", "d", "e", "f", "g", "h" };
				var selector = new VStory.Selector ();
				// Slots are read in order a to h and empty slots are skipped, so indexes close up.
				// If only a and c exist, c becomes choice index 1.
				foreach (var s in choices) {
					var choice = new VStory.Choice ();
					choice.NextTextNo = ParseInt (scenario, "select_" + s + "_id");
					if (choice.NextTextNo == 0) {	// これが無ければ選択肢は表示もしない
						continue;
					}
					choice.NextSheetNo = ParseInt (scenario, "select_" + s + "_next_no");
					if (choice.NextSheetNo == 0) {
						// The fallback means SwitchChoice always sees a positive sheet number
						// unless NextNo is itself 0.
						choice.NextSheetNo = sheet.NextNo;
					}
					choice.Text = ParseString (scenario, "select_" + s);
					choice.Point = ParseInt (scenario, "select_" + s + "_point");
					selector.Choices.Add (choice);
				}
				selector.BeginNo = ParseInt (scenario, "select_begin_id");
				// The selector is attached only when at least one choice survived; BeginNo alone
				// is discarded.
				if (selector.Choices.Count > 0) {
					sheet.Selector = selector;
				}
				story.Sheets.Add (sheet.No, sheet);
			}
			return (story);
		}

		///---
		/// ToCalbezoData() で使うメソッド
		///
		private int ParseInt (XmlNode node, string xpath)
		{
			try {
				var nodes = node.SelectNodes (xpath);
				if (nodes.Count == 0) {
					return(0);
				}
				return (int.Parse (nodes [0].InnerText));
			} catch {
				return(0);
			}
		}

		/// <summary>
		/// Returns null when there is no match or the query fails; an empty element yields "".
		/// </summary>
		private string ParseString (XmlNode node, string xpath)
		{
			try {
				var nodes = node.SelectNodes (xpath);
				if (nodes.Count == 0) {
					return(null);
				}
				return (nodes [0].InnerText);
			} catch {
				return(null);
			}
		}

		/// <summary>
		/// Collects every match in document order. On failure it returns whatever was gathered
		/// before the error.
		/// </summary>
		private List<string> ParseStrings (XmlNode node, string xpath)
		{
			var list = new List<string> ();
			try {
				var nodes = node.SelectNodes (xpath);
				foreach (XmlNode n in nodes) {
					list.Add (n.InnerText);
				}
			} catch {
				return(list);
			}
			return (list);
		}

		///------
		/// Save() で使うメソッド
		///
		private bool PackBinaryXml (ByteWriter writer)
		{
			if (this.Xml == null) {
				return(false);
			}
			var dst = this.Xml.WriteBinaryXml (this.Charset);
			var bin = dst.ToArray ();
			writer.WriteInt (bin.Length);
			writer.WriteBytes (bin);
			return (true);
		}

		private bool PackResources (ByteWriter writer)
		{
			// Each record mirrors RetrieveResource. Names over 10 bytes are cut, so they do not
			// round-trip unchanged.
			foreach (var res in Resources.Values) {
				writer.WriteInt (res.Data.Length);
				writer.WriteString (res.Name, 10);
				writer.WriteBytes (res.Data);
			}
			return(true);
		}
	}
}
