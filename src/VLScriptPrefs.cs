using UnityEngine;

/// <summary>
/// The story being played and what the story scene hands to the next scene. Flags are stored as
/// int 0/1.
/// </summary>
public static class VLScriptPrefs
{
	////////////////////////////////////////////////////////////////////////////////////////////////////
	//
	// Story to play
	//
	////////////////////////////////////////////////////////////////////////////////////////////////////
	public static string GStoryTypeId
	{
		// The strings are the PlayerPrefs keys; renaming one leaves values saved under the old key
		// unread. Unset string prefs read as the empty string.
		get { return PlayerPrefs.GetString("GStoryTypeId"); }
		set { PlayerPrefs.SetString("GStoryTypeId", value); }
	}

	public static string ScenarioId
	{
		get { return PlayerPrefs.GetString("ScenarioId"); }
		set { PlayerPrefs.SetString("ScenarioId", value); }
	}

	public static string Score
	{
		get { return PlayerPrefs.GetString("Score"); }
		set { PlayerPrefs.SetString("Score", value); }
	}

	public static string BranchScore
	{
		get { return PlayerPrefs.GetString("BranchScore"); }
		set { PlayerPrefs.SetString("BranchScore", value); }
	}

	public static string ReturnViewName
	{
		get { return PlayerPrefs.GetString("ReturnViewName"); }
		set { PlayerPrefs.SetString("ReturnViewName", value); }
	}

	public static string VoiceStoryFileName
	{
		get { return PlayerPrefs.GetString("VoiceStoryFileName"); }
		set { PlayerPrefs.SetString("VoiceStoryFileName", value); }
	}

	public static bool CampaignStoryFlag
	{
		get { return GetBool("CampaignStoryFlag"); }
		set { SetBool("CampaignStoryFlag", value); }
	}


	////////////////////////////////////////////////////////////////////////////////////////////////////
	//
	// Results of the story
	//
	////////////////////////////////////////////////////////////////////////////////////////////////////
	public static string NowGStoryTypeId
	{
		// VLCgi.ViewQualityReview sends this and NowScenarioId, so set both before building that
		// URL.
		get { return PlayerPrefs.GetString("NowGStoryTypeId"); }
		set { PlayerPrefs.SetString("NowGStoryTypeId", value); }
	}

	public static string NowScenarioId
	{
		get { return PlayerPrefs.GetString("NowScenarioId"); }
		set { PlayerPrefs.SetString("NowScenarioId", value); }
	}

	/// <summary>
	/// VLCgi.ViewReadMore sends GStoryTypeId, this, NextScenarioId and PopupDialogType; set them
	/// before building its URL.
	/// </summary>
	public static string NextGStoryTypeId
	{
		get { return PlayerPrefs.GetString("NextGStoryTypeId"); }
		set { PlayerPrefs.SetString("NextGStoryTypeId", value); }
	}

	public static string NextScenarioId
	{
		get { return PlayerPrefs.GetString("NextScenarioId"); }
		set { PlayerPrefs.SetString("NextScenarioId", value); }
	}

	public static string SecretAlertGStoryTypeId
	{
		get { return PlayerPrefs.GetString("SecretAlertGStoryTypeId"); }
		set { PlayerPrefs.SetString("SecretAlertGStoryTypeId", value); }
	}

	public static string EndTipsGStoryTypeId
	{
		get { return PlayerPrefs.GetString("EndTipsGStoryTypeId"); }
		set { PlayerPrefs.SetString("EndTipsGStoryTypeId", value); }
	}

	public static string MovieFileName
	{
		get { return PlayerPrefs.GetString("MovieFileName"); }
		set { PlayerPrefs.SetString("MovieFileName", value); }
	}

	public static string CheckReviewName
	{
		get { return PlayerPrefs.GetString("CheckReviewName"); }
		set { PlayerPrefs.SetString("CheckReviewName", value); }
	}

	public static string PopupDialogType
	{
		get { return PlayerPrefs.GetString("PopupDialogType"); }
		set { PlayerPrefs.SetString("PopupDialogType", value); }
	}

	public static bool PopupDialogFlag
	{
		get { return GetBool("PopupDialogFlag"); }
		set { SetBool("PopupDialogFlag", value); }
	}

	public static bool IsClear
	{
		get { return GetBool("IsClear"); }
		set { SetBool("IsClear", value); }
	}

	public static bool IsOneEndClear
	{
		get { return GetBool("IsOneEndClear"); }
		set { SetBool("IsOneEndClear", value); }
	}

	public static bool IsBannerRelease
	{
		get { return GetBool("IsBannerRelease"); }
		set { SetBool("IsBannerRelease", value); }
	}

	public static bool IsEndTipsDisplay
	{
		get { return GetBool("IsEndTipsDisplay"); }
		set { SetBool("IsEndTipsDisplay", value); }
	}

	public static bool IsNextFreePlay
	{
		get { return GetBool("IsNextFreePlay"); }
		set { SetBool("IsNextFreePlay", value); }
	}

	public static bool IsFreePlayEnd
	{
		get { return GetBool("IsFreePlayEnd"); }
		set { SetBool("IsFreePlayEnd", value); }
	}

	public static bool IsCheckQualityFlag
	{
		get { return GetBool("IsCheckQualityFlag"); }
		set { SetBool("IsCheckQualityFlag", value); }
	}

	/// <summary>
	/// 0 until the quality review of that story type has been answered.
	/// </summary>
	public static int GetQualityReviewFlag(string gstoryTypeId)
	{
		// One key per story type, e.g. "QualityReviewFlag_12"; nothing in this class writes it.
		return PlayerPrefs.GetInt("QualityReviewFlag_" + gstoryTypeId, 0);
	}


	private static bool GetBool(string key)
	{
		// Only a stored 1 is true; unset keys and any other int read false.
		return PlayerPrefs.GetInt(key, 0) == 1;
	}

	private static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
}
