/*
 * Draws the mega turret's two centred reticle circles, each tinted white with the given opacity.
 * As alpha rises from 0 to 1, the large circle shrinks from 805 to 5 pixels while the small one
 * grows from 150 to 500 pixels.
 */
using UnityEngine;

public class PLMegaTurretHUD : PLTurretHUD
{
	protected override void OnGUI()
	{
		base.OnGUI();
	}

	private void DrawLargeCircle(PLMegaTurret megaTurret, float alpha, float opacity)
	{
		float size = (1f - alpha) * 800f + 5f;
		Color color = new Color(1f, 1f, 1f, opacity);
		Rect rect = new Rect(Screen.width * 0.5f - size * 0.5f, Screen.height * 0.5f - size * 0.5f, size, size);
		Graphics.DrawTexture(rect, PLGlobal.Instance.MainTurret_LargeCircleTexture, new Rect(0f, 0f, 1f, 1f), 0, 0, 0, 0, color);
	}

	private void DrawSmallCircle(PLMegaTurret megaTurret, float alpha, float opacity)
	{
		float size = alpha * 350f + 150f;
		Color color = new Color(1f, 1f, 1f, opacity);
		Rect rect = new Rect(Screen.width * 0.5f - size * 0.5f, Screen.height * 0.5f - size * 0.5f, size, size);
		Graphics.DrawTexture(rect, PLGlobal.Instance.MainTurret_SmallCircleTexture, new Rect(0f, 0f, 1f, 1f), 0, 0, 0, 0, color);
	}
}
