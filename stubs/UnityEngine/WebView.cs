// Stand-in for the web view plugin: no browser. Open records the page the app shows (full
// screen or as a popup); the host's close stands for the user closing it and raises OnClosed.
using System;
using UnityEngine;

public class WebView : MonoBehaviour
{
	public static WebView Current { get; private set; }

	public string Url { get; private set; }
	public bool IsPopup { get; private set; }
	public event Action OnClosed;

	public void Open(string url, bool isPopup)
	{
		Url = url;
		IsPopup = isPopup;
		Current = this;
	}

	public void Close()
	{
		if (Current == this) Current = null;
		Destroy(this);
		if (OnClosed != null) OnClosed();
	}
}
