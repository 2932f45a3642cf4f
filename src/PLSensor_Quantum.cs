public class PLSensor_Quantum : PLSensor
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
		// Passes a second level argument of 1 where the other sensors pass 1.5, so the displayed
		// stat line can differ from what is added.
		inStats.QTDetection += m_Detection * GetPowerPercentInput() * LevelMultiplier(2f, 1f);
	}
}
