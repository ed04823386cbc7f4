using UnityEngine;

/// <summary>
/// The Game scene's object "PlayController": opens the read-more page for the story just played
/// and hands its close back to the story.
/// </summary>
public class PlayController : MonoBehaviour
{
	/// <summary>
	/// Sent by StoryHandler.PopupDialogOfScenario. The view gets its own object, dropped when the
	/// view closes; the close then reaches StoryHandler.WebviewClose.
	/// </summary>
	void ReadMoreOpen(bool isPopup)
	{
		WebView view = new GameObject("WebView").AddComponent<WebView>();
		view.OnClosed += () =>
		{
			Destroy(view.gameObject);
			StoryHandler.Singleton().WebviewClose();
		};
		view.Open(VLCgi.ViewReadMore.UrlWithParams, isPopup);
	}
}
