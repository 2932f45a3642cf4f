public class PLSensor_EM : PLSensor
{
	/// <summary>
	/// Sensor subtype 0. The EM sensor detects twice as much as the others for twice the power.
	/// </summary>
	public PLSensor_EM(int inLevel = 0)
	{
		SubType = 0;
		Level = inLevel;
		Name = "EM Sensor";
		Desc = "Detects electromagnetic signatures.";
		m_Detection = 4f;
		SensorShortName = "EM";
		SensorLogName = "Electromagnetic";
		m_MarketPrice = 2000;
		UpdateMaxPowerWatts();
	}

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
