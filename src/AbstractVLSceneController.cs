using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Base of the scene controllers. Awake, Start and Update call OnAwake, OnStart and OnUpdate; the
/// common step, the menu BGM at start, runs unless the scene skips it.
/// </summary>
public abstract class AbstractVLSceneController : MonoBehaviour
{
	////////////////////////////////////////////////////////////////////////////////////////////////////
	//
	// Settings for the subclasses
	//
	////////////////////////////////////////////////////////////////////////////////////////////////////
	protected virtual bool IsCommonAwakeSkip	{ get { return false; } }
	protected virtual bool IsCommonStartSkip	{ get { return false; } }
	protected virtual bool IsCommonUpdateSkip	{ get { return false; } }
	protected virtual bool EnableBgm			{ get { return true; } }

	protected virtual void OnAwake()
	{
	}

	protected virtual void OnStart()
	{
	}

	protected virtual void OnUpdate()
	{
	}


	////////////////////////////////////////////////////////////////////////////////////////////////////
	//
	// Methods : Unity Core
	//
	////////////////////////////////////////////////////////////////////////////////////////////////////
	protected void Awake()
	{
		OnAwake();
	}

	protected void Start()
	{
		if (!IsCommonStartSkip && EnableBgm && VLUserPrefs.IsBgmFlag)
		{
			TinySoundPlayer.Singleton().Play(VLSiteData.Site.MenuBgm);
		}
		OnStart();
	}

	protected void Update()
	{
		OnUpdate();
	}


	////////////////////////////////////////////////////////////////////////////////////////////////////
	//
	// Methods : Scenes and web view
	//
	////////////////////////////////////////////////////////////////////////////////////////////////////
	protected void MoveScene(VLScene scene)
	{
		SceneManager.LoadScene(scene.Name);
	}

	protected void OpenWebViewTypeDefault(string url)
	{
		OpenWebView(url, false);
	}

	protected void OpenWebViewTypeStoryPopup(string url)
	{
		OpenWebView(url, true);
	}

	/// <summary>
	/// Each view gets its own object, dropped when the view closes; the close then reaches this
	/// controller as SendWebViewStatus(false).
	/// </summary>
	private void OpenWebView(string url, bool isPopup)
	{
		WebView view = new GameObject("WebView").AddComponent<WebView>();
		view.OnClosed += () =>
		{
			Destroy(view.gameObject);
			SendMessage("SendWebViewStatus", false);
		};
		view.Open(url, isPopup);
	}
}
