using UnityEngine;

/// <summary>
/// Where scene moves come from and go to ("story_select", "extra" or "home" for Next).
/// </summary>
public static class VLScenePrefs
{
	public static string Previous
	{
		get { return PlayerPrefs.GetString("Previous"); }
		set { PlayerPrefs.SetString("Previous", value); }
	}

	public static string Next
	{
		get { return PlayerPrefs.GetString("Next"); }
		set { PlayerPrefs.SetString("Next", value); }
	}
}
