/// <summary>
/// Base class for the sensor component types, each installed in the sensor slot.
/// CreateSensorFromHash maps subtypes 0 to 3 to their concrete sensors and returns null for any
/// other value. The right stat line shows the base detection scaled by LevelMultiplier(2, 1.5), and
/// each Tick sets the requested power before running the base Tick.
/// </summary>
public class PLSensor : PLPoweredShipComponent
{
	/// <summary>
	/// All sensors sit in the sensor slot and on the science lab's "Sensors" power bar (0).
	/// </summary>
	public PLSensor()
	{
		ActualSlotType = ESlotType.E_COMP_SENS;
		SysInstConduit = 0;
	}

	protected float m_Detection;

	protected float Detection
	{
		get
		{
			return m_Detection;
		}
		set
		{
			m_Detection = value;
		}
	}

	public override string GetStatLineLeft()
	{
		string empty = string.Empty;
		return empty + "Detection" + "\n";
	}

	public override string GetStatLineRight()
	{
		string empty = string.Empty;
		return empty + (m_Detection * LevelMultiplier(2f, 1.5f)).ToString("0.0") + "\n";
	}

	public string SensorShortName;

	public string SensorLogName;

	public static PLShipComponent CreateSensorFromHash(int inSubType, int inLevel, int inSubTypeData)
	{
		switch (inSubType)
		{
		case 0:
			return new PLSensor_EM(inLevel);
		case 1:
			return new PLSensor_Quantum(inLevel);
		case 2:
			return new PLSensor_Radioactive(inLevel);
		case 3:
			return new PLSensor_LifeForm(inLevel);
		default:
			return null;
		}
	}

	public override void Tick()
	{
		if (ShipStats.Ship.ComputerSystem != null)
		{
			// The requested power fraction follows the computer system's health ratio, and falls
			// back to full power when the ship has no computer system.
			m_RequestPowerUsage_Percent = ShipStats.Ship.ComputerSystem.GetHealthRatio();
		}
		else
		{
			m_RequestPowerUsage_Percent = 1f;
		}
		base.Tick();
	}
}
