using UnityEngine;

/// <summary>
/// The user's saved settings and identity. Flags are stored as int 0/1.
/// </summary>
public static class VLUserPrefs
{
	public static string DlapUid
	{
		get { return PlayerPrefs.GetString("DlapUid"); }
		set { PlayerPrefs.SetString("DlapUid", value); }
	}

	public static string FirstName
	{
		get { return PlayerPrefs.GetString("FirstName"); }
		set { PlayerPrefs.SetString("FirstName", value); }
	}

	public static string LastName
	{
		get { return PlayerPrefs.GetString("LastName"); }
		set { PlayerPrefs.SetString("LastName", value); }
	}

	public static string AplVer
	{
		get { return PlayerPrefs.GetString("AplVer"); }
		set { PlayerPrefs.SetString("AplVer", value); }
	}

	public static string OSVer
	{
		get { return PlayerPrefs.GetString("OSVer"); }
		set { PlayerPrefs.SetString("OSVer", value); }
	}

	// BGM is on until the user turns it off.
	public static bool IsBgmFlag
	{
		get { return PlayerPrefs.GetInt("IsBgmFlag", 1) == 1; }
		set { PlayerPrefs.SetInt("IsBgmFlag", value ? 1 : 0); }
	}

	public static int HomeTipsFlag
	{
		get { return PlayerPrefs.GetInt("HomeTipsFlag", 0); }
		set { PlayerPrefs.SetInt("HomeTipsFlag", value); }
	}

	// How many times the store review dialog has been shown.
	public static int ReviewCount
	{
		get { return PlayerPrefs.GetInt("ReviewCount", 0); }
		set { PlayerPrefs.SetInt("ReviewCount", value); }
	}
}
