using UnityEngine;

/// <summary>
/// Tells of a clear illustration and a secret story the server has released; a press closes it.
/// </summary>
internal class NSecretDialog : MonoBehaviour{
	
	//
	// member
	//
	private static NSecretDialog _Instance;
	
	public GameObject NguiObject;
	/// <summary>
	/// Atlas sprites named "clear_N" and "secret_N" after the numbers the server sends.
	/// </summary>
	public UISprite ClearSprite;
	public UISprite SecretSprite;
	
	//
	// SINGLETON
	//
	public static NSecretDialog Singleton(){
		
		if( _Instance == null ){
			_Instance = FindObjectOfType(typeof(NSecretDialog)) as NSecretDialog;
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
	/// Shows only the parts whose number is above 0, and nothing when neither is.
	/// </summary>
	public void Show( int clearDialogNumber, int secretDialogNumber ){
		if( clearDialogNumber <= 0 && secretDialogNumber <= 0 )
			return;
		
		ClearSprite.gameObject.SetActive( clearDialogNumber > 0 );
		ClearSprite.spriteName = "clear_" + clearDialogNumber;
		SecretSprite.gameObject.SetActive( secretDialogNumber > 0 );
		SecretSprite.spriteName = "secret_" + secretDialogNumber;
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
