using UnityEngine;

public class PLEngine : MonoBehaviour
{
	// Token: 0x06002B74 RID: 11124 RVA: 0x0018E189 File Offset: 0x0018C389
	public float GetCurrentOutput()
	{
		// Output is OutputCurrent scaled by EngineRating; the target set below is not read in this
		// class.
		return this.OutputCurrent * this.EngineRating;
	}

	// Token: 0x06002B75 RID: 11125 RVA: 0x0018E198 File Offset: 0x0018C398
	public void SetOutputTarget(float inTarget)
	{
		this.OutputTarget = inTarget;
	}

	// Token: 0x04002E13 RID: 11795
	private float OutputTarget;

	// Token: 0x04002E14 RID: 11796
	private float OutputCurrent;

	// Token: 0x04002E15 RID: 11797
	private float EngineRating;

	// Token: 0x04002E16 RID: 11798
	private float PowerEfficiency;

	// Token: 0x04002E17 RID: 11799
	private float BaseEfficiency;

	// Token: 0x04002E18 RID: 11800
	private float OutputSoftLimit = 0.5f;

	// Token: 0x04002E19 RID: 11801
	private float OutputHardLimit = 1f;
}
