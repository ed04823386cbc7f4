using UnityEngine;

/// <summary>
/// Lists the texts read so far in this chapter, oldest first.
/// </summary>
internal class NHistoryDialog : MonoBehaviour{
	
	//
	// member
	//
	private static NHistoryDialog _Instance;
	
	public GameObject NguiObject;
	public UILabel NguiLabel;
	
	//
	// SINGLETON
	//
	public static NHistoryDialog Singleton(){
		
		if( _Instance == null ){
			_Instance = FindObjectOfType(typeof(NHistoryDialog)) as NHistoryDialog;
		}
		
		return _Instance;
	}

	
	//
	// member
	//
	public void Start(){
		Singleton();
		Hide();
	}
	
	public void Show(){
		NguiLabel.text = string.Join( "\n", StoryHandler.Singleton().PlayerHistory );
		NguiObject.SetActive(true);
	}
	
	public void Hide(){
		NguiObject.SetActive(false);
	}
}
