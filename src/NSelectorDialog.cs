using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The choices of a selector, one button each; pressing one sends its index to the story.
/// </summary>
internal class NSelectorDialog : MonoBehaviour{
	
	//
	// member
	//
	private static NSelectorDialog _Instance;
	
	public GameObject NguiObject;
	/// <summary>
	/// The choice buttons' labels, top first; buttons beyond the choices are hidden.
	/// </summary>
	public UILabel[] NguiChoices;
	
	//
	// SINGLETON
	//
	public static NSelectorDialog Singleton(){
		
		if( _Instance == null ){
			_Instance = FindObjectOfType(typeof(NSelectorDialog)) as NSelectorDialog;
		}
		
		return _Instance;
	}

	
	//
	// member
	//
	public void Start(){
		Singleton();
		HideSoon();
	}
	
	public void Show( List<string> choices ){
		for( int i = 0; i < NguiChoices.Length; i++ ){
			bool isUsed = i < choices.Count;
			NguiChoices[i].gameObject.SetActive( isUsed );
			if( isUsed ){
				NguiChoices[i].text = choices[i];
			}
		}
		NguiObject.SetActive(true);
	}
	
	public void HideSoon(){
		NguiObject.SetActive(false);
	}
	
	/// <summary>
	/// Press of the choice button at that index. The dialog hides before the message is sent,
	/// as the story may show the next selector while handling it.
	/// </summary>
	public void OnSelect( int index ){
		GuiCommunicator.SelectMessage msg = new GuiCommunicator.SelectMessage();
		msg.SelectedIndex = index;
		
		HideSoon();
		StoryHandler.Singleton().OnReceiveMessage( this, msg );
	}
}
