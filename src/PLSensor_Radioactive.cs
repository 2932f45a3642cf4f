public class PLSensor_Radioactive : PLSensor
{
	private void UpdateMaxPowerWatts()
	{
		// Set before base.Tick so the power update uses this level's cap.
		m_MaxPowerUsage_Watts = 200f * LevelMultiplier(0.5f);
	}

	public override void Tick()
	{
		UpdateMaxPowerWatts();
		base.Tick();
	}

	public override void AddStats(PLShipStats inStats)
	{
		// Contribution is scaled by power received, so zero power adds zero detection.
		inStats.RADetection += m_Detection * GetPowerPercentInput() * LevelMultiplier(2f, 1.5f);
	}
}
