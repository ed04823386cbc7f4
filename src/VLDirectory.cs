using UnityEngine;

/// <summary>
/// The server folders of the running site, all under ServerUrl + site domain + "/". The
/// ServerUrl setting is Resources/ServerUrl.
/// </summary>
public class VLDirectory
{
	private const string SERVER_URL_SETTING = "ServerUrl";

	public static readonly VLDirectory OS = new VLDirectory("");
	public static readonly VLDirectory SrcVersion = new VLDirectory("");
	public static readonly VLDirectory SrcGstory = new VLDirectory("dl/gstory/");
	public static readonly VLDirectory SrcDl = new VLDirectory("dl/");

	private string _Path;

	private VLDirectory(string path)
	{
		_Path = path;
	}

	public string Url
	{
		get
		{
			string serverUrl = (Resources.Load(SERVER_URL_SETTING) as TextAsset).text.Trim();
			return serverUrl + VLSiteData.Site.Domain + "/" + _Path;
		}
	}
}
