using UnityEngine;

/// <summary>
/// Marker shown when the story waits for a press to go on.
/// </summary>
internal class NReadyDialog : MonoBehaviour{
	
	//
	// member
	//
	private static NReadyDialog _Instance;
	
	public GameObject NguiObject;
	
	//
	// SINGLETON
	//
	public static NReadyDialog Singleton(){
		
		if( _Instance == null ){
			_Instance = FindObjectOfType(typeof(NReadyDialog)) as NReadyDialog;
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
		NguiObject.SetActive(true);
	}
	
	public void Hide(){
		NguiObject.SetActive(false);
	}
}
