using UnityEngine;

/// <summary>
/// The design size of the UI root, in its own units.
/// </summary>
public class UIRootScale : MonoBehaviour
{
	public int manualWidth;
	public int manualHeight;
}
