using UnityEngine;

public class PLPoweredShipComponent : PLShipComponent
{
	/// <summary>
	/// Powered components take part in the reactor's power sharing (IsPowered). A conduit of -1
	/// means no power-bar cap; a subclass sets the bar ID its system panel shows (0 sensors, 1
	/// sensor dish, 2 shield processors, 3 other processors, 4 cloaking, 5 main thrusters, 6
	/// rotational thrusters, 7 maneuver thrusters, 8 warp drive, 10 main turret, 15 auto turrets;
	/// regular turrets take 10 + TurretID when equipped).
	/// </summary>
	public PLPoweredShipComponent()
	{
		base.IsPowered = true;
		this.m_SysInstConduit = -1;
	}

	public float InputPower_Watts
	{
		get
		{
			return this.m_InputPower_Watts;
		}
		set
		{
			this.m_InputPower_Watts = value;
		}
	}

	public float RequestPowerUsage_Percent
	{
		get
		{
			return this.m_RequestPowerUsage_Percent;
		}
		set
		{
			this.m_RequestPowerUsage_Percent = value;
		}
	}

	public float RequestPowerUsage_Limit
	{
		get
		{
			return this.m_RequestPowerUsage_Limit;
		}
		set
		{
			this.m_RequestPowerUsage_Limit = value;
		}
	}

	public float MaxPowerUsage_Watts
	{
		get
		{
			return this.m_MaxPowerUsage_Watts;
		}
		set
		{
			this.m_MaxPowerUsage_Watts = value;
		}
	}

	protected virtual void Startup()
	{
		this.isPowerActive = true;
	}

	protected virtual void Shutdown()
	{
		// Shutdown also clears the request, but Startup does not restore it.
		this.m_RequestPowerUsage_Percent = 0f;
		this.isPowerActive = false;
	}

	public bool IsPowerActive
	{
		get
		{
			return this.isPowerActive;
		}
		set
		{
			this.isPowerActive = value;
		}
	}

	public float InternalSysInst_PowerLimitPercent
	{
		get
		{
			return this.m_InternalSysInst_PowerLimitPercent;
		}
		set
		{
			this.m_InternalSysInst_PowerLimitPercent = value;
		}
	}

	public override string GetExtraLineRight()
	{
		return base.GetExtraLineRight() + this.m_MaxPowerUsage_Watts.ToString() + " MW\n";
	}

	/// <summary>
	/// This line lines up with the MW value that GetExtraLineRight appends. Both lines must be kept
	/// in step.
	/// </summary>
	public override string GetExtraLineLeft()
	{
		return base.GetExtraLineLeft() + "Power Usage\n";
	}

	public int SysInstConduit
	{
		get
		{
			return this.m_SysInstConduit;
		}
		set
		{
			this.m_SysInstConduit = value;
		}
	}

	/// <summary>
	/// Returns the ratio of input power to max power, for example 7000 of 14000 gives 0.5.
	/// Previews, and components with a max of 0, return 1, which avoids dividing by zero.
	/// </summary>
	public float GetPowerPercentInput()
	{
		if (!base.ShipStats.isPreview && this.m_MaxPowerUsage_Watts != 0f)
		{
			return this.m_InputPower_Watts / this.m_MaxPowerUsage_Watts;
		}
		return 1f;
	}

	protected float m_RequestPowerUsage_Percent;

	protected float m_RequestPowerUsage_Limit;

	protected float m_InputPower_Watts;

	protected float m_MaxPowerUsage_Watts;

	protected float m_InternalSysInst_PowerLimitPercent;

	protected bool isPowerActive = true;

	private int m_SysInstConduit;
}
