using UnityEngine;

/// <summary>
/// Indicator shown while the story skips ahead.
/// </summary>
internal class NSkipDialog : MonoBehaviour{
	
	//
	// member
	//
	private static NSkipDialog _Instance;
	
	public GameObject NguiObject;
	
	//
	// SINGLETON
	//
	public static NSkipDialog Singleton(){
		
		if( _Instance == null ){
			_Instance = FindObjectOfType(typeof(NSkipDialog)) as NSkipDialog;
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
