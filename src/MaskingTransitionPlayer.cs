using UnityEngine;

/// <summary>
/// The scene's opening and closing transition: a full-screen mask that fades away on Open and
/// fades in to cover the scene on Close.
/// </summary>
public class MaskingTransitionPlayer : MonoBehaviour
{
	/// <summary>
	/// Seconds a transition takes; the story waits as long before it leaves the scene.
	/// </summary>
	const float DURATION = 0.3f;
	static MaskingTransitionPlayer _Instance;
	public UISprite MaskSprite;
	float _Target;

	public static MaskingTransitionPlayer Singleton()
	{
		if( _Instance == null ) {
			_Instance = FindObjectOfType(typeof(MaskingTransitionPlayer)) as MaskingTransitionPlayer;
		}
		return _Instance;
	}

	/// <summary>
	/// Starts from a covered scene and uncovers it.
	/// </summary>
	public void Open()
	{
		MaskSprite.gameObject.SetActive(true);
		MaskSprite.alpha = 1f;
		_Target = 0f;
	}

	/// <summary>
	/// Covers the scene from where the mask is now.
	/// </summary>
	public void Close()
	{
		MaskSprite.gameObject.SetActive(true);
		_Target = 1f;
	}

	void Update()
	{
		if( !MaskSprite.gameObject.activeSelf ) { return; }
		float step = Time.deltaTime / DURATION;
		if( MaskSprite.alpha < _Target ) {
			MaskSprite.alpha = Mathf.Min(MaskSprite.alpha + step, _Target);
		} else {
			MaskSprite.alpha = Mathf.Max(MaskSprite.alpha - step, _Target);
		}
		if( MaskSprite.alpha <= 0f ) {
			MaskSprite.gameObject.SetActive(false);
		}
	}
}
