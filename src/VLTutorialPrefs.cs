using UnityEngine;

/// <summary>
/// Tutorial progress. Flags are stored as int 0/1.
/// </summary>
public static class VLTutorialPrefs
{
	public static bool IsFirstStorySelect
	{
		// Only a stored 1 reads true; unset reads false.
		get { return PlayerPrefs.GetInt("IsFirstStorySelect", 0) == 1; }
		set { PlayerPrefs.SetInt("IsFirstStorySelect", value ? 1 : 0); }
	}

	public static bool IsFirstHomeToStorySelect
	{
		get { return PlayerPrefs.GetInt("IsFirstHomeToStorySelect", 0) == 1; }
		set { PlayerPrefs.SetInt("IsFirstHomeToStorySelect", value ? 1 : 0); }
	}

	public static int TutorialStepType
	{
		// Unset reads 0.
		get { return PlayerPrefs.GetInt("TutorialStepType", 0); }
		set { PlayerPrefs.SetInt("TutorialStepType", value); }
	}
}
