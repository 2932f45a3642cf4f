/*
 * Refills ship oxygen while IsAuxSystemActive(1) holds, at a rate scaled by this system's health
 * ratio, and records each frame's oxygen change, summing it over updateInterval seconds into a
 * scaled smoothed value before clamping the level to 0..1.
 */
using UnityEngine;

public class PLLifeSupportSystem : PLMainSystem
{
	public float OxygenLevelDelta;
	public float OxygenLevelDeltaSmooth;

	private float LastOxygenLevel;

	private bool firstAssignment;
	public float updateInterval;

    private float oxygen = 0f;

    private float timeleft;
	protected override void Start()
	{
		base.Start();
        timeleft = updateInterval;
    }

    protected override void Update()
	{
		base.Update();
		if (this.MyShipInfo != null)
		{
			if (this.MyShipInfo.IsAuxSystemActive(1))
			{
				// At full health and a refill rate of 1 this adds 0.01 per second.
				this.MyShipInfo.MyStats.OxygenLevel = this.MyShipInfo.MyStats.OxygenLevel + this.GetHealthRatio() * Time.deltaTime * this.MyShipInfo.MyStats.OxygenRefillRate * 0.01f;
			}
            this.OxygenLevelDelta = this.MyShipInfo.MyStats.OxygenLevel - this.LastOxygenLevel;

            timeleft -= Time.deltaTime;
            oxygen += this.OxygenLevelDelta;
            
            
            if (timeleft <=0){
                float value2 = oxygen * 0.5f;
                // The sum is scaled by 5000 overall; a summed change of 0.0002 gives 1.
                this.OxygenLevelDeltaSmooth = value2 * 10000.0f;
                timeleft = updateInterval;
                oxygen = 0;
                
            }


			this.MyShipInfo.MyStats.OxygenLevel = Mathf.Clamp01(this.MyShipInfo.MyStats.OxygenLevel);
			this.LastOxygenLevel = this.MyShipInfo.MyStats.OxygenLevel;

		}
	}
}
