using System.IO;
using UnityEngine;

public static class VLDeviceSetting
{
	/// <summary>
	/// The folder downloaded contents are kept in; created when missing.
	/// </summary>
	public static string ContentsCacheFolder
	{
		get
		{
			string dir = Path.Combine(Application.persistentDataPath, "contents");
			Directory.CreateDirectory(dir);
			return dir;
		}
	}
}
