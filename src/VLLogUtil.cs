using UnityEngine;

public static class VLLogUtil
{
	/// <summary>
	/// Joins the parts without separators and writes them to the engine log as one line.
	/// </summary>
	public static void Log(params object[] args)
	{
		Debug.Log(string.Concat(args));
	}
}
