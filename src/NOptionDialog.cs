/*
 * Lets the player change text speed, board colour and vibration on the story's own option object.
 * Show fills the label from StoryHandler.Singleton().Option. Each press handler changes that
 * object in place, sends it to StoryHandler.OnReceiveMessage, then refreshes the label from the
 * same object.
 */
using UnityEngine;

/// <summary>
/// Play options: text speed, text board colour and vibration. Each press changes the story's
/// options and sends them, so the change applies at once.
/// </summary>
internal class NOptionDialog : MonoBehaviour{
	
	//
	// property
	//
	// The first colour is the options' default board colour.
	private static readonly Color[] BOARD_COLORS = { new Color( 0, 0, 0, 0.5f ), new Color( 1, 1, 1, 0.5f ) };
	/// <summary>
	/// Each name matches the colour at the same index in BOARD_COLORS.
	/// </summary>
	private static readonly string[] BOARD_COLOR_NAMES = { "Black", "White" };
	
	//
	// member
	//
	private static NOptionDialog _Instance;
	
	public GameObject NguiObject;
	public UILabel NguiLabel;
	
	//
	// SINGLETON
	//
	public static NOptionDialog Singleton(){
		
		if( _Instance == null ){
			_Instance = FindObjectOfType(typeof(NOptionDialog)) as NOptionDialog;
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
		ShowValues( StoryHandler.Singleton().Option );
		NguiObject.SetActive(true);
	}
	
	public void Hide(){
		NguiObject.SetActive(false);
	}
	
	public void OnTextSpeed(){
		GuiCommunicator.OptionMessage option = StoryHandler.Singleton().Option;
		option.ChangeNextTextSpeed();
		SendOption( option );
	}
	
	public void OnBoardColor(){
		GuiCommunicator.OptionMessage option = StoryHandler.Singleton().Option;
		// Steps to the next colour in a ring. From black (0), the next index is (0+1)%2 = 1,
		// white; from white it wraps to 0. A colour in neither entry gives -1, so it becomes
		// black.
		option.BackBoardColor = BOARD_COLORS[(BoardColorIndex( option ) + 1) % BOARD_COLORS.Length];
		SendOption( option );
	}
	
	public void OnVibrate(){
		GuiCommunicator.OptionMessage option = StoryHandler.Singleton().Option;
		option.EnableVibrate = !option.EnableVibrate;
		SendOption( option );
	}
	
	private void SendOption( GuiCommunicator.OptionMessage option ){
		StoryHandler.Singleton().OnReceiveMessage( this, option );
		// The label is refreshed after sending, so it shows the values the story now holds.
		ShowValues( option );
	}
	
	private void ShowValues( GuiCommunicator.OptionMessage option ){
		NguiLabel.text = "Text speed: " + option.CurrentSpeedValue + " characters a second\n"
			+ "Board: " + BOARD_COLOR_NAMES[BoardColorIndex( option )] + "\n"
			+ "Vibrate: " + (option.EnableVibrate ? "On" : "Off");
	}
	
	private static int BoardColorIndex( GuiCommunicator.OptionMessage option ){
		// Returns -1 when the colour equals neither entry.
		return System.Array.IndexOf( BOARD_COLORS, option.BackBoardColor );
	}
}
