using UnityEngine;

/// <summary>
/// Full-screen blind over the story: fades or shutters the scene in (the blind goes away) or out
/// (the blind covers it) over a fixed number of frames.
/// </summary>
public class BlindEffect : MonoBehaviour
{
	public enum TypeCode { NONE, SHUTTER_IN, SHUTTER_OUT, FADE_IN, FADE_OUT };
	const int STEP_MAX = 15;
	static BlindEffect _Instance;
	public UISprite BlindSprite;
	TypeCode _Type;
	int _StepCount;

	public static BlindEffect Singleton()
	{
		if( _Instance == null ) {
			_Instance = FindObjectOfType(typeof(BlindEffect)) as BlindEffect;
		}
		return _Instance;
	}

	public void Start()
	{
		Singleton();
		Off();
	}

	/// <summary>
	/// Starts the effect from its beginning, also over one still running.
	/// </summary>
	public void On(TypeCode type)
	{
		_Type = type;
		_StepCount = 0;
		Draw();
	}

	public void Off()
	{
		_Type = TypeCode.NONE;
		BlindSprite.gameObject.SetActive(false);
	}

	public bool IsActive()
	{
		return _Type != TypeCode.NONE && _StepCount < STEP_MAX;
	}

	void Update()
	{
		if( IsActive() ) {
			_StepCount++;
			Draw();
		}
	}

	/// <summary>
	/// Cover runs 0 (scene seen) to 1 (scene hidden): a fade sets the blind's alpha, a shutter its
	/// height. An IN effect ends with the blind hidden, an OUT effect with it covering the scene.
	/// </summary>
	void Draw()
	{
		float t = (float)_StepCount / STEP_MAX;
		bool isIn = _Type == TypeCode.SHUTTER_IN || _Type == TypeCode.FADE_IN;
		float cover = isIn ? 1f - t : t;
		bool isFade = _Type == TypeCode.FADE_IN || _Type == TypeCode.FADE_OUT;

		BlindSprite.gameObject.SetActive(cover > 0f);
		BlindSprite.alpha = isFade ? cover : 1f;
		BlindSprite.transform.localScale = new Vector3(1f, isFade ? 1f : cover, 1f);
	}
}
