using UnityEngine;
using Calbezo4b;

/// <summary>
/// The text board: the current text streams into its label a few characters a frame.
/// </summary>
internal class NTextDialog : MonoBehaviour{
	
	//
	// member
	//
	private static NTextDialog _Instance;
	
	private string _Text = string.Empty;
	// Characters shown so far; fractional, as a slow speed adds less than one a frame.
	private float _Shown;
	// Seconds the whole text has been shown.
	private float _Waited;
	
	public GameObject NguiObject;
	public UILabel NguiLabel;
	public UISprite NguiBackground;
	
	/// <summary>
	/// Characters a second.
	/// </summary>
	public float StreamSpeed;
	
	/// <summary>
	/// Seconds the whole text must stay before IsFullTextShown holds.
	/// </summary>
	public float StreamWait;
	
	//
	// property
	//
	/// <summary>
	/// The text area in screen pixels, origin top left; the board is centred on it in NGUI's
	/// coordinates, origin at the screen centre and y up.
	/// </summary>
	public Rect TextAreaOrigin{ set{
			Vector3 pos = NguiObject.transform.localPosition;
			pos.x = value.x + value.width/2 - Screen.width/2f;
			pos.y = Screen.height/2f - (value.y + value.height/2);
			NguiObject.transform.localPosition = pos;
		}
	}
	
	//
	// SINGLETON
	//
	public static NTextDialog Singleton(){
		
		if( _Instance == null ){
			_Instance = FindObjectOfType(typeof(NTextDialog)) as NTextDialog;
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
	
	/// <summary>
	/// Starts streaming the text from its first character; no text hides the board.
	/// </summary>
	public void Show( ArticleText text ){
		if( text == null ){
			HideSoon();
			return;
		}
		_Text = text.Text;
		_Shown = 0;
		_Waited = 0;
		NguiLabel.text = string.Empty;
		NguiObject.SetActive(true);
	}
	
	/// <summary>
	/// Puts the whole text in at once, without streaming.
	/// </summary>
	public void Write( string text ){
		_Text = text;
		_Shown = text.Length;
		_Waited = 0;
		NguiLabel.text = text;
	}
	
	public void HideSoon(){
		NguiObject.SetActive(false);
	}
	
	public bool IsShown(){
		return NguiObject.activeSelf;
	}
	
	/// <summary>
	/// True when the whole text was already shown; otherwise completes it and returns false, so a
	/// first press finishes the text and a second one moves on.
	/// </summary>
	public bool ShowFullText(){
		if( _Shown >= _Text.Length ){
			return true;
		}
		_Shown = _Text.Length;
		NguiLabel.text = _Text;
		return false;
	}
	
	public bool IsFullTextShown(){
		return _Shown >= _Text.Length && _Waited >= StreamWait;
	}
	
	public void SetBackgroundColor( Color color ){
		NguiBackground.color = color;
	}
	
	private void Update(){
		if( !NguiObject.activeSelf )
			return;
		
		if( _Shown < _Text.Length ){
			_Shown = Mathf.Min( _Shown + StreamSpeed * Time.deltaTime, _Text.Length );
			NguiLabel.text = _Text.Substring( 0, (int)_Shown );
			return;
		}
		_Waited += Time.deltaTime;
	}
}
