/*
 * Builds four UI2DSprite bars at startup and parents them to the UIRoot so they frame an area the
 * size of UIRootScale's manual width and height. Each bar is pivoted on its inner edge and placed
 * half a width or height from the centre, so it reaches outward past that border.
 */
using UnityEngine;

public class CameraMask : MonoBehaviour {



	public Texture2D _maskTexture;
  	public Texture2D _maskTexture1;
   	public Texture2D _maskTexture2;
	public UIRoot _UIRoot;
	


	void  Start  (){
		Sprite maskSprite = Sprite.Create (_maskTexture, new Rect (0,0,16,16), new Vector2 (0,0));
		// The rects require _maskTexture1 to be at least 800x200 and _maskTexture2 at least
		// 200x800 for Sprite.Create to succeed.
		Sprite horizontalSprite = Sprite.Create (_maskTexture1, new Rect (0,0,800,200), new Vector2 (0,0));
		Sprite verticalSprite = Sprite.Create (_maskTexture2, new Rect (0,0,200,800), new Vector2 (0,0));

		GameObject maskTop = new GameObject ();
		GameObject maskBottom = new GameObject ();
		GameObject maskLeft = new GameObject ();
		GameObject maskRight = new GameObject ();
		
		maskTop.AddComponent<UI2DSprite> ().sprite2D = horizontalSprite;
		maskBottom.AddComponent<UI2DSprite> ().sprite2D = horizontalSprite;
		maskLeft.AddComponent<UI2DSprite> ().sprite2D = verticalSprite;
		maskRight.AddComponent<UI2DSprite> ().sprite2D = verticalSprite;
		

		// UI2DSprite is a UIWidget, so this finds the sprite just added.
		maskTop.GetComponent<UIWidget> ().pivot = UIWidget.Pivot.Bottom;
		maskBottom.GetComponent<UIWidget> ().pivot = UIWidget.Pivot.Top;
		maskLeft.GetComponent<UIWidget> ().pivot = UIWidget.Pivot.Right;
		maskRight.GetComponent<UIWidget> ().pivot = UIWidget.Pivot.Left;

		maskTop.transform.parent = _UIRoot.transform;
		maskBottom.transform.parent = _UIRoot.transform;
		maskLeft.transform.parent = _UIRoot.transform;
		maskRight.transform.parent = _UIRoot.transform;

		float w = _UIRoot.GetComponent<UIRootScale> ().manualWidth;
		float h = _UIRoot.GetComponent<UIRootScale> ().manualHeight;
		float fz = - 10;
		// For example, with a manual size of 1280x720, the top bar's bottom edge sits at y=360 and
		// the right bar's left edge at x=640.
		maskTop.transform.localPosition = new Vector3 (0, h / 2, fz);
		maskBottom.transform.localPosition = new Vector3 (0, -1 * h / 2, fz);
		maskLeft.transform.localPosition = new Vector3 (-1 * w / 2, 0, fz);
		maskRight.transform.localPosition = new Vector3 (w / 2, 0, fz);

		
		// Scaling happens about the pivot, so the inner edges stay on the border.
		maskTop.transform.localScale = new Vector3 (800, 200, 0);
		maskBottom.transform.localScale = new Vector3 (800, 200, 0);
		maskLeft.transform.localScale = new Vector3 (200, 800, 0);
		maskRight.transform.localScale = new Vector3 (200, 800, 0);

		maskTop.name = "MaskTop";
		maskBottom.name = "MaskBottom";
		maskLeft.name = "MaskLeft";
		maskRight.name = "MaskRight";
	}
}
