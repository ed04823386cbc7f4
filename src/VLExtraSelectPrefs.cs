using UnityEngine;

public static class VLExtraSelectPrefs
{
	// "1" once free reading has ended, else "0".
	public static string FreeReadFlag
	{
		get { return PlayerPrefs.GetString("FreeReadFlag"); }
		set { PlayerPrefs.SetString("FreeReadFlag", value); }
	}
}
