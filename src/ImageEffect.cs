/*
 * Shows one article image through a GUITexture and animates it. Setup walks the image's units:
 * each ActFix unit loads the texture, places and sizes it, and may also start a shake, move or
 * swap animation with its own step count. Update runs every frame. It advances _Step by elapsed
 * time at 30 steps per second, then applies a decaying shake, an eased move, or a looping
 * cross-fade between two textures. Shake and move offsets are always applied relative to
 * _OriginPosition. Reset and Clear restore the origin position and texture.
 */
using UnityEngine;
using Calbezo4b;

class ImageEffect : MonoBehaviour
{
	private const float SHAKE_STEP_MAX = 60.0f;
	private const float MOVE_STEP_MAX = 90.0f;
	private const float FRAME_PER_SEC = 30.0f;
	/// <summary>
	/// Length of the running animation in steps. Setup sets it for each animation type, and Reset
	/// leaves it unchanged.
	/// </summary>
	private float StepMax = 1.0f;
	/// <summary>
	/// Elapsed animation steps. This value is never clamped, so rate logic in Update clamps
	/// instead.
	/// </summary>
	private float _Step = 0.0f;
	private Vector3 _OriginPosition;
	private Vector3 _DestinationPosition;
	private ActMove _Move = null;
	private ActShake _Shake = null;
	private Texture _OriginTexture;
	private Texture _DestinationTexture;
	private ActSwap _Swap = null;
	
	private Texture EffectTexture
	{
		get
		{
			return GetComponent<GUITexture>().texture;
		}
		set
		{
			GetComponent<GUITexture>().texture = value;
		}
	}
	
