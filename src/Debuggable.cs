using UnityEngine;
using Melvemex;

/// <summary>
/// Settings that differ for debugging and for the site's language.
/// </summary>
public class Debuggable
{
	/// <summary>
	/// PlayerPrefs key of the debug config: a config JSON as GameConfig.Parse reads it.
	/// </summary>
	const string DEBUG_CONFIG_KEY = "DebugConfig";
	static Debuggable _Instance;
	GameConfig _Config;

	Debuggable()
	{
	}

	public static Debuggable Singleton()
	{
		if( _Instance == null ) {
			_Instance = new Debuggable();
		}
		return _Instance;
	}

	/// <summary>
	/// English sites show only ASCII text.
	/// </summary>
	public bool IsAsciiCodeOnly
	{
		get { return VLSiteData.Site.Language == VLLanguage.English; }
	}

	public void Assign(GameConfig config)
	{
		_Config = config;
	}

	/// <summary>
	/// Merges the saved debug config into a debug config; any other config, or no saved one,
	/// is left as it is.
	/// </summary>
	public void AssignForDebug(ref GameConfig config)
	{
		if( !config.IsDebug() ) { return; }
		string json = PlayerPrefs.GetString(DEBUG_CONFIG_KEY);
		if( string.IsNullOrEmpty(json) ) { return; }
		config.Merge(GameConfig.Factory(json));
	}
}
