/*
 * Steps through a loaded VStory one band at a time. Once a ready GameConfig and a story are both
 * present, SelectSheet enters a sheet at text 1. Next advances by text number or hands over to the
 * sheet's selector, and SwitchChoice jumps to the chosen text. An end text moves on to the sheet's
 * NextNo, until a sheet number that does not exist finishes playback. Texts that were left are
 * collected into History. LoadConfig must come before LoadStory, which reads the config without a
 * null check.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Melvemex;


namespace Calbezo4a
{
	public class VStoryPlayer
	{
		// ステータスが増えたら間違えないように修正すること
		public enum PlayerStatus
		{
			None,		// 再生対象のデータをロードしてない
			Loaded,		// 再生対象のデータをロードした状態（未再生）
			Playing,	// 再生中
			Finished,	// 正常終了した
			Error,		// エラーで終了した
		}

		public PlayerStatus Status { get; private set; }

		private GameConfig _Config;
		private VStory _Story;
		/// <summary>
		/// Current sheet; TearDown does not clear it.
		/// </summary>
		private VStory.Sheet _Sheet;
		/// <summary>
		/// Texts already left through Next; the current text is added only by the History getter.
		/// </summary>
		private List<string> _History = new List<string> ();

		private Melvemex.Log _Log = Melvemex.Log.Singleton ();

		public VStoryPlayer ()
		{
			this.Status = PlayerStatus.None;
			this.Choiced = new Dictionary<string, object> ();
		}

		public bool IsPlaying ()
		{
			// Loaded counts as playing, so callers can treat a story that is ready but not yet
			// started as active.
			return (this.Status == PlayerStatus.Loaded || this.Status == PlayerStatus.Playing);
		}

		public bool IsFullScreenMode ()
		{
			var text = this.CurrentBand as VStory.Text;
			if (text == null) {
				return(false);
			}
			return (text.Mode == VStory.Text.ModeType.FullScreen);
		}

		public VStory.IBand CurrentBand { get; private set; }

		/// <summary>
		/// Returns a copy, with the current text appended as if it had already been read.
		/// </summary>
		public List<string> History {
			get {
				var list = new List<string> (_History);
				var text = this.CurrentBand as VStory.Text;
				if (text != null) {
					list.Add(string.Join("\n", this.RemoveNewLineEntries(text.Lines)));
				}
				return(list);
			}
		}

		/// <summary>
		/// Keyed by sheet number as a string, holding a 1-based index string; picking index 0 on
		/// sheet 3 stores "3" → "1".
		/// </summary>
		public Dictionary<string, object> Choiced { get; private set; }

		public int SheetNo { get; private set; }

		/// <summary>
		/// While a selector is shown, the result is its BeginNo, the number of the text that
		/// preceded it.
		/// </summary>
		public int TextNo
		{
			get
			{
				if (this.CurrentBand == null){
					return(0);
				}
				if (this.CurrentBand is VStory.Text){
					return((this.CurrentBand as VStory.Text).No);
				} else	if (this.CurrentBand is VStory.Selector){
					return((this.CurrentBand as VStory.Selector).BeginNo);
				}
				return(0);
			}
		}

		public void LoadConfig (GameConfig config)
		{
			this._Config = config;
			if (this._Config.IsReady && this._Story != null) {
				this.Status = PlayerStatus.Loaded;
			}

			this._Log.Info = this._Config.ToString ();
		}

		/// <summary>
		/// Status stays unchanged when the config is not ready.
		/// </summary>
		public void LoadStory (VStory story)
		{
			this._Story = story;

			// 選択肢のクリアも忘れないように
			this.Choiced.Clear ();
			// 履歴のクリアも忘れないように
			this._History.Clear ();

			if (this._Config.IsReady && this._Story != null) {
				this.Status = PlayerStatus.Loaded;
			}
		}
	
	
		//------
		// 再生開始
		//
		public bool SelectSheet (int no)
		{
			if (_Story == null) {
				return(false);
			}
			try {
				if (!this._Story.Sheets.ContainsKey (no)) {
					this.TearDown (PlayerStatus.Finished);
					return(true);
				}
				this._Sheet = this._Story.Sheets [no];
				this.SheetNo = no;

				// The story's own Text and Choice objects are rewritten, so the substitution
				// persists in the VStory after this sheet is left.
				foreach (var text in this._Sheet.Texts.Values) {
					for (int i = 0; i < text.Lines.Length; ++i) {
						text.Lines [i] = this.ReplaceViewNames (text.Lines [i]);
					}
				}
				if (this._Sheet.Selector != null) {
					foreach (var choice in this._Sheet.Selector.Choices) {
						choice.Text = this.ReplaceViewNames (choice.Text);
					}
				}

				this.CurrentBand = this._Sheet.Texts [1];
				this.Status = PlayerStatus.Playing;
				return(true);

			} catch (Exception e) {
				_Log.Info = "SelectScenario(): err=" + e.Message;
				this.TearDown (PlayerStatus.Error);
				return(false);
			}
		}

		//------
		// LoadStory() で読み込まれた文字列内に置換子があれば、ここで置換される
		//
		private string ReplaceViewNames (string input)
		{
			var builder = new StringBuilder (input);
			builder.Replace ("[31]", "\n");
			for (var i = 0; i < this._Story.ViewNames.Count; ++i) {
				builder.Replace ("[" + i + "]", _Story.ViewNames [i] + "\n");
			}
			builder.Replace ("[USER_FIRST_NAME]", this._Config.UserFirstName);
			builder.Replace ("[USER_LAST_NAME]", this._Config.UserLastName);
			return (builder.ToString ());
		}

		/// <summary>
		/// Dropping the story makes SelectSheet return false until LoadStory is called again;
		/// history and Choiced are kept.
		/// </summary>
		private void TearDown (PlayerStatus s)
		{
			this._Log.Info = "TearDown(): status=" + s.ToString ();
			this.SheetNo = 0;
			this.CurrentBand = null;
			this.Status = s;

			this._Story = null;
		}

		public void TearDownByFinish ()
		{
			this.TearDown (PlayerStatus.Finished);
		}

		public void TearDownByForce ()
		{
			this.TearDown (PlayerStatus.None);
		}

		/// <summary>
		/// Only the first pick per sheet is recorded. An index out of range or a missing target
		/// text throws here, since this method has no catch.
		/// </summary>
		public bool SwitchChoice (int index)
		{
			if (this._Sheet.Selector == null) {
				return(false);
			}
			var id = SheetNo.ToString ();
			if (!this.Choiced.ContainsKey (id)) {
				this.Choiced.Add (id, (index + 1).ToString ());
			}

			var choice = this._Sheet.Selector.Choices [index];
			this.CurrentBand = this._Sheet.Texts [choice.NextTextNo];
			if (choice.NextSheetNo > 0) {
				// Overwrites NextNo on the story's sheet, so the chosen route remains in the
				// VStory for later visits.
				this._Sheet.NextNo = choice.NextSheetNo;
			}
			this._Log.Info = "SwitchChoice(): " + SheetNo + "=" + index;
			return(true);
		}

		/// <summary>
		/// When the current band is a selector or null, it is returned unchanged, and SwitchChoice
		/// must be called to move on.
		/// </summary>
		public VStory.IBand Next ()
		{
			try {
				if (this.CurrentBand is VStory.Text) { // TextからTextの隣に移動
					var t = this.CurrentBand as VStory.Text;
					// 会話の履歴を記録
					var strs = this.RemoveNewLineEntries(t.Lines);
					if(strs.Length > 0){
						this._History.Add(string.Join("\n", strs));
					}
					if (t.IsEnd) {	// [最後の台詞]
						// This may finish playback, in which case CurrentBand comes back null.
						SelectSheet (this._Sheet.NextNo);
						return (this.CurrentBand);
					}

					int textNo = t.No;
					// 現在の台詞が、選択肢が始まる直前ならば、
					if (this._Sheet.Selector != null && this._Sheet.Selector.BeginNo == textNo) {
						this.CurrentBand = this._Sheet.Selector;
					} else {	// [次の台詞]
						// A missing textNo + 1 throws, tearing the player down to Error with a
						// null band.
						this.CurrentBand = this._Sheet.Texts [textNo + 1];
					}

				}
			} catch (Exception e) {
				this._Log.Info = "Next(): " + e.Message;
				this.TearDown (PlayerStatus.Error);
			}
			return (this.CurrentBand);
		}

		/// <summary>
		/// Joins the pages and splits on CR and LF, dropping empty pieces; ["Aki\nHi",""] becomes
		/// ["Aki","Hi"].
		/// </summary>
		private string[] RemoveNewLineEntries(string[] lines)
		{
			var str = string.Join("\n", lines);
			var list = str.Split(new char[]{ '\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
			return(list);
		}

	}
}
