public class PLSensor_Radioactive : PLSensor
{
	/// <summary>
	/// Sensor subtype 2: radioactive signatures, at half the EM sensor's detection for half its power.
	/// </summary>
	public PLSensor_Radioactive(int inLevel = 0)
	{
		SubType = 2;
		Level = inLevel;
		Name = "Radioactive Sensor";
		Desc = "Detects radioactive signatures.";
		m_Detection = 2f;
		SensorShortName = "RA";
		SensorLogName = "Radioactive";
		m_MarketPrice = 2000;
		UpdateMaxPowerWatts();
	}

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
