/*
 * Sensor dish on conduit 1 that fills the ship's sensor dish capacitor. Each Tick, while the
 * capacitor is below full, it requests power in proportion to computer health and turns the power
 * it actually receives into charge.
 */
using UnityEngine;

public class PLSensorDish : PLPoweredShipComponent
{
    /// <summary>
    /// E_NORMAL is the only dish type; it draws power while its capacitor charges.
    /// </summary>
    public PLSensorDish(ESensorDishType inType = ESensorDishType.E_NORMAL, int inLevel = 0)
    {
        ActualSlotType = ESlotType.E_COMP_SENSORDISH;
        SubType = (int)inType;
        Level = inLevel;
        SysInstConduit = 1;
        Name = "Sensor Dish";
        Desc = "Charges the capacitor that powers sensor probes and target locks.";
        m_MaxPowerUsage_Watts = 2000f;
        m_MarketPrice = 3000;
    }

    public static PLShipComponent CreateSensorDishFromHash(int inSubType, int inLevel, int inSubTypeData)
    {
        return new PLSensorDish((ESensorDishType)inSubType, inLevel);
    }

	public override void Tick()
	{
		base.Tick();
		if (ShipStats.isPreview)
		{
			return;
		}
		PLShipInfo pLShipInfo = ShipStats.Ship as PLShipInfo;
		if (pLShipInfo == null)
		{
			return;
		}
		// A half-damaged computer gives a 50% request. With no computer or a full capacitor, it
		// requests nothing and switches off.
		if (pLShipInfo.SensorDishCapacitorCharge < 1f && ShipStats.Ship.ComputerSystem != null)
		{
			m_RequestPowerUsage_Percent = ShipStats.Ship.ComputerSystem.GetHealthRatio();
		}
		else
		{
			m_RequestPowerUsage_Percent = 0f;
		}
		if (m_RequestPowerUsage_Percent < 0.01f)
		{
			IsPowerActive = false;
			return;
		}
		IsPowerActive = true;
		// At full input and a level multiplier of 1, charge rises 0.03 per second, about 33
		// seconds from empty. It is then kept between 0 and 1.
		pLShipInfo.SensorDishCapacitorCharge += 0.03f * Time.deltaTime * GetPowerPercentInput() * LevelMultiplier(0.18f);
		pLShipInfo.SensorDishCapacitorCharge = Mathf.Clamp01(pLShipInfo.SensorDishCapacitorCharge);
	}
}
