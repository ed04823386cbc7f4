using UnityEngine;

/// <summary>
/// Hides everything outside the UIRoot's manual design area with four border sprites: a top and
/// bottom strip and a left and right strip, each placed on one edge of that area.
/// </summary>
public class CameraMask : MonoBehaviour {



	public Texture2D _maskTexture;
  	public Texture2D _maskTexture1;
   	public Texture2D _maskTexture2;
	public UIRoot _UIRoot;
	


	void  Start  (){
		Sprite mySprte = Sprite.Create (_maskTexture, new Rect (0,0,16,16), new Vector2 (0,0));
		Sprite mySprte1 = Sprite.Create (_maskTexture1, new Rect (0,0,800,200), new Vector2 (0,0));
		Sprite mySprte2 = Sprite.Create (_maskTexture2, new Rect (0,0,200,800), new Vector2 (0,0));

		GameObject newObj0 = new GameObject ();
		GameObject newObj1 = new GameObject ();
		GameObject newObj2 = new GameObject ();
		GameObject newObj3 = new GameObject ();
		
		newObj0.AddComponent<UI2DSprite> ().sprite2D = mySprte1;
		newObj1.AddComponent<UI2DSprite> ().sprite2D = mySprte1;
		newObj2.AddComponent<UI2DSprite> ().sprite2D = mySprte2;
		newObj3.AddComponent<UI2DSprite> ().sprite2D = mySprte2;
		

		// Each pivot faces the design area, so the sprite grows outward from its edge. For
		// example, the top strip's bottom edge sits on y = h/2 and the strip extends upward.
		newObj0.GetComponent<UIWidget> ().pivot = UIWidget.Pivot.Bottom;
		newObj1.GetComponent<UIWidget> ().pivot = UIWidget.Pivot.Top;
		newObj2.GetComponent<UIWidget> ().pivot = UIWidget.Pivot.Right;
		newObj3.GetComponent<UIWidget> ().pivot = UIWidget.Pivot.Left;

		newObj0.transform.parent = _UIRoot.transform;
		newObj1.transform.parent = _UIRoot.transform;
		newObj2.transform.parent = _UIRoot.transform;
		newObj3.transform.parent = _UIRoot.transform;

		// Half of manualWidth and manualHeight give the edge positions. A 1280x720 area puts the
		// strips at x = ±640 and y = ±360.
		float w = _UIRoot.GetComponent<UIRootScale> ().manualWidth;
		float h = _UIRoot.GetComponent<UIRootScale> ().manualHeight;
		// Negative local z places the masks in front of other content at z = 0.
		float fz = - 10;
		newObj0.transform.localPosition = new Vector3 (0, h / 2, fz);
		newObj1.transform.localPosition = new Vector3 (0, -1 * h / 2, fz);
		newObj2.transform.localPosition = new Vector3 (-1 * w / 2, 0, fz);
		newObj3.transform.localPosition = new Vector3 (w / 2, 0, fz);

		
		newObj0.transform.localScale = new Vector3 (800, 200, 0);
		newObj1.transform.localScale = new Vector3 (800, 200, 0);
		newObj2.transform.localScale = new Vector3 (200, 800, 0);
		newObj3.transform.localScale = new Vector3 (200, 800, 0);

		newObj0.name = "MaskTop";
		newObj1.name = "MaskBottom";
		newObj2.name = "MaskLeft";
		newObj3.name = "MaskRight";
	}
}
