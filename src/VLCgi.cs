using System;

/// <summary>
/// Server pages opened in the web view.
/// </summary>
public class VLCgi
{
	public static readonly VLCgi ViewQualityReview = new VLCgi("cgi-bin/appli/appli_quality_review.cgi");
	public static readonly VLCgi ViewReadMore = new VLCgi("cgi-bin/appli/appli_read_more.cgi");

	private string _Path;

	private VLCgi(string path)
	{
		_Path = path;
	}

	/// <summary>
	/// The page's URL with the user and the story type and scenario just played.
	/// </summary>
	public string UrlWithParams
	{
		get
		{
			return VLDirectory.OS.Url + _Path
				+ "?" + VLCgiParams.dlap_uid + "=" + Uri.EscapeDataString(VLUserPrefs.DlapUid)
				+ "&" + VLCgiParams.gstory_type_id + "=" + Uri.EscapeDataString(VLScriptPrefs.NowGStoryTypeId)
				+ "&" + VLCgiParams.scenario_id + "=" + Uri.EscapeDataString(VLScriptPrefs.NowScenarioId);
		}
	}
}
