using System;
using UnityEngine;

/// <summary>
/// Full-screen tap area behind the other dialogs; a press on it is passed on to its listeners.
/// </summary>
internal class NGameDialog : MonoBehaviour{
	
	//
	// member
	//
	private static NGameDialog _Instance;
	
	public event Action OnPressDialog;
	
	//
	// SINGLETON
	//
	public static NGameDialog Singleton(){
		
		if( _Instance == null ){
			_Instance = FindObjectOfType(typeof(NGameDialog)) as NGameDialog;
		}
		
		return _Instance;
	}

	
	//
	// member
	//
	public void Start(){
		Singleton();
	}
	
	public void OnPress( bool isDown ){
		if( isDown && OnPressDialog != null ){
			OnPressDialog();
		}
	}
}
