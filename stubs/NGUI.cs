// Stand-in for the NGUI widget kit: the widgets that the game's code uses (UIWidget, UILabel,
// UISprite), keeping the text, sprite name, colour and depth that the game sets, so that the player
// can print the screen. Nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public int depth;
	public int width = 100;
	public int height = 100;
	public Pivot pivot = Pivot.Center;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public UIAtlas atlas = new UIAtlas();
}

public class UIAtlas
{
	public Material spriteMaterial = new Material();
}
