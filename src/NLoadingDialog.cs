/*
 * Loading spinner that starts hidden; while it is shown, Update turns the image in 45-degree
 * steps.
 */
using UnityEngine;

internal class NLoadingDialog : MonoBehaviour{
	
	//
	// member
	//
	private const int ANGLE_LIMIT = 360;

	private static NLoadingDialog _Instance;
	
	private int _Angle;
	
	public GameObject NguiObject;
	public UISprite Image;
	
	//
	// SINGLETON
	//
	public static NLoadingDialog Singleton(){
		
		if( _Instance == null ){
			_Instance = FindObjectOfType(typeof(NLoadingDialog)) as NLoadingDialog;
		}
		
		return _Instance;
	}
	
	//
	// member
	//
	private void Start(){
		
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
		
		_Angle += 9;
		_Angle %= ANGLE_LIMIT;
		Vector3 angle = Image.transform.localRotation.eulerAngles;
		// Integer division snaps the angle down, so 54 becomes 45; with 9-degree steps each of the
		// eight positions holds for 5 frames, and a full turn takes 40 frames.
		angle.z = _Angle / 45 * 45;
		Image.transform.localRotation = Quaternion.Euler(angle);
	}
}
