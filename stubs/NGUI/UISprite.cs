// Stand-in for NGUI's UISprite (no rendering): the atlas sprite's name.
public class UISprite : UIWidget
{
    public string spriteName;
}
