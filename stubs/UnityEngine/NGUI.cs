// Stand-in for the NGUI widgets the scripts use (UIRoot, UIWidget, UISprite, UI2DSprite, UILabel,
// UIButton): components that keep what the scripts set. Presses reach scripts as NGUI sends
// them, by SendMessage("OnPress"/"OnClick") on the pressed object, which the host does.
using UnityEngine;

public class UIRoot : MonoBehaviour { }

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Pivot pivot { get; set; } = Pivot.Center;
	public Color color { get; set; } = Color.white;
	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
}

public class UISprite : UIWidget
{
	public string spriteName { get; set; }
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D { get; set; }
}

public class UILabel : UIWidget
{
	public string text { get; set; } = "";
}

public class UIButton : MonoBehaviour
{
	public string normalSprite { get; set; }
}
