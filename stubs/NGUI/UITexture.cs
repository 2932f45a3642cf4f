// Stand-in for NGUI's UITexture: a widget showing a whole texture (mainTexture, kept as state).
public class UITexture : UIBasicSprite
{
}
