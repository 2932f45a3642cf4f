using System;
using System.Collections.Generic;

public class PLComputerSystem : PLMainSystem
{
	private List<PLProgram> RunningPrograms = new List<PLProgram>();

	private float ComputerTotalUsage;

	protected override void Start()
	{
		base.Start();
		this.ComputerTotalUsage = 0f;
		this.StartDefaultPrograms();
	}

	protected override void Update()
	{
		base.Update();
		this.DetermineActualUsage();
		foreach (PLProgram plprogram in this.RunningPrograms)
		{
			plprogram.Update(this.MyShipInfo);
		}
	}

	/// <summary>
	/// Programs ask for a share of one full computer; when total demand reaches 1, active programs
	/// are shrunk in turns until the excess is removed.
	/// </summary>
	private void DetermineActualUsage()
	{
		float num = 0f;
		this.ComputerTotalUsage = 0f;
		foreach (PLProgram plprogram in this.RunningPrograms)
		{
			num += plprogram.GetWantedUsage();
			plprogram.SetActualUsage(plprogram.GetWantedUsage());
		}
		if (num < 1f)
		{
			this.ComputerTotalUsage = num;
		}
		else
		{
			// Each pass cuts an active program by 0.5 minus 0.22 times its priority of its current
			// usage; priority 0 loses half, priority 1 loses 28 percent. If no program is active,
			// or priorities reach 0.5/0.22 or more, the loop stops once a full pass removes nothing.
			float num2 = num - 1f;
			this.ComputerTotalUsage = 1f;
			int num3 = 0;
			float num6 = num2;
			while (num2 > 0f)
			{
				if (this.RunningPrograms[num3].IsActive())
				{
					float num4 = 0.5f - this.RunningPrograms[num3].GetPriority() * 0.22f;
					float num5 = this.RunningPrograms[num3].GetActualUsage() * (1f - num4);
					num2 -= this.RunningPrograms[num3].GetActualUsage() - num5;
					this.RunningPrograms[num3].SetActualUsage(num5);
				}
				num3++;
				if (num3 >= this.RunningPrograms.Count)
				{
					num3 = 0;
					if (num2 >= num6)
					{
						break;
					}
					num6 = num2;
				}
			}
		}
	}

	private void StartDefaultPrograms()
	{
		// Default wants sum to 1.3, so with all active the throttle loop runs from the first
		// frame.
		this.RunningPrograms.Add(new PLFirewallProgram(0.7f));
		this.RunningPrograms.Add(new PLVirusScannerProgram(0.3f));
		this.RunningPrograms.Add(new PLMonitorProgram(0.1f));
		this.RunningPrograms.Add(new PLLifeSupportProgram(0.1f));
		this.RunningPrograms.Add(new PLWeaponTargetingProgram(0.1f));
	}

	public List<PLProgram> GetRunningPrograms()
	{
		return this.RunningPrograms;
	}
}
