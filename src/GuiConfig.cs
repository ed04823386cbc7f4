/*
 * Holds layout values shared by the GUI code. Start sizes buttons and spacing from the screen
 * width. FitDisplay fits a background rectangle to the splash image's aspect ratio for the given
 * GameConfig, points every listed camera at that area, and derives the text area and three font
 * sizes from its height. Font sizes and these rectangles keep their defaults until FitDisplay
 * runs.
 */
using UnityEngine;


public class GuiConfig : MonoBehaviour
{
	//
	// property
	//
	public static GuiConfig Singleton(){
		if( _Instance == null ){
			_Instance = FindObjectOfType(typeof(GuiConfig)) as GuiConfig;
		}
		
		return _Instance;
	}
	public int BigFontSize{get; private set;}
	public int FontSize{get;private set;}
	public int MiniFontSize{get;private set;}
	
	public int ButtonHeight{get; private set;}
	public int ButtonWidth{get; private set;}
	public int CloseButtonSize{get; private set;}
	public int Space{get; private set;}
	public int Padding{get; private set;}
	
	public Rect TextAreaRect{get; set;}
	public Rect TextMaskRect{get; set;}
	public Rect BackgroundRect{get; private set;}
	public Rect CameraRect{get; private set;}
	public Camera[] Cameras;
	
	public Texture2D SplashImage;
	public Texture2D MaskImage;
	public Font DefaultFont;
	
	public Camera NguiCamera{get; private set;}
	
	//
	// member
	//
	private static GuiConfig _Instance;
	
	private void Start(){
		// Sizes are fractions of the screen width; a 1280-wide screen gives buttons of 128x64, a
		// close button of 76, space of 25 and padding of 38.
		ButtonWidth = (int)(Screen.width * 0.1);
		ButtonHeight = (int)(Screen.width * 0.05);
		CloseButtonSize = (int)(Screen.width * 0.06);
		Space = (int)(Screen.width * 0.02);
		Padding = (int)(Screen.width * 0.03);
		
		Application.targetFrameRate = 30;
		// A GameObject named camera_ngui with a Camera must exist when Start runs, or this line
		// throws.
		NguiCamera = GameObject.Find("camera_ngui").GetComponent<Camera>();
	}
	
	public void FitDisplay(Melvemex.GameConfig config){
		// select area
		Vector2 size = new Vector2( SplashImage.width, SplashImage.height );
		if( config.DisplayFit == Melvemex.GameConfig.DisplayFitCode.HEIGHT ){
			// HEIGHT keeps the full screen height and scales the width by the splash aspect; a
			// 1024x768 splash on 1280x720 gives width 960 and the rect (160, 0, 960, 720).
			float width = Screen.height * size.x / size.y;
			BackgroundRect = new Rect( (Screen.width - width)/2, 0, width, Screen.height );
		}
		else if( config.DisplayFit == Melvemex.GameConfig.DisplayFitCode.WIDTH ){
			// WIDTH keeps the full width and centres vertically; the derived height can exceed the
			// screen, which makes y negative.
			float height = Screen.width * size.y / size.x;
			BackgroundRect = new Rect( 0, (Screen.height - height)/2, Screen.width, height );
		}
		else if( config.DisplayFit == Melvemex.GameConfig.DisplayFitCode.WIDTH_HEIGHT
		    || config.DisplayFit == Melvemex.GameConfig.DisplayFitCode.DEFAULT ){
			BackgroundRect = new Rect( 0, 0, Screen.width, Screen.height );
		}
		// Converts to a normalised viewport rect, so the 960x720 example becomes (0.125, 0, 0.75,
		// 1); if DisplayFit matched no branch, the previous BackgroundRect is used.
		CameraRect = new Rect( BackgroundRect.xMin/Screen.width, BackgroundRect.yMin/Screen.height, BackgroundRect.width/Screen.width, BackgroundRect.height/Screen.height );
		
		foreach(Camera camera in Cameras){
			camera.rect = CameraRect;
		}
		
		
		// The text area is 1.1 times the background height wide and a quarter of it high, centred
		// horizontally on the background's bottom edge; height 720 gives 792x180 at (244, 540),
		// and TextMaskRect spans the full width on the same rows.
		int textWidth = (int)(BackgroundRect.height * 1.1f);
		int textHeight = (int)(BackgroundRect.height * 0.25f);
		TextAreaRect = new Rect( (Screen.width-textWidth)/2, BackgroundRect.yMax - textHeight, textWidth, textHeight );
		TextMaskRect = new Rect( 0, TextAreaRect.y, Screen.width, TextAreaRect.height );
		
		// Font sizes scale with the background height; 720 gives 50, 36 and 28.
		BigFontSize = (int)(BackgroundRect.height * 0.07f);
		FontSize = (int)(BackgroundRect.height * 0.05f);
		MiniFontSize = (int)(BackgroundRect.height * 0.04f);
		
		Melvemex.Log.Singleton().Info = "FontSize=" + FontSize + ", MiniFontSize=" + MiniFontSize;
	}
	
	/// <summary>
	/// Each axis is at least 1 and goes above 1 only when the background overflows the screen, as
	/// in a WIDTH fit taller than the screen; z is always zero.
	/// </summary>
	public Vector3 GetAdjustScale(){
		return new Vector3(
			Mathf.Max( 1, CameraRect.width ),
			Mathf.Max( 1, CameraRect.height ),
			0.0f
		);
	}

}
