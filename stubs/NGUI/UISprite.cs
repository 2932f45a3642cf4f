// Stand-in for NGUI's UISprite: a widget showing a named sprite of an atlas (kept as state).
public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName;
}
