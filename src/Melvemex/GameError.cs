/*
 * Error catalog in which a lazily built singleton holds one Item per known code, with Japanese,
 * English and system text. Get hands out copies, so callers can attach one-shot retry and finish
 * handlers without touching the shared entries. SafeConvert rewrites text so that it contains no
 * spaces, '=', ',', ';' or newlines.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Melvemex {
public class GameError {
	public const int UNKNOWN = 4000;
	public const int USER_PLAY_CHECK = 4001;
	public const int DOWNLOAD_STORY = 4002;
	public const int CONFIG_CLEAR = 4003;
	public const int CAN_NOT_WRITE = 4004;
	public const int NEXT_SCENARIO = 4100;

	private static GameError _Instance;

	private List<Item> _Errors = new List<Item> ();

	/// <summary>
	/// Code stays -1 only in the empty Item that Get returns for an unknown code.
	/// </summary>
	public class Item {
		public int Code = -1;
		public string ForJapanese;
		public string ForEnglish;
		public string ForSystem;
		public object Argument;

		public Item () {
		}
		public Item (int code, string forJapanese, string forEnglish, string forSystem) {
			Code = code;
			ForJapanese = forJapanese;
			ForEnglish = forEnglish;
			ForSystem = forSystem;
		}
		/// <summary>
		/// Uses the same text for the Japanese, English and system fields.
		/// </summary>
		public Item (int code, string forUserAndSystem) :
			this (code, forUserAndSystem, forUserAndSystem, forUserAndSystem) {
		}

		public event RetryHandler OnRetry;
		public event FinishHandler OnFinish;
		public Item Clone () {
			return (Item)MemberwiseClone ();
		}
		public bool IsEnableFinish () {
			return OnFinish != null;
		}
		public bool IsEnableRetry () {
			return OnRetry != null;
		}
		/// <summary>
		/// The handler is cleared after the call, so each fires at most once per Item copy.
		/// </summary>
		public void InvokeRetry () {
			if (OnRetry != null) {
				OnRetry (this);
			}
			OnRetry = null;	//dipose
		}
		public void InvokeFinish () {
			if (OnFinish != null) {
				OnFinish (this);
			}
			OnFinish = null;	//dipose
		}
	}	//end Item

	public delegate void ReceiveErrorHandler (object sender, Item error);
	public delegate void RetryHandler (Item error);
	public delegate void FinishHandler (Item error);

	private GameError () {
		_Errors.Add (new Item (UNKNOWN, "Unknown error"));
		_Errors.Add (new Item (USER_PLAY_CHECK, "通信エラーです。再度接続します。", "Failed to read data. Trying to reconnect.", "CanNotCheckUserPlay"));
		_Errors.Add (new Item (DOWNLOAD_STORY, "通信エラーです。再度接続します。", "Failed to read data. Trying to reconnect.", "CanNotDownloadStory"));
		_Errors.Add (new Item (CONFIG_CLEAR, "タイトルへ戻ります", "Return to the main menu.", "InvalidConfig"));
		_Errors.Add (new Item (CAN_NOT_WRITE, "端末の空き容量が足りません。不要なデータを削除し、端末の空き領域を増やしてください。", "There isn’t enough free space on your device. Please delete unnecessary data.", "NotEnoughStorage"));
		_Errors.Add (new Item (NEXT_SCENARIO, "取得できないシナリオです", "This story is not currently available.", "InvalidScenario"));
	}

	/// <summary>
	/// Builds the catalog on the first call. An unknown code returns a new empty Item with Code -1,
	/// not the UNKNOWN entry.
	/// </summary>
	public static Item Get (int code) {
		if (_Instance == null) {
			_Instance = new GameError();
		}
		foreach (var i in _Instance._Errors) {
			if (i.Code == code) {
				return i.Clone();
			}
		}
		return new Item();	//empty
	}

	/// <summary>
	/// Order matters: spaces are removed first, then '=' becomes ':' and each ',', ';' or newline
	/// becomes '&amp;'; e.g. "a = b, c" becomes "a=b,c", then "a:b,c", then "a:b&amp;c".
	/// </summary>
	public static string SafeConvert (string str) {
		var reg1 = new Regex ("[ ]+");
		var reg2 = new Regex ("[=]");
		var reg3 = new Regex ("[,;\n]");
		str = reg1.Replace (str, string.Empty);
		str = reg2.Replace (str, ":");
		str = reg3.Replace (str, "&");
		return str;
	}

}	//end GameError
}
