/*
 * Animates a decorative planet display. Three stacked full-screen textures turn with velocities
 * that random-walk within [-1, 1], scaled to at most 250, 150 and 50 degrees per second. Eight
 * pump labels show random readings near 100. Update does nothing until SetupUI has created the
 * textures.
 */
using UnityEngine;

public class PLGeothermalPlanetScreen : PLUIScreen
{
	private UITexture Circle1;

	private UITexture Circle2;

	private UITexture Circle3;

	/// <summary>
	/// Eight labels laid out in four columns of two.
	/// </summary>
	private UILabel[] PumpLabels;

	/// <summary>
	/// The velocities start at 0, so the circles begin at rest.
	/// </summary>
	private float Circle1Vel;

	private float Circle2Vel;

	private float Circle3Vel;

	protected override void SetupUI()
	{
		base.SetupUI();
		Circle1 = CreateTexture(PLGlobal.Instance.GeothermalImages[0], Vector3.zero, new Vector2(512f, 512f), UI_White, MyRootPanel.transform, UIWidget.Pivot.Center);
		Circle2 = CreateTexture(PLGlobal.Instance.GeothermalImages[1], Vector3.zero, new Vector2(512f, 512f), UI_White, MyRootPanel.transform, UIWidget.Pivot.Center);
		Circle3 = CreateTexture(PLGlobal.Instance.GeothermalImages[2], Vector3.zero, new Vector2(512f, 512f), UI_White, MyRootPanel.transform, UIWidget.Pivot.Center);
		PumpLabels = new UILabel[8];
		for (int i = 0; i < 2; i++)
		{
			// The two rows sit at y -180 and -200. Later loops pick the row with index % 2, so
			// even indices get -180.
			PumpLabels[i] = CreateLabel(string.Empty, new Vector3(-250f, -180f + i * -20f), 13, UI_White, MyRootPanel.transform, UIWidget.Pivot.TopLeft);
		}
		for (int j = 2; j < 4; j++)
		{
			PumpLabels[j] = CreateLabel(string.Empty, new Vector3(-110f, -180f + (j % 2) * -20f), 13, UI_White, MyRootPanel.transform, UIWidget.Pivot.TopLeft);
		}
		for (int k = 4; k < 6; k++)
		{
			PumpLabels[k] = CreateLabel(string.Empty, new Vector3(30f, -180f + (k % 2) * -20f), 13, UI_White, MyRootPanel.transform, UIWidget.Pivot.TopLeft);
		}
		for (int l = 6; l < 8; l++)
		{
			PumpLabels[l] = CreateLabel(string.Empty, new Vector3(170f, -180f + (l % 2) * -20f), 13, UI_White, MyRootPanel.transform, UIWidget.Pivot.TopLeft);
		}
	}

	public override bool UIIsSetup()
	{
		return base.UIIsSetup() && Circle1 != null;
	}

	public override void Update()
	{
		base.Update();
		if (!UIIsSetup())
		{
			return;
		}
		// Each frame adds velocity × scale × deltaTime degrees about z; a velocity of 1 turns
		// Circle1 at 250 degrees per second.
		Circle1.transform.localRotation *= Quaternion.Euler(0f, 0f, Circle1Vel * 250f * Time.deltaTime);
		Circle2.transform.localRotation *= Quaternion.Euler(0f, 0f, Circle2Vel * 150f * Time.deltaTime);
		Circle3.transform.localRotation *= Quaternion.Euler(0f, 0f, Circle3Vel * 50f * Time.deltaTime);
		// Each step is the product of two random values times deltaTime. The clamp below keeps the
		// velocity within [-1, 1].
		Circle1Vel += Random.Range(-1f, 1f) * Random.Range(0f, 1f) * Time.deltaTime;
		Circle2Vel += Random.Range(-1f, 1f) * Random.Range(0f, 1f) * Time.deltaTime;
		Circle3Vel += Random.Range(-1f, 1f) * Random.Range(0f, 1f) * Time.deltaTime;
		Circle1Vel = Mathf.Clamp(Circle1Vel, -1f, 1f);
		Circle2Vel = Mathf.Clamp(Circle2Vel, -1f, 1f);
		Circle3Vel = Mathf.Clamp(Circle3Vel, -1f, 1f);
		for (int i = 0; i < PumpLabels.Length; i++)
		{
			// The integer Random.Range excludes its upper bound, so each label rerolls with a 2%
			// chance per frame, or at once while it is still empty after setup.
			if (Random.Range(0, 100) < 2 || PumpLabels[i].text == string.Empty)
			{
				// Subtracts 7 times the product of three uniform values, giving readings from 93
				// to 100 that cluster near 100. For example, 100 - 7 × 0.125 = 99.125 shows as
				// "99".
				PumpLabels[i].text = "P" + (i + 1) + ": " + (100f - Random.Range(0f, 7f) * Random.Range(0f, 1f) * Random.Range(0f, 1f) * Random.Range(0f, 1f)).ToString("0");
			}
		}
	}
}
