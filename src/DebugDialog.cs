using UnityEngine;
using Melvemex;

/// <summary>
/// Shows the latest lines of the log on screen while the story runs with a debug config.
/// </summary>
public class DebugDialog : MonoBehaviour
{
	static DebugDialog _Instance;
	GUIStyle _Style = new GUIStyle();
	string _Text = string.Empty;

	/// <summary>
	/// The scene's dialog, or a new object with one when there is none.
	/// </summary>
	public static DebugDialog Singleton()
	{
		if( _Instance == null ) {
			_Instance = FindObjectOfType(typeof(DebugDialog)) as DebugDialog;
		}
		if( _Instance == null ) {
			_Instance = new GameObject("DebugDialog").AddComponent<DebugDialog>();
		}
		return _Instance;
	}

	/// <summary>
	/// Takes the log only for debug configs, so other configs leave it to its other readers.
	/// </summary>
	void OnGUI()
	{
		StoryHandler story = StoryHandler.Singleton();
		if( story == null || !story.GetConfig().IsDebug() ) { return; }
		string lines = Log.Singleton().Info;
		if( lines.Length > 0 ) { _Text = lines; }
		GUI.Label(new Rect(0, 0, Screen.width, Screen.height / 4), _Text, _Style);
	}
}
