/*
 * Holds the launch and hand-off parameters for one scenario play as a value type. Parse fills it
 * from a JSON string or a dictionary keyed by the constant strings below, Merge overlays a later
 * config onto an earlier one field by field, and ToJson writes a subset back out under the same
 * keys. Strings, Tribool flags and ints each have an unset value (null or empty, NONE, a default),
 * so absent keys neither overwrite fields on parse nor get emitted on serialize. ClearScenario
 * resets the per-scenario fields between plays, and the validity checks decide whether enough is
 * known to start or move on. Two static report flags and a cached package name are shared by every
 * instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using Util;

namespace Melvemex {
public struct GameConfig {
	/// <summary>
	/// Parse and ToJson look fields up by these key strings, so changing one changes the names
	/// exchanged with the server.
	/// </summary>
	public const string PLAY_CHECK_CGI = "cgi-bin/appli/appli_user_play_check.cgi";
	public const string FOLLOW_SCENARIO_CGI = "cgi-bin/appli/appli_get_follow_scenario.cgi";
	public const string REPORT_ERROR_CGI = "cgi-bin/appli/appli_errorreport_handler.cgi";
	/// <summary>
	/// Format string with two placeholders that the caller fills in.
	/// </summary>
	public const string STORY_CGI = "dl/gstory/{0}/script/{1}.bytes";
	public const string TEMP_DIR = "temp_dir";
	public const string DOMAIN_PARAM = "domain";
	public const string DLAP_UID_PARAM = "dlap_uid";
	public const string DISPLAY_FIT_PARAM = "display_fit";
	public const string GSTORY_TYPE_PARAM = "gstory_type_id";
	public const string SCENARIO_PARAM = "scenario_id";
	public const string CHOICE_PARAM = "choice_answer";
	public const string NEXT_SCENARIO_PARAM = "next_scenario_id";
	public const string FOLLOWING_NEXT_SCENARIO_PARAM = "following_next_scenario_id";
	public const string NEXT_SEASON_PARAM = "next_season_id";
	public const string NEXT_GENRE_PARAM = "next_genre_id";
	public const string NEXT_GSTORY_TYPE_PARAM = "next_gstory_type_id";
	public const string NEXT_FREE_PLAY_PARAM = "next_free_play_flag";
	public const string CLEAR_PARAM = "clear_flag";
	public const string FREE_PLAY_END_PARAM = "free_play_end_flag";
	public const string SCENARIO_PLAY_END_PARAM = "scenario_play_end_flag";

	public const string POPUP_DIALOG_PARAM = "popup_dialog_type";

	public const string RETURN_VIEW_PARAM = "return_view_name";
	public const string ONE_END_CLEAR_PARAM = "one_end_clear_flag";
	public const string BANNER_RELEASE_PARAM = "banner_release_flag";
	public const string MOVIE_FILE_PARAM = "movie_file_name";
	public const string SECRET_ALERT_PARAM = "secret_alert_flag";
	public const string SECRET_ALERT_GSTORY_TYPE_ID = "secret_alert_gstory_type_id";
	public const string END_TIPS_DISPLAY_PARAM = "end_tips_display_flag";
	public const string CLEAR_DIALOG_PARAM = "clear_dialog_type";
	public const string SECRET_DIALOG_PARAM = "secret_dialog_type";
	public const string FIRST_NAME_PARAM = "first_name";
	public const string LAST_NAME_PARAM = "last_name";
	public const string ENABLE_BGM_PARAM = "bgm_flag";
	public const string SCORE_PARAM = "score";
	public const string BRANCH_PARAM = "branch_score";
	public const string ERROR_PARAM = "error_code";
	public const string ERROR_REPORT_PARAM = "stack_traces";
	public const string QUALITY_REVIEW_CHECK_PARAM = "quality_review_check_flag";
	public const string ITEM_PARAM = "item_id";

	/// <summary>
	/// Set only by the constructor that takes isReady; a config built with new GameConfig() leaves
	/// it null, which string concatenation in ToString and string.Join in GetAudioFiles treat as
	/// empty.
	/// </summary>
	public readonly string LINE_BREAK;

	/// <summary>
	/// True once Parse has run or Merge has accepted a ready config; Merge ignores any incoming
	/// config where it is still false.
	/// </summary>
	public bool IsReady;
	public int Width, Height;	//表示幅・高さ（ pixel ）
	public string TempDir;	//一時ディレクトリ
	public string BaseUrl, SrcBaseUrl;	//ドメイン
	public string DlapUid;
	public DisplayFitCode DisplayFit;	//画面の固定方向
	public string GstoryTypeId, ScenarioId;	//再生するシナリオ
	public string NextScenarioId, NextSeasonId, NextGenreId, NextGstoryTypeId;	//次のシナリオ
	/// <summary>
	/// For every Tribool field NONE means no value was received, and Parse, Merge and ToJson all
	/// treat it as leave alone or omit.
	/// </summary>
	public Tribool IsNextFreePlay;	//次のシナリオは自由再生フラグ
	public Tribool IsClear;	//シナリオクリア時
	public Tribool IsFreePlayEnd;	//自由再生終了
	public Tribool IsPlayEnd;	//プロローグ終了
	public string IsPopupDialogType;	// ポップアップ種類　
	public string ReturnViewId;	// 遷移先view名( CALBEZOKitケースで使用する )
	public Tribool IsOneEndClear;
	public Tribool IsBannerRelease;
	public string MovieFile;
	public Tribool IsSecretRelease;
	public Tribool IsSecretAlert;
	public string SecretAlertGstoryTypeId;
	public Tribool IsEndTipsDisplay;
	public int ClearDialogNumber;
	public int SecretDialogNumber;
	public string Error;
	public string VersionInfo;
	public string UserFirstName;
	public string UserLastName;
	public Tribool EnableBgm;
	public int Score;
	public int BranchScore;
	public Tribool IsQualityCheckFrag;	//品質レビュー　テスト　確認ポップ
	public string ItemId; //アイテムid

	// ######## 雑記
	// プロローグの自由再生遷移時は、
	// gstory_type_id       には遷移前のものを
	// next_gstory_type_id  には遷移後のものを
	// next_free_play_flag  には true を
	// それぞれ入れてくる。
	// よって、遷移前処理時に以下判定可能
	// gstory_type_id != next_gstory_type_id && next_free_play_flag == true
	//
	// クリアフラグ処理
	// clear_flag == true で以下判定を行う
	// next_gstory_type_id != next_free_play_flag --> プロローグからの遷移
	// next_gstory_type_id == next_free_play_flag --> 普通のクリア

	// 再マーケ フラグ
	public static bool IsReportFreePlayEnd { get; set; }
	public static bool IsReportPrologueEnd { get; set; }

	/// <summary>
	/// Gives each field its unset value; DisplayFit starts at WIDTH and Score at int.MinValue here,
	/// whereas the zeroed default struct used by Factory starts them at NONE and 0.
	/// </summary>
	public GameConfig (bool isReady) {
		LINE_BREAK = Environment.NewLine;
		IsReady = isReady;
		Width = 0;
		Height = 0;
		TempDir = null;
		BaseUrl = null;
		DlapUid = null;
		DisplayFit = DisplayFitCode.WIDTH;
		GstoryTypeId = null;
		ScenarioId = null;
		NextScenarioId = null;
		NextSeasonId = null;
		NextGenreId = null;
		NextGstoryTypeId = null;
		ReturnViewId = null;
		EnableBgm = Tribool.NONE;
		IsNextFreePlay = Tribool.NONE;
		IsClear = Tribool.NONE;
		IsFreePlayEnd = Tribool.NONE;
		IsPlayEnd = Tribool.NONE;
		IsPopupDialogType = null;
		IsOneEndClear = Tribool.NONE;
		IsBannerRelease = Tribool.NONE;
		MovieFile = null;
		IsSecretRelease = Tribool.NONE;
		IsSecretAlert = Tribool.NONE;
		SecretAlertGstoryTypeId = null;
		IsEndTipsDisplay = Tribool.NONE;
		ClearDialogNumber = 0;
		SecretDialogNumber = 0;
		Error = null;
		VersionInfo = null;
		UserFirstName = null;
		UserLastName = null;
		SrcBaseUrl = null;
		Score = int.MinValue;
		BranchScore = 0;
		IsQualityCheckFrag = Tribool.NONE;
		ItemId = null;
	}

	/// <summary>
	/// Returns a field-by-field copy; reference fields such as strings point to the same objects as
	/// in the source.
	/// </summary>
	public GameConfig Clone () {
		return (GameConfig)MemberwiseClone();
	}

	/// <summary>
	/// Multi-line debug dump; package shows whatever IsDebugPackageName has cached so far, which is
	/// null before its first call.
	/// </summary>
	public override string ToString () {
		return "base_url=" + BaseUrl + ", src_url=" + SrcBaseUrl + ", width=" + Width + ", height=" + Height + ", fit=" + DisplayFit + LINE_BREAK +
			"\tdlap=" + DlapUid + ", type=" + GstoryTypeId + ", scenario=" + ScenarioId + ", next_type=" + NextGstoryTypeId + ", next_scenario=" + NextScenarioId + LINE_BREAK +
			"\tclear=" + IsClear + ", free_play_end=" + IsFreePlayEnd + ", play_end=" + IsPlayEnd + ",popup_dialog_type=" + IsPopupDialogType + ", bgm=" + EnableBgm + ", score=" + Score + "/" + BranchScore + LINE_BREAK +
			"\ttemp_dir=" + TempDir + ", return_view=" + ReturnViewId + ", package=" + _PackageName;
    }

	/** 音声を返す */
    public string GetAudioFiles () {
        // Lists only .mp3 files directly inside TempDir; Directory.GetFiles throws if TempDir is
        // null or the directory does not exist.
        var file = Directory.GetFiles(TempDir, "*.mp3");
        return "audio_files=" + string.Join (LINE_BREAK, file);
    }

	// CGIからの自由再生遷移後対策
	// CGIからパラメータのクリアが入らないので、無効にするために初期化。新旧の混同対策。
	public void ClearScenario () {
		// Flags are set to FALSE rather than NONE, so a later ToJson emits them as "0", and Error
		// as "0", instead of omitting them. User names, BGM, score, URLs, IsSecretAlert, the
		// quality flag and the item id are kept.
		GstoryTypeId = null;
		ScenarioId = null;
		ReturnViewId = null;
		Error = "0";
		NextGstoryTypeId = null;
		NextScenarioId = null;
		NextSeasonId = null;
		NextGenreId = null;
		IsNextFreePlay = Tribool.FALSE;
		IsClear = Tribool.FALSE;
		IsFreePlayEnd = Tribool.FALSE;
		IsPlayEnd = Tribool.FALSE;
		IsPopupDialogType = null;
		IsOneEndClear = Tribool.FALSE;
		IsBannerRelease = Tribool.FALSE;
		MovieFile = null;
		IsSecretRelease = Tribool.FALSE;
		SecretAlertGstoryTypeId = null;
		IsEndTipsDisplay = Tribool.FALSE;
		ClearDialogNumber = 0;
		SecretDialogNumber = 0;
	}

	/// <summary>
	/// NONE is 0, the default value of the type, so every flag in a zeroed struct starts as not
	/// received.
	/// </summary>
	public enum Tribool : int {
		NONE = 0,
		TRUE = 1,
		FALSE = -1
	}

	/// <summary>
	/// Parse selects a member by its lower-cased name, e.g. "width_height" selects WIDTH_HEIGHT.
	/// </summary>
	public enum DisplayFitCode {
		NONE,
		WIDTH,
		HEIGHT,
		WIDTH_HEIGHT,
		DEFAULT
	}

	// Json String Factories
	public string ToJson () {
		// Only non-empty strings and non-NONE flags are added, so the JSON carries just what is
		// known; each key appears once, because Dictionary.Add throws on a duplicate key.
		var dic = new Dictionary<string, object> ();

		AssignToDictionary (dic, DLAP_UID_PARAM, DlapUid);
		AssignToDictionary (dic, GSTORY_TYPE_PARAM, GstoryTypeId);
		AssignToDictionary (dic, SCENARIO_PARAM, ScenarioId);
		AssignToDictionary (dic, NEXT_SCENARIO_PARAM, NextScenarioId);
		AssignToDictionary (dic, NEXT_SEASON_PARAM, NextSeasonId);
		AssignToDictionary (dic, NEXT_GENRE_PARAM, NextGenreId);
		AssignToDictionary (dic, NEXT_GSTORY_TYPE_PARAM, NextGstoryTypeId);
		AssignToDictionary (dic, NEXT_FREE_PLAY_PARAM, IsNextFreePlay);
		AssignToDictionary (dic, CLEAR_PARAM, IsClear);
		AssignToDictionary (dic, FREE_PLAY_END_PARAM, IsFreePlayEnd);
		AssignToDictionary (dic, SCENARIO_PLAY_END_PARAM, IsPlayEnd);

		AssignToDictionary (dic, POPUP_DIALOG_PARAM, IsPopupDialogType);

		AssignToDictionary (dic, RETURN_VIEW_PARAM, ReturnViewId);
		AssignToDictionary (dic, ONE_END_CLEAR_PARAM, IsOneEndClear);
		AssignToDictionary (dic, BANNER_RELEASE_PARAM, IsBannerRelease);
		AssignToDictionary (dic, MOVIE_FILE_PARAM, MovieFile);
		AssignToDictionary (dic, QUALITY_REVIEW_CHECK_PARAM, IsQualityCheckFrag);
		AssignToDictionary (dic, ITEM_PARAM, ItemId);
		AssignToDictionary (dic, ERROR_PARAM, Error);
		return MiniJson.Serialize (dic);
	}
	public void Parse (string jsonstr) {
		// If the deserialized value is not a dictionary, the as-cast yields null and the
		// dictionary overload returns without changing anything.
		Parse( MiniJson.Deserialize (jsonstr) as Dictionary<string, object>);
	}
	public static GameConfig Factory (string jsonstr) {
		// Unlike the dictionary overload, this does not call CheckRemarketing, so the static
		// report flags keep their earlier values.
		var config = new GameConfig ();
		config.Parse (jsonstr);
		return config;
	}

	public void Parse (Dictionary<string, object> dic) {
		// A null dictionary leaves every field, including IsReady, unchanged.
		if (dic == null) {
			return;
		}

		// Each string field is replaced only when its key is present with a non-empty value;
		// otherwise the earlier value stays.
		AssignFromDictionary (dic, TEMP_DIR, ref TempDir);
		AssignFromDictionary (dic, DOMAIN_PARAM, ref BaseUrl);
		// Both URLs are filled from the same domain key.
		AssignFromDictionary (dic, DOMAIN_PARAM, ref SrcBaseUrl);
		AssignFromDictionary (dic, DLAP_UID_PARAM, ref DlapUid);
		AssignFromDictionary (dic, GSTORY_TYPE_PARAM, ref GstoryTypeId);
		AssignFromDictionary (dic, SCENARIO_PARAM, ref ScenarioId);
		string tmp = null;
		// Input is compared with the lower-cased enum names, so "WIDTH" in the input matches
		// nothing; an unmatched or missing value leaves DisplayFit as it was.
		AssignFromDictionary (dic, DISPLAY_FIT_PARAM, ref tmp);
		if (string.IsNullOrEmpty (tmp) == false) {
			foreach (var code in Enum.GetValues(typeof(DisplayFitCode))) {
				if (tmp == code.ToString().ToLower()) {
					DisplayFit = (DisplayFitCode)code;
				}
			}
		}
		AssignFromDictionary (dic, NEXT_SCENARIO_PARAM, ref NextScenarioId);
		AssignFromDictionary (dic, NEXT_SEASON_PARAM, ref NextSeasonId);
		AssignFromDictionary (dic, NEXT_GENRE_PARAM, ref NextGenreId);
		AssignFromDictionary (dic, NEXT_GSTORY_TYPE_PARAM, ref NextGstoryTypeId);
		AssignFromDictionary (dic, NEXT_FREE_PLAY_PARAM, ref IsNextFreePlay);
		AssignFromDictionary (dic, CLEAR_PARAM, ref IsClear);
		AssignFromDictionary (dic, FREE_PLAY_END_PARAM, ref IsFreePlayEnd);
		AssignFromDictionary (dic, SCENARIO_PLAY_END_PARAM, ref IsPlayEnd);

		AssignFromDictionary (dic, POPUP_DIALOG_PARAM, ref IsPopupDialogType);

		AssignFromDictionary (dic, RETURN_VIEW_PARAM, ref ReturnViewId);
		AssignFromDictionary (dic, ONE_END_CLEAR_PARAM, ref IsOneEndClear);
		AssignFromDictionary (dic, BANNER_RELEASE_PARAM, ref IsBannerRelease);
		AssignFromDictionary (dic, MOVIE_FILE_PARAM, ref MovieFile);
		AssignFromDictionary (dic, SECRET_ALERT_PARAM, ref IsSecretAlert);
		AssignFromDictionary (dic, SECRET_ALERT_GSTORY_TYPE_ID, ref SecretAlertGstoryTypeId);
		AssignFromDictionary (dic, END_TIPS_DISPLAY_PARAM, ref IsEndTipsDisplay);
		// The int overload first resets the field to the given default, so an absent key discards
		// an earlier value. For example, a missing score gives int.MinValue and a missing
		// branch_score gives 9, while a present but non-numeric value gives 0 because int.TryParse
		// zeroes its output on failure.
		AssignFromDictionary (dic, CLEAR_DIALOG_PARAM, ref ClearDialogNumber, 0);
		AssignFromDictionary (dic, SECRET_DIALOG_PARAM, ref SecretDialogNumber, 0);
		AssignFromDictionary (dic, FIRST_NAME_PARAM, ref UserFirstName);
		AssignFromDictionary (dic, LAST_NAME_PARAM, ref UserLastName);
		AssignFromDictionary (dic, ENABLE_BGM_PARAM, ref EnableBgm);
		AssignFromDictionary (dic, SCORE_PARAM, ref Score, int.MinValue);
		AssignFromDictionary (dic, BRANCH_PARAM, ref BranchScore, 9);
		AssignFromDictionary (dic, QUALITY_REVIEW_CHECK_PARAM, ref IsQualityCheckFrag);
		AssignFromDictionary (dic, ITEM_PARAM, ref ItemId);

		// Marks the config as usable by Merge even when the dictionary held none of the keys.
		IsReady = true;
	}

	public static GameConfig Factory (Dictionary<string, object> dic) {
		var config = new GameConfig ();
		// The static report flags are read from the raw dictionary before the instance fields are
		// parsed.
		CheckRemarketing (config, dic);
		config.Parse (dic);

		return config;
	}

	/// <summary>
	/// Sets the two static flags, which are shared process-wide, from the prologue-end and
	/// free-play-end entries named by VLCgiParams, and logs both.
	/// </summary>
	public static void CheckRemarketing (GameConfig config, Dictionary<string, object> dic) {
		// 再マーケ情報の抜き出し
		VLJsonDictionary dicJson = new VLJsonDictionary (dic);
		string prologueEndFlagStr = dicJson.getString (VLCgiParams.prologue_play_end_flag);
		string freePlayEndStr = dicJson.getString (VLCgiParams.free_play_end_flag);
		IsReportPrologueEnd = VLStringUtil.ToBool (prologueEndFlagStr);
		IsReportFreePlayEnd = VLStringUtil.ToBool (freePlayEndStr);

		VLLogUtil.Log ("IsReportFreePlayEnd : ", IsReportFreePlayEnd);
		VLLogUtil.Log ("IsReportPrologueEnd : ", IsReportPrologueEnd);
	}

	/// <summary>
	/// Overlays c onto this config. A field is taken from c only when c holds a value (a non-empty
	/// string, a non-NONE flag, a dialog number above 0, or a DisplayFit other than NONE), so a
	/// later partial config cannot erase earlier data.
	/// </summary>
	public void Merge (GameConfig c) {
		if (c.IsReady == false) {
			return;
		}

		if (string.IsNullOrEmpty (c.TempDir) == false) {
			TempDir = c.TempDir;
		}
		if (string.IsNullOrEmpty (c.BaseUrl) == false) {
			BaseUrl = c.BaseUrl;
		}
		if (string.IsNullOrEmpty (c.SrcBaseUrl) == false) {
			SrcBaseUrl = c.SrcBaseUrl;
		}
		if (string.IsNullOrEmpty (c.DlapUid) == false) {
			DlapUid = c.DlapUid;
		}
		if (string.IsNullOrEmpty (c.GstoryTypeId) == false) {
			GstoryTypeId = c.GstoryTypeId;
		}
		if (string.IsNullOrEmpty (c.ScenarioId) == false) {
			ScenarioId = c.ScenarioId;
		}
		if (c.DisplayFit != DisplayFitCode.NONE) {
			DisplayFit = c.DisplayFit;
		}
		if (string.IsNullOrEmpty (c.NextScenarioId) == false) {
			NextScenarioId = c.NextScenarioId;
		}
		if (string.IsNullOrEmpty (c.NextSeasonId) == false) {
			NextSeasonId = c.NextSeasonId;
		}
		if (string.IsNullOrEmpty (c.NextGenreId) == false) {
			NextGenreId = c.NextGenreId;
		}
		if (string.IsNullOrEmpty (c.NextGstoryTypeId) == false) {
			NextGstoryTypeId = c.NextGstoryTypeId;
		}
		if (c.IsNextFreePlay != Tribool.NONE) {
			IsNextFreePlay = c.IsNextFreePlay;
		}
		if (c.IsClear != Tribool.NONE) {
			IsClear = c.IsClear;
		}
		if (c.IsFreePlayEnd != Tribool.NONE) {
			IsFreePlayEnd = c.IsFreePlayEnd;
		}
		if (c.IsPlayEnd != Tribool.NONE) {
			IsPlayEnd = c.IsPlayEnd;
		}
		if (string.IsNullOrEmpty (c.IsPopupDialogType) == false) {
			IsPopupDialogType = c.IsPopupDialogType;
		}
		if (string.IsNullOrEmpty (c.ReturnViewId) == false) {
			ReturnViewId = c.ReturnViewId;
		}
		if (c.IsOneEndClear != Tribool.NONE) {
			IsOneEndClear = c.IsOneEndClear;
		}
		if (c.IsBannerRelease != Tribool.NONE) {
			IsBannerRelease = c.IsBannerRelease;
		}
		if (string.IsNullOrEmpty (c.MovieFile) == false) {
			MovieFile = c.MovieFile;
		}
		if (c.IsSecretRelease != Tribool.NONE) {
			IsSecretRelease = c.IsSecretRelease;
		}
		// Only a TRUE secret alert is copied, so a FALSE in c does not lower an alert that is
		// already set.
		if (c.IsSecretAlert == Tribool.TRUE) {
			IsSecretAlert = c.IsSecretAlert;
		}
		if (c.IsSecretAlert == Tribool.TRUE) {
			// The story type the incoming config names for the alert, else its GstoryTypeId.
			SecretAlertGstoryTypeId = string.IsNullOrEmpty (c.SecretAlertGstoryTypeId) ? c.GstoryTypeId : c.SecretAlertGstoryTypeId;
		}
		if (c.IsEndTipsDisplay != Tribool.NONE) {
			IsEndTipsDisplay = c.IsEndTipsDisplay;
		}
		if (c.ClearDialogNumber > 0) {
			ClearDialogNumber = c.ClearDialogNumber;
		}
		if (c.SecretDialogNumber > 0) {
			SecretDialogNumber = c.SecretDialogNumber;
		}
		if (string.IsNullOrEmpty (c.UserFirstName) == false) {
			UserFirstName = c.UserFirstName;
		}
		if (string.IsNullOrEmpty (c.UserLastName) == false) {
			UserLastName = c.UserLastName;
		}
		if (c.EnableBgm != Tribool.NONE) {
			EnableBgm = c.EnableBgm;
		}
		if (c.IsQualityCheckFrag != Tribool.NONE)  {
			IsQualityCheckFrag = c.IsQualityCheckFrag;
		}
		if (string.IsNullOrEmpty (c.ItemId) == false) {
			ItemId = c.ItemId;
		}
		// Score and BranchScore are copied without any check, so the parse defaults in c
		// (int.MinValue and 9 when those keys were absent) replace any earlier scores.
		Score = c.Score;
		BranchScore = c.BranchScore;
		IsReady = true;
	}

	/// <summary>
	/// Null or empty strings are omitted from the output.
	/// </summary>
	private void AssignToDictionary (Dictionary<string, object> d, string key, string value) {
		if (string.IsNullOrEmpty (value)) {
			return;
		}
		d.Add (key, value);
	}

	private void AssignToDictionary (Dictionary<string, object> d, string key, Tribool value) {
		if (value == Tribool.NONE) {
			return;
		}
		// TRUE is written as "1" and FALSE as "0", the same strings the Tribool parser reads back,
		// so flags round-trip.
		d.Add (key, value == Tribool.TRUE ? "1" : "0");
	}

	private void AssignToDictionary (Dictionary<string, object> d, string key, int value) {
		// Negative values are omitted, e.g. a Score left at int.MinValue.
		if (value < 0) {
			return;
		}
		d.Add (key, value);
	}

	private void AssignFromDictionary (Dictionary<string, object> d, string key, ref string value) {
		// A missing or null entry leaves the field as is; any other value is taken through
		// ToString, so a JSON number becomes its text.
		if (d.ContainsKey (key) == false || d[key] == null) {
			return;
		}
		string str = d[key].ToString ();

		if (str.Length > 0) {
			value = str;
		}
	}

	private void AssignFromDictionary (Dictionary<string, object> d, string key, ref Tribool value) {
		if (d.ContainsKey (key) == false || d[key] == null) {
			return;
		}
		string str = d[key].ToString ();
		int iv;
		// The value is read as an integer: "1" gives TRUE, "0" gives FALSE, another integer such
		// as "2" gives NONE, and non-numeric text leaves the flag unchanged.
		if (int.TryParse (str, out iv) == true) {
			switch (iv) {
			case 0:
				value = Tribool.FALSE;
				break;
			case 1:
				value = Tribool.TRUE;
				break;
			default:
				value = Tribool.NONE;
				break;
			}
		}
	}

	private void AssignFromDictionary (Dictionary<string, object> d, string key, ref int value, int defaultValue) {
		value = defaultValue;
		if (d.ContainsKey (key) == false || d[key] == null || string.IsNullOrEmpty (d[key].ToString ()) == true) {
			return;
		}

		string str = d[key].ToString ();
		int.TryParse (str, out value);
	}

	// ゲーム開始パラメータのチェック
	// return true : 正常
	public bool IsParametersValid () {
		// Starting a play needs both the story type and the scenario id to be non-empty.
		if (string.IsNullOrEmpty (GstoryTypeId)) {
			return false;
		}
		if (string.IsNullOrEmpty (ScenarioId)) {
			return false;
		}
		return true;
	}

	// 次のシナリオパラメータのチェック
	// return true : 正常
	public bool IsNextParametersValid () {
		// A clear or a play end needs no next scenario, so either one passes without the next ids.
		if (IsGoingToFinish ()) {
			return true;
		}
		if (string.IsNullOrEmpty (NextGstoryTypeId)) {
			return false;
		}
		if (string.IsNullOrEmpty (NextScenarioId)) {
			return false;
		}
		return true;
	}

	public bool IsGoingToFinish () {
		return IsClear == Tribool.TRUE || IsPlayEnd == Tribool.TRUE;
	}

	// ポップアップ種類を返す
	public string IsPopupDialogTypeValid() {
		// Returns the popup type as it is, or null when none was received; no check is made.
		return IsPopupDialogType;
	}

	// debug config
	public bool IsDebug () {
		// Counts as debug when either the base URL or the app package name matches its test
		// markers.
		return IsDebugUrl () || IsDebugPackageName ();
	}
	private bool IsDebugUrl () {
		if (BaseUrl == null) {
			return false;
		}
		// Substring test against two host names; a null BaseUrl counts as not debug.
		return BaseUrl.IndexOf ("test-host.example/") != -1 || BaseUrl.IndexOf ("staging-host.example/") != -1;
	}


	/// <summary>
	/// Cached in a static field, so after the first lookup it is shared by all instances.
	/// </summary>
	private static string _PackageName;
	private bool IsDebugPackageName () {
		// Reads the current Android activity's package name through UnityPlayer only while the
		// cache is null. Any exception, for example when no Android player is present, caches a
		// fixed fallback name instead, so the lookup is not retried.
		try {
			if (_PackageName == null) {
				AndroidJavaClass cls = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject actobj = cls.GetStatic<AndroidJavaObject> ("currentActivity"); 
				_PackageName = actobj.Call<string> ("getPackageName");
			}
		} catch (Exception) {
			_PackageName = "com.example.app";
		}
		if (_PackageName == null) {
			return false;
		}
		return _PackageName.IndexOf ("com.example.test") != -1;
	}
}
}
