/*
 * Shows a modal IMGUI error window for a GameError.Item over a dimmed full-screen backdrop, with a
 * retry button when the error allows it and a finish button. Show and Hide flip a flag that OnGUI
 * checks every frame. They also set NMaskDialog.IsShown, which NMaskDialog.Update copies onto its
 * NGUI mask. Pressing finish runs the error's finish action, hides the window and sends an
 * ErrorMessage with IsFinishing set to StoryHandler.
 */
using UnityEngine;

using Melvemex;

public class ErrorDialog : MonoBehaviour{
	
	//
	// property
	//
	public GUISkin ErrorSkin;
	
	//
	// member
	//
	private static ErrorDialog _Instance;
	
	private Rect _WindowRect;
	private bool _IsShown = false;
	private GameError.Item _Error;
	
	//
	// SINGLETON
	//
	public static ErrorDialog Singleton(){
		
		if( _Instance == null ){
			_Instance = FindObjectOfType(typeof(ErrorDialog)) as ErrorDialog;
		}
		return _Instance;
	}

	
	//
	// member
	//	
	private void Start(){
	}
	
	public void Show( GameError.Item error ){
		if( !_IsShown ){
			_IsShown = true;
		}
		// Centres a window half the screen in each dimension, so 1280x720 gives (320, 180, 640,
		// 360); it is recomputed on every Show, so the current screen size is used.
		_WindowRect = new Rect( Screen.width/4, Screen.height/4, Screen.width/2, Screen.height/2 );
		
		_Error = error;
		
		NMaskDialog.IsShown = true;
	}
	
	public void Hide(){
		if( _IsShown ){
			_IsShown = false;
		}
		NMaskDialog.IsShown = false;
	}
	
	private void OnGUI(){
		if( !_IsShown )
			return;
		
		GuiDrawBackMask();
		_WindowRect = GUI.ModalWindow( 0, _WindowRect, DrawComponents, string.Empty, ErrorSkin.window );
	}

	
	private void DrawComponents( int wid ){
		
		GuiConfig gui = GuiConfig.Singleton();
		
		int height = gui.ButtonHeight;
		int width = gui.ButtonWidth * 2;
		int space = gui.Space;
		
		// These sizes come from GuiConfig and stay zero until its FitDisplay has run.
		ErrorSkin.label.fontSize = gui.FontSize;
		ErrorSkin.button.fontSize = gui.MiniFontSize;
		
		// When Debuggable reports ASCII-only output, the English error text and button labels
		// replace the Japanese ones.
		string errorString = _Error.ForJapanese;
		string retryString = "リトライ";
		string finishString = "終了";
		if( Debuggable.Singleton().IsAsciiCodeOnly ){
			errorString = _Error.ForEnglish;
			retryString = "Retry";
			finishString = "Finish";
		}
		
		GuiCommunicator.ErrorMessage msg = new GuiCommunicator.ErrorMessage();
		
		GUI.Label( new Rect(_WindowRect.width/8, _WindowRect.height/4, _WindowRect.width*3/4, _WindowRect.height*1/2),
			errorString, ErrorSkin.label);
		
		// When the error disallows retry, the button is not drawn at all; after the retry action
		// runs, the window hides.
		if( _Error.IsEnableRetry() && GUI.Button( new Rect( space, _WindowRect.height-space-height, width, height), retryString, ErrorSkin.button) ){
			_Error.InvokeRetry();
			Hide();
		}
		
		// Hide runs before StoryHandler gets the message, so the mask flag is already cleared when
		// the story reacts.
		if( GUI.Button( new Rect( _WindowRect.width-width-space, _WindowRect.height-space-height, width, height), finishString, ErrorSkin.button) ){
			_Error.InvokeFinish();
			msg.IsFinishing = true;
			Hide();
			StoryHandler story = StoryHandler.Singleton();
			story.OnReceiveMessage( this, msg);
		}
	}
	
	public void GuiDrawBackMask(){
		Color color = GUI.backgroundColor;
		GUI.backgroundColor = new Color( 0, 0, 0, 0.5f );
		
		// The full-screen button is drawn only for its half-transparent black background and its
		// click result is ignored; the previous background colour is restored afterwards.
		GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty, ErrorSkin.box);
		GUI.backgroundColor = color;
	}
}
