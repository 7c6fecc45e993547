// Replaces NGUI (2.x) widgets; not NGUI. They hold what the scripts set (text, sprite, colour,
// texture); nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public void MakePixelPerfect()
    {
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public Color effectColor = new Color(0, 0, 0, 1);
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public class UISlicedSprite : UISprite
{
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}
