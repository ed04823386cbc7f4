using System;

/// <summary>
/// Server pages opened in the web view.
/// </summary>
public class VLCgi
{
	public static readonly VLCgi ViewQualityReview = new VLCgi("cgi-bin/appli/appli_quality_review.cgi", () =>
		Param(VLCgiParams.gstory_type_id, VLScriptPrefs.NowGStoryTypeId) + Param(VLCgiParams.scenario_id, VLScriptPrefs.NowScenarioId));
	public static readonly VLCgi ViewReadMore = new VLCgi("cgi-bin/appli/appli_read_more.cgi", () =>
		Param(VLCgiParams.gstory_type_id, VLScriptPrefs.GStoryTypeId) + Param(VLCgiParams.next_gstory_type_id, VLScriptPrefs.NextGStoryTypeId)
		+ Param(VLCgiParams.next_scenario_id, VLScriptPrefs.NextScenarioId) + Param(VLCgiParams.popup_dialog_type, VLScriptPrefs.PopupDialogType));

	private string _Path;
	private Func<string> _Params;

	private VLCgi(string path, Func<string> parameters)
	{
		_Path = path;
		_Params = parameters;
	}

	private static string Param(VLCgiParams key, string value)
	{
		return "&" + key + "=" + Uri.EscapeDataString(value);
	}

	/// <summary>
	/// The page's URL with the user and the story the page is about: the quality review reads the
	/// story type and scenario just played (NowGStoryTypeId, NowScenarioId); the read-more page
	/// reads the prefs written before it opens (GStoryTypeId, NextGStoryTypeId, NextScenarioId,
	/// PopupDialogType).
	/// </summary>
	public string UrlWithParams
	{
		get
		{
			return VLDirectory.OS.Url + _Path
				+ "?" + VLCgiParams.dlap_uid + "=" + Uri.EscapeDataString(VLUserPrefs.DlapUid) + _Params();
		}
	}
}
