public class PLSensor_EM : PLSensor
{
	private void UpdateMaxPowerWatts()
	{
		// The cap is set before base.Tick so that the power logic uses this level's value.
		m_MaxPowerUsage_Watts = 400f * LevelMultiplier(0.5f);
	}

	public override void Tick()
	{
		UpdateMaxPowerWatts();
		base.Tick();
	}

	public override void AddStats(PLShipStats inStats)
	{
		// Detection added scales with the share of power received, so an unpowered sensor adds
		// nothing.
		inStats.EMDetection += m_Detection * GetPowerPercentInput() * LevelMultiplier(2f, 1.5f);
	}
}
