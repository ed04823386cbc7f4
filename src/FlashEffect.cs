/*
 * Flashes the object by moving it between a visible and a hidden height, one position per frame
 * for twelve frames. After that it stays Done until Off resets it.
 */
using UnityEngine;

public class FlashEffect : MonoBehaviour
{
	const int STEP_MAX = 12;
	const float SHOW_Y = 0.5f;
	const float HIDE_Y = 1.5f;
	enum StepCode { Off, On, Done };
	static FlashEffect _Instance;
	StepCode _Step;
	int _StepCount;

	public static FlashEffect Singleton()
	{
		if( _Instance == null ) {
			_Instance = FindObjectOfType(typeof(FlashEffect)) as FlashEffect;
		}
		return _Instance;
	}

	public void On()
	{
		// Ignored in the Done state too, so Off must run before the flash can repeat.
		if (_Step != StepCode.Off) { return; }
		_Step = StepCode.On;
		_StepCount = 0;
	}

	public void Off()
	{
		_Step = StepCode.Off;
		SetY(HIDE_Y);
	}

	void Done()
	{
		if (_Step != StepCode.On) { return; }
		_Step = StepCode.Done;
	}

	void Update()
	{
		if (_Step == StepCode.On) {
			// Counts 2, 6 and 10 show the object for one frame each, so there are three flashes in
			// twelve frames.
			if (_StepCount % 4 == 2) {
				SetY(SHOW_Y);
			} else {
				SetY(HIDE_Y);
			} _StepCount++;
			if (_StepCount >= STEP_MAX) { Done(); }
		}
	}

	void SetY(float y)
	{
		Vector3 p = transform.position;
		p.y = y;
		transform.position = p;
	}
}
