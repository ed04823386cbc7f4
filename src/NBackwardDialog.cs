/*
 * Shows and hides an NGUI indicator whose background brightness pulses while it is active; Start
 * hides it as soon as it loads.
 */
using UnityEngine;

internal class NBackwardDialog : MonoBehaviour{
	
	//
	// property
	//
	const int FRAME_LIMIT = 360;
	
	//
	// member
	//
	private static NBackwardDialog _Instance;
	
	private int _Frame;
	
	public GameObject NguiObject;
	public UISprite NguiBackground;
	
	//
	// SINGLETON
	//
	public static NBackwardDialog Singleton(){
		
		if( _Instance == null ){
			_Instance = FindObjectOfType(typeof(NBackwardDialog)) as NBackwardDialog;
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
	
	
	private void Update(){
		if( !NguiObject.activeSelf )
			return;
		
		// Uses the same pulse as the auto-play button but steps 10 degrees per frame, so
		// brightness cycles between 0.5 and 1.0 every 36 frames.
		float n = Mathf.Sin( _Frame * Mathf.PI / 180 );
		float color = n * 0.25f + 0.75f;
		NguiBackground.color = new Color( color, color, color );
		_Frame += 10;
		_Frame %= FRAME_LIMIT;
	}
}
