public class PLSensor_LifeForm : PLSensor
{
	/// <summary>
	/// Sensor subtype 3: life form signatures, at half the EM sensor's detection for half its power.
	/// </summary>
	public PLSensor_LifeForm(int inLevel = 0)
	{
		SubType = 3;
		Level = inLevel;
		Name = "Life Form Sensor";
		Desc = "Detects life form signatures.";
		m_Detection = 2f;
		SensorShortName = "LF";
		SensorLogName = "Life Form";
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
		inStats.LFDetection += m_Detection * GetPowerPercentInput() * LevelMultiplier(2f, 1.5f);
	}
}
