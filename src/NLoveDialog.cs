using UnityEngine;

/// <summary>
/// Shows the love score against the score the branch needs; a press closes it.
/// </summary>
internal class NLoveDialog : MonoBehaviour{
	
	//
	// member
	//
	private static NLoveDialog _Instance;
	
	public GameObject NguiObject;
	public UILabel NguiLabel;
	
	//
	// SINGLETON
	//
	public static NLoveDialog Singleton(){
		
		if( _Instance == null ){
			_Instance = FindObjectOfType(typeof(NLoveDialog)) as NLoveDialog;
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
	/// int.MinValue is GameConfig's score when the server sent none: nothing is shown then.
	/// </summary>
	public void Show( int score, int branchScore ){
		if( score == int.MinValue )
			return;
		
		NguiLabel.text = score + "/" + branchScore;
		NguiObject.SetActive(true);
	}
	
	public bool IsShowing(){
		return NguiObject.activeSelf;
	}
	
	public void OnPress( bool isDown ){
		if( isDown )
			Hide();
	}
	
	private void Hide(){
		NguiObject.SetActive(false);
	}
}
