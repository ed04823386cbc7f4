using UnityEngine;

/// <summary>
/// In-game menu: skip, auto and backward play, history, options, finish and close.
/// </summary>
internal class NMenuDialog : MonoBehaviour{
	
	//
	// member
	//
	private static NMenuDialog _Instance;
	
	public GameObject NguiObject;
	
	//
	// SINGLETON
	//
	public static NMenuDialog Singleton(){
		
		if( _Instance == null ){
			_Instance = FindObjectOfType(typeof(NMenuDialog)) as NMenuDialog;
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
	
	/// <summary>
	/// Opening the menu tells the story, which stops auto play and skipping.
	/// </summary>
	public void Show(){
		NguiObject.SetActive(true);
		
		GuiCommunicator.MenuMessage msg = new GuiCommunicator.MenuMessage();
		msg.IsShown = true;
		StoryHandler.Singleton().OnReceiveMessage( this, msg );
	}
	
	public void Hide(){
		NguiObject.SetActive(false);
	}
	
	public bool IsShown(){
		return NguiObject.activeSelf;
	}
	
	public void OnSkip(){
		GuiCommunicator.OptionMessage option = StoryHandler.Singleton().Option;
		option.CurrentSpeed = GuiCommunicator.Speed.Skip;
		SendOption( option );
	}
	
	public void OnAuto(){
		GuiCommunicator.OptionMessage option = StoryHandler.Singleton().Option;
		option.ChangeNextAuto();
		SendOption( option );
	}
	
	public void OnBackward(){
		GuiCommunicator.OptionMessage option = StoryHandler.Singleton().Option;
		option.CurrentSpeed = GuiCommunicator.Speed.Backward;
		SendOption( option );
	}
	
	// History, options and finish open over the menu, which stays beneath them.
	public void OnHistory(){
		NHistoryDialog.Singleton().Show();
	}
	
	public void OnOption(){
		NOptionDialog.Singleton().Show();
	}
	
	public void OnFinish(){
		NFinishDialog.Singleton().Show();
	}
	
	public void OnClose(){
		Hide();
	}
	
	/// <summary>
	/// The menu closes before the story gets the new speed, so play resumes with it at once.
	/// </summary>
	private void SendOption( GuiCommunicator.OptionMessage option ){
		Hide();
		StoryHandler.Singleton().OnReceiveMessage( this, option );
	}
}
