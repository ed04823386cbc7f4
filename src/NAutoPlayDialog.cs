/*
 * Shows an NGUI button for the auto-play speed held in a GuiCommunicator.OptionMessage. Each press
 * advances the option to its next auto speed, passes it to StoryHandler and swaps the sprite to
 * match. While the object is active, Update pulses the sprite's brightness. Show must run before
 * OnPress, because OnPress uses the stored option.
 */
using UnityEngine;

internal class NAutoPlayDialog : MonoBehaviour{
	
	//
	// property
	//
	private enum Speed{
		/// <summary>
		/// The member names become sprite names through ToString, so they must match entries in the
		/// sprite atlas.
		/// </summary>
		autoplay_1, autoplay_2, autoplay_3
	};
	
	const int FRAME_LIMIT = 360;
	
	//
	// member
	//
	private static NAutoPlayDialog _Instance;
	
	private GuiCommunicator.OptionMessage _Option;
	private int _Frame;
	
	public GameObject NguiObject;
	public UISprite SpeedSprite;
	
	//
	// SINGLETON
	//
	public static NAutoPlayDialog Singleton(){
		
		if( _Instance == null ){
			_Instance = FindObjectOfType(typeof(NAutoPlayDialog)) as NAutoPlayDialog;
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
	
	public void Show( GuiCommunicator.OptionMessage option ){
		_Option = option;
		SelectSpeedImage();
	}
	
	public void Hide(){
		NguiObject.SetActive(false);
	}
	
	public void OnPress(){
		StoryHandler story = StoryHandler.Singleton();
		
		_Option.ChangeNextAuto();
		story.OnReceiveMessage( this, _Option );
		SelectSpeedImage();
		VLLogUtil.Log(_Option.CurrentSpeed);
	}
	
	private void SelectSpeedImage(){
		NguiObject.SetActive(true);
		
		// A speed other than these three leaves the current sprite unchanged.
		if( _Option.CurrentSpeed == GuiCommunicator.Speed.AutoLow){
			SpeedSprite.spriteName = Speed.autoplay_1.ToString();
		}else if(_Option.CurrentSpeed == GuiCommunicator.Speed.AutoNormal){
			SpeedSprite.spriteName = Speed.autoplay_2.ToString();
		}else if(_Option.CurrentSpeed == GuiCommunicator.Speed.AutoHigh){
			SpeedSprite.spriteName = Speed.autoplay_3.ToString();
		}
		
		UIButton b = SpeedSprite.gameObject.GetComponent<UIButton>();
		if( b != null){
				b.normalSprite = null;
		}
	}
	
	private void Update(){
		if( !NguiObject.activeSelf )
			return;
		
		// _Frame counts degrees, so brightness swings between 0.5 and 1.0 once every 120 frames
		// (360 / 3), about 4 seconds at 30 frames per second.
		float n = Mathf.Sin( _Frame * Mathf.PI / 180 );
		float color = n * 0.25f + 0.75f;
		SpeedSprite.color = new Color( color, color, color );
		_Frame += 3;
		_Frame %= FRAME_LIMIT;
	}
}
