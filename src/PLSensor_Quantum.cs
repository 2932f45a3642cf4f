public class PLSensor_Quantum : PLSensor
{
	/// <summary>
	/// Sensor subtype 1: quantum signatures, at half the EM sensor's detection for half its power.
	/// </summary>
	public PLSensor_Quantum(int inLevel = 0)
	{
		SubType = 1;
		Level = inLevel;
		Name = "Quantum Sensor";
		Desc = "Detects quantum signatures.";
		m_Detection = 2f;
		SensorShortName = "QT";
		SensorLogName = "Quantum";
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
		// Passes a second level argument of 1 where the other sensors pass 1.5, so the displayed
		// stat line can differ from what is added.
		inStats.QTDetection += m_Detection * GetPowerPercentInput() * LevelMultiplier(2f, 1f);
	}
}