	/// <summary>
	/// Only the alpha varies; the RGB tint stays fixed at 0.5 grey.
	/// </summary>
	private float EffectAlpha
	{
		set
		{
			GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, value);
		}
	}
	
	private void Start()
	{
	}
	
	/// <summary>
	/// True while a shake or move still has steps left. A swap alone never reports active, because
	/// it loops.
	/// </summary>
	public bool IsActive()
	{
		return (_Move != null || _Shake != null) && (_Step < StepMax);
	}
	
	private void Reset()
	{
		_Move = null;
		_Shake = null;
		_Swap = null;
		transform.localPosition = _OriginPosition;
		EffectTexture = _OriginTexture;
		_Step = 0.0f;
	}
	
	private void Clear()
	{
		_OriginTexture = null;
		_DestinationTexture = null;
		Reset();
	}
	
	public void Setup(ArticleImage image)
	{
		if (image == null)
		{
			Clear();
			return;
		}
		
		// Hitting the unit that is already animating stops the scan. This means calling Setup
		// again with the same image keeps the running animation instead of restarting it.
		foreach (Unit unit in image.Units)
		{
			if (unit.Equals(_Shake) || unit.Equals(_Move) || unit.Equals(_Swap))
				break;
			
			if (unit is ActFix)
			{
				// Every ActFix unit starts from a cleared state, so the last ActFix before any
				// break decides the result.
				Clear();
				TextureManager tm = TextureManager.Singleton();
				_OriginTexture = tm.Get(image.Name);
				EffectTexture = _OriginTexture;
				// With no texture, the unit is skipped after Clear, leaving nothing shown or
				// animated.
				if (EffectTexture == null)
					continue;
				
				ActFix act = unit as ActFix;
				float z = -90.0f + (int)act.Far;
				// Default anchor is the centre (0.5, 0.5); the anchor checks below move x or y to
				// 0, 0.25, 0.75 or 1.
				Vector3 position = new Vector3(0.5f, 0.5f, z);
				if (act.Origin == AnchorType.MORE_TOP)
					position.y = 1.0f;
				if (act.Origin == AnchorType.TOP)
					position.y = 0.75f;
				if (act.Origin == AnchorType.BOTTOM)
					position.y = 0.25f;
				if (act.Origin == AnchorType.MORE_BOTTOM)
					position.y = -0.0f;
				if (act.Origin == AnchorType.MORE_LEFT)
					position.x = -0.0f;
				if (act.Origin == AnchorType.LEFT)
					position.x = 0.25f;
				if (act.Origin == AnchorType.RIGHT)
					position.x = 0.75f;
				if (act.Origin == AnchorType.MORE_RIGHT)
					position.x = 1.0f;
				_OriginPosition = position;
				transform.localPosition = position;
				
				transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
				EffectAlpha = 1.0f;
				
				Vector3 adjust = GuiConfig.Singleton().GetAdjustScale();
				Rect rect = GuiConfig.Singleton().BackgroundRect;
				if (act.WidthScale == 0.0f
				 && act.HeightScale == 0.0f)
				{ // original size
					transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
					GetComponent<GUITexture>().pixelInset =
						new Rect(-EffectTexture.width / 2,
										 -EffectTexture.height / 2,
										 EffectTexture.width,					
										 EffectTexture.height);
				}
				else if (act.WidthScale == 0.0f)
				{ // 画像アスペクト比固定でHeightScaleのサイズを求める (手抜き…
					// Width follows the texture aspect, corrected for the background rect's
					// aspect. For example, a 400x200 texture on an 800x600 rect with HeightScale
					// 0.5 gives w = 2 * 0.75 * 0.5 = 0.75.
					float w = 1.0f * EffectTexture.width / EffectTexture.height
						* (rect.height / rect.width) * act.HeightScale;
					transform.localScale = new Vector3(w * adjust.x, act.HeightScale * adjust.y, 0.0f);
					GetComponent<GUITexture>().pixelInset = new Rect(0, 0, 0, 0);
				}
				else if (act.HeightScale == 0.0f)
				{ // 画像アスペクト比固定でWidthScaleのサイズを求める (手抜き…
					// Mirror of the case above: height is derived from WidthScale and the two
					// aspect ratios.
					float h = 1.0f * EffectTexture.height / EffectTexture.width
						* (rect.width / rect.height) * act.WidthScale;
					transform.localScale = new Vector3(act.WidthScale * adjust.x, h * adjust.y, 0.0f);
					GetComponent<GUITexture>().pixelInset = new Rect(0, 0, 0, 0);
				}
				else
				{ // 指定値のサイズ
					transform.localScale = new Vector3(act.WidthScale * adjust.x, act.HeightScale * adjust.y, 0.0f);
					GetComponent<GUITexture>().pixelInset = new Rect(0, 0, 0, 0);
				}
				
				if (unit is ActShake)
				{
					_Shake = unit as ActShake;
					StepMax = SHAKE_STEP_MAX;
				}
				else if (unit is ActMove)
				{
					_Move = unit as ActMove;
					Vector3 dest_pos = new Vector3(0.5f, 0.5f, z);
					if (_Move.Destination == AnchorType.MORE_TOP)
						dest_pos.y = 1.0f;
					if (_Move.Destination == AnchorType.TOP)
						dest_pos.y = 0.75f;
					if (_Move.Destination == AnchorType.BOTTOM)
						dest_pos.y = 0.25f;
					if (_Move.Destination == AnchorType.MORE_BOTTOM)
						dest_pos.y = -0.0f;
					if (_Move.Destination == AnchorType.MORE_LEFT)
						dest_pos.x = -0.0f;
					if (_Move.Destination == AnchorType.LEFT)
						dest_pos.x = 0.25f;
					if (_Move.Destination == AnchorType.RIGHT)
						dest_pos.x = 0.75f;
					if (_Move.Destination == AnchorType.MORE_RIGHT)
						dest_pos.x = 1.0f;
					_DestinationPosition = dest_pos;
					StepMax = MOVE_STEP_MAX;
				}
				else if (unit is ActSwap)
				{
					_Swap = unit as ActSwap;
					_OriginTexture = EffectTexture;
					_DestinationTexture = tm.Get(_Swap.SubName);
					// One swap cycle spans both frame counts. Update wraps _Step around this
					// length, so the swap repeats.
					StepMax = _Swap.MainFrame + _Swap.SubFrame;
				}
			}
		}
		// Applies the first animation pose at once rather than waiting for the next frame.
		Update();
	}
	
	private void MoveDelta(float x, float y)
	{
		Vector3 new_position = _OriginPosition;
		new_position.x += x;
		new_position.y += y;
		transform.localPosition = new_position;
	}
	
	private void Update()
	{
		// rate runs from 0 to 1 over StepMax steps and then holds at 1.
		float rate = _Step / StepMax;
		if (rate > 1.0f)
			rate = 1.0f;
		
		if (_Shake != null)
		{
			// Gives four full oscillations, damped by (1 - rate²) so the offset reaches zero at
			// rate 1.
			float delta = 0.05f * Mathf.Sin(Mathf.PI * 8.0f * rate) * (1.0f - rate * rate);
			if (_Shake.Direction == DirectionType.HORIZONTAL)
			{
				MoveDelta(delta, 0.0f);
			}
			else if (_Shake.Direction == DirectionType.VERTICAL)
			{
				MoveDelta(0.0f, delta);
			}
			_Step += DeltaStep();
		}
		
		if (_Move != null)
		{
			// Squared sine easing. At rate 0.5 the factor is sin(π/4)² = 0.5, so the image sits
			// halfway between origin and destination.
			float degree = Mathf.Sin(Mathf.PI * rate / 2.0f);
			Vector3 delta = (_DestinationPosition - _OriginPosition) * degree * degree;
			MoveDelta(delta.x, delta.y);
			_Step += DeltaStep();
		}
		
		if (_Swap != null)
		{
			// r is _Step modulo the cycle length, which makes the swap loop forever.
			float r = _Step - Mathf.Floor(_Step / StepMax) * StepMax;
			// Starts at 1.1 and subtracts Gaussian dips of width 2 steps at 0, MainFrame and the
			// cycle end, then clamps to 0..1. With MainFrame 30 and SubFrame 30, a is about 0.1 at
			// r = 0 or 30 and 1 at r = 15.
			float a = 1.1f;
			float[] param = {0.0f, _Swap.MainFrame, StepMax};
			foreach (float c in param)
			{
				float d = r - c;
				float w = 2.0f;
				float alpha = Mathf.Exp(-d * d / (w * w));
				a -= alpha;
			}
			if (a > 1.0f)
				a = 1.0f;
			if (a < 0.0f)
				a = 0.0f;			
			EffectAlpha = a;
			
			// The texture changes at r = MainFrame, while alpha is near its dip, which hides the
			// switch.
			if (r < _Swap.MainFrame)
			{
				EffectTexture = _OriginTexture;
			}
			else
			{
				EffectTexture = _DestinationTexture;
			}
			
			_Step += DeltaStep();
		}
	}
	
	private float DeltaStep()
	{
		// Converts seconds to 30-per-second steps, capping a frame at 0.1 s (3 steps). At 60 fps
		// this gives about 0.5 steps per frame.
		return Mathf.Min(Time.deltaTime, 0.1f) * FRAME_PER_SEC;
	}
}
