using UnityEngine;

public static class VLPurchasePrefs
{
	public static string ItemId
	{
		// Kept in PlayerPrefs across runs; reads the empty string until first set.
		get { return PlayerPrefs.GetString("ItemId"); }
		set { PlayerPrefs.SetString("ItemId", value); }
	}
}
