/*
 * Copies the static IsShown flag, which ErrorDialog sets, onto an NGUI mask object each frame,
 * calling SetActive only when the two differ.
 */
using UnityEngine;

internal class NMaskDialog : MonoBehaviour{
	
	//
	// property
	//
	public static bool IsShown = false;
	
	//
	// member
	//
	private static NMaskDialog _Instance;
	public GameObject NguiObject;
	
	//
	// SINGLETON
	//
	public static NMaskDialog Singleton(){
		
		if( _Instance == null ){
			_Instance = FindObjectOfType(typeof(NMaskDialog)) as NMaskDialog;
		}
		
		return _Instance;
	}

	
	//
	// member
	//
	public void Start(){
		Singleton();
		
		NguiObject.SetActive(false);
	}
	
	/// <summary>
	/// Update stops on inactive objects, so NguiObject must not be this component's own object, or
	/// the mask could never reappear.
	/// </summary>
	public void Update(){
		if( NguiObject.activeSelf != IsShown ){
			NguiObject.SetActive(IsShown);
		}
	}
}
