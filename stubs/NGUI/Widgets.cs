// Replaces the NGUI widget library: the widgets (UIWidget, UILabel, UIBasicSprite, UISprite, UIPanel).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int depth;
	public int width = 100;
	public int height = 100;
	public float alpha = 1f;
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize;
	public int spacingX;
	public int spacingY;
}

public class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public Type type;
}

public class UISprite : UIBasicSprite
{
	public void SetDimensions(int w, int h) { width = w; height = h; }
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public int depth;
}
