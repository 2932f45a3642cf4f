using UnityEngine;

/// <summary>
/// Helpers for the popup pictures (mission and ship-select images, loaded from Resources): the rect
/// a picture takes on screen and the picture last loaded, held in TextureWrapper.
/// </summary>
public class PLUIMissionPopup
{
	public class Wrapper
	{
		public Texture texture;
	}

	/// <summary>
	/// The picture loaded by the last GetFillScreenPix call.
	/// </summary>
	public static Wrapper TextureWrapper = new Wrapper();

	private static string s_LoadedResourcePath;

	/// <summary>
	/// Computes the largest rect of the given aspect (width:height) that fits inArea, scaled by
	/// inScale, centred in inArea and rounded to whole multiples of inPixelStep pixels, and loads
	/// the picture at inResourcePath into TextureWrapper (kept while the path stays the same).
	/// Returns true while there is no picture to draw, false once it can be drawn.
	/// </summary>
	public static bool GetFillScreenPix(Vector2 inArea, Vector2 inAspect, out Rect outRect, float inScale, int inPixelStep, string inResourcePath)
	{
		float width = Mathf.Min(inArea.x, inArea.y * inAspect.x / inAspect.y) * inScale;
		float height = width * inAspect.y / inAspect.x;
		int step = Mathf.Max(1, inPixelStep);
		width = Mathf.RoundToInt(width / step) * step;
		height = Mathf.RoundToInt(height / step) * step;
		outRect = new Rect((inArea.x - width) * 0.5f, (inArea.y - height) * 0.5f, width, height);
		if (s_LoadedResourcePath != inResourcePath)
		{
			s_LoadedResourcePath = inResourcePath;
			TextureWrapper.texture = Resources.Load<Texture>(inResourcePath);
		}
		return TextureWrapper.texture == null;
	}
}
