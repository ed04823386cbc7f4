/*
 * Runs a finish menu on its own NGUI object. Show resets its vertical position and activates it.
 * The story and home buttons send a FinishMessage with destination SELECT or HOME to StoryHandler
 * and then hide, and a press on the object itself cancels. When the campaign story flag is set,
 * Start disables the story button and dims its background.
 */
using UnityEngine;
using Melvemex;
using Calbezo4b;

internal class NFinishDialog : MonoBehaviour{
	
	//
	// member
	//
	private static NFinishDialog _Instance;
	
	public GameObject NguiObject;
	
	//
	// property
	//
	private float _Y{ set{
			Vector3 pos = NguiObject.transform.localPosition;
			pos.y = value;
			NguiObject.transform.localPosition = pos;
		}
	}

	public bool IsShown(){
		return NguiObject.activeSelf;
	}
	
	//
	// SINGLETON
	//
	public static NFinishDialog Singleton(){
		
		if( _Instance == null ){
			_Instance = FindObjectOfType(typeof(NFinishDialog)) as NFinishDialog;
		}
		
		return _Instance;
	}

	
	//
	// member
	//
	public void Start(){
		// NguiObject is replaced with this component's own object, so hiding deactivates the
		// dialog itself.
		NguiObject = this.gameObject;
		// The instance must be cached before Hide, because FindObjectOfType does not return
		// components on inactive objects.
		Singleton();
		
		if(VLScriptPrefs.CampaignStoryFlag == true)
		{
			GameObject storyButton = GameObject.Find("button_story");
			// Both named objects must exist and be active at this point, or these lines throw.
			storyButton.GetComponent<UIButton>().enabled = false;
			GameObject background = GameObject.Find("StoryBackground");
			background.GetComponent<UISprite>().alpha = 0.4f;
		}
		
		Hide();
	}
	
	public void Show(){
		// Resets the local y to 0 on every Show.
		_Y = 0;
		NguiObject.SetActive(true);
	}
	
	public void Hide(){
		NguiObject.SetActive(false);
	}
	
	public void OnStory(){
		StoryHandler story = StoryHandler.Singleton();
		
		GuiCommunicator.FinishMessage msg = new GuiCommunicator.FinishMessage();
		msg.Destination = GuiCommunicator.FinishDestination.SELECT;
		
		story.OnReceiveMessage( this, msg );
		
		Hide();
	}
	
	public void OnHome(){
		StoryHandler story = StoryHandler.Singleton();
		
		GuiCommunicator.FinishMessage msg = new GuiCommunicator.FinishMessage();
		msg.Destination = GuiCommunicator.FinishDestination.HOME;
		
		story.OnReceiveMessage( this, msg );
		
		Hide();
	}
	
	public void OnCancel(){
		Hide();
	}
	
	/// <summary>
	/// NGUI calls this with true on press and false on release; only the press closes the menu.
	/// </summary>
	public void OnPress(bool isDown){
		if( isDown )
			OnCancel();
	}
}
