using UnityEngine;

public static class VLGameObjectUtil
{
	/// <summary>
	/// The object already held, else the scene's active object of that name (null if none).
	/// </summary>
	public static GameObject GetComponentGameObject(GameObject obj, string name)
	{
		if (obj != null)
		{
			return obj;
		}
		return GameObject.Find(name);
	}
}
