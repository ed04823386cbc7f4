/*
 * The in-memory story model that VStoryLoader fills from and writes back to the packed file, and
 * that VStoryPlayer walks. A story owns resources keyed by name and sheets keyed by number. Each
 * sheet owns texts keyed by number and an optional selector of choices. Text and Selector share
 * the empty IBand base, so the player can hold either as its current step. Text stores its display
 * options as enums, each with a Parse/To*String pair that converts to and from the tokens used in
 * the XML.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Melvemex;

namespace Calbezo4a
{
	//---------------------------------------------------------------------------
	// 各データ構造
	//---------------------------------------------------------------------------
	public class VStory
	{
		//---
		// リソースデータ
		public class Resource
		{
			public string Name;
			public string Ext;
			/// <summary>
			/// Raw file bytes exactly as read from or written to the packed story file.
			/// </summary>
			public byte[] Data;
		}

		//---
		// ストーリーデータ
		//    > シート
		//        > 選択肢
		//
		public class Sheet
		{
			public int No{ get; set;}
			public int NextNo { get; set; }
			public Selector Selector;
			/// <summary>
			/// Keyed by Text.No. The player enters a sheet at key 1 and steps to No + 1, so text
			/// numbers are expected to run consecutively from 1.
			/// </summary>
			public Dictionary<int, Text> Texts = new Dictionary<int, Text>();
		}
		/// <summary>
		/// Empty marker base, so the player's current step can be either a Text or a Selector.
		/// </summary>
		public class IBand{}

		public class Text : IBand
		{
			public int No{ get; set;}

			public bool IsEnd{ get; set;}
			public bool IsDeviceVibrating{ get; set;}
			public bool IsCharacterVibrating{ get; set;}
			public bool IsTextVibrating{ get; set;}
			public bool IsFlash{ get; set;}

			public string BackImg { get; set; }
			public string CharImgLeft { get; set; }
			public string CharImgRight { get; set; }

			/// <summary>
			/// Pages of one text, split on [NEXT] when loaded; the player rewrites these entries in
			/// place when it substitutes placeholders.
			/// </summary>
			public string[] Lines { get; set; }

			public enum EffectType { In, Out, None };
			public EffectType Blind = EffectType.None;
			/// <summary>
			/// Returns the enum name ("None" or "FullScreen"), unlike ToModeString, which returns
			/// the file token and is empty for None.
			/// </summary>
			public string ModeString { get { return (this.Mode.ToString ()); } }
			public string BlindString { get { return (this.Blind.ToString ()); } }

			public enum ModeType { None, FullScreen };
			public ModeType Mode;

			/// <summary>
			/// Any non-empty value selects FullScreen; for example, "NO" also gives FullScreen.
			/// </summary>
			public void ParseMode (string str)
			{
				if (string.IsNullOrEmpty (str)) {
					this.Mode = ModeType.None;
				} else {
					this.Mode = ModeType.FullScreen;
				}
			}

			public string ToModeString ()
			{
				switch (this.Mode) {
				case ModeType.FullScreen:
					return ("FullScreen");
				}
				return (string.Empty);
			}

			/// <summary>
			/// Matching is case-insensitive through ToUpper; null or any unknown value gives None.
			/// </summary>
			public void ParseBlind (string str)
			{
				if (str == null) {
					str = string.Empty;
				}
				str = str.ToUpper ();
				if (str == "IN") {
					this.Blind = EffectType.In;
				} else if (str == "OUT") {
					this.Blind = EffectType.Out;
				} else {
					this.Blind = EffectType.None;
				}
			}

			public string ToBlindString ()
			{
				switch (this.Blind) {
				case EffectType.In:
					return ("IN");
				case EffectType.Out:
					return ("OUT");
				default:
					return (string.Empty);
				}
			}

			public enum ScrollType { None, B2T, T2B, L2R, R2L };
			public ScrollType Scroll;
			public string ScrollString { get { return (this.Scroll.ToString ()); } }

			/// <summary>
			/// "YES" is accepted as L-R, but ToScrollString writes "L-R", so a loaded "YES" is
			/// saved back as "L-R".
			/// </summary>
			public void ParseScroll (string str)
			{
				if (str == null) {
					str = string.Empty;
				}
				str = str.ToUpper ();
				if (str == "B-T") {
					this.Scroll = ScrollType.B2T;
				} else if (str == "T-B") {
					this.Scroll = ScrollType.T2B;
				} else if (str == "L-R") {
					this.Scroll = ScrollType.L2R;
				} else if (str == "R-L") {
					this.Scroll = ScrollType.R2L;
				} else if (str == "YES") {
					this.Scroll = ScrollType.L2R;
				} else {
					this.Scroll = ScrollType.None;
				}
			}

			public string ToScrollString ()
			{
				switch (this.Scroll) {
				case ScrollType.B2T:
					return ("B-T");
				case ScrollType.T2B:
					return ("T-B");
				case ScrollType.L2R:
					return ("L-R");
				case ScrollType.R2L:
					return ("R-L");
				default:
					return (string.Empty);
				}
			}

			public enum Size { None, Big };
			public Size FontSize;
			public string FontSizeString { get { return (this.FontSize.ToString ()); } }

			public void ParseFontSize (string str)
			{
				if (str == null) {
					str = string.Empty;
				}
				str = str.ToUpper ();
				if (str == "BIG") {
					this.FontSize = Size.Big;
				} else {
					this.FontSize = Size.None;
				}
			}

			public string ToFontSizeString ()
			{
				switch (this.FontSize) {
				case Size.Big:
					return ("BIG");
				}
				return (string.Empty);
			}

			public string AccessoryImg1;
			public string AccessoryImg2;

			public string Voice;
		}

		public class Selector : IBand
		{
			/// <summary>
			/// Text number after which the selector is shown in place of the next text.
			/// </summary>
			public int BeginNo;
			public List<Choice> Choices = new List<Choice> ();
		}

		public class Choice
		{
			public string Text;
			/// <summary>
			/// A value of 0 makes the loader skip this choice entirely.
			/// </summary>
			public int NextTextNo;
			/// <summary>
			/// When the file gives 0, the loader falls back to the sheet's NextNo.
			/// </summary>
			public int NextSheetNo;
			public int Point;
		}

		//---
		// 全体管理データ
		//
		public List<string> ViewNames = new List<string> ();
		/// <summary>
		/// Keyed by resource name; names are stored in a 10-byte field when saved, so longer names
		/// are cut.
		/// </summary>
		public Dictionary<string, Resource> Resources = new Dictionary<string, Resource> (); 
		public Dictionary<int, Sheet> Sheets = new Dictionary<int, Sheet>();

		public string GameName { get; set; }
		public int GameId { get; set; }
		public int AppName { get; set; }
		public int PlayMax { get; set; }
		public string TextImage { get; set; }
	}
}
