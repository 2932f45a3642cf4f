using UnityEngine;

public class PLSensorDish : PLPoweredShipComponent
{
    public static PLShipComponent CreateSensorDishFromHash(int inSubType, int inLevel, int inSubTypeData)
    {
        return new PLSensorDish((ESensorDishType)inSubType, inLevel);
    }

	/// <summary>
	/// Draws power only while the capacitor is below full and a computer system exists. The request
	/// equals the computer's health ratio.
	/// </summary>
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
		// At full input, charge rises by 0.03 per second times the level multiplier. It is kept
		// within 0..1.
		pLShipInfo.SensorDishCapacitorCharge += 0.03f * Time.deltaTime * GetPowerPercentInput() * LevelMultiplier(0.18f);
		pLShipInfo.SensorDishCapacitorCharge = Mathf.Clamp01(pLShipInfo.SensorDishCapacitorCharge);
	}
}
