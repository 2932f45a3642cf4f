/*
 * Sensor object for a planet: it reports no location and its detection check returns true for any
 * ship. Its sensor text appends atmosphere warnings taken from the linked teleport location.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLSensorObjectPlanet : PLSensorObject
{
	public void UpdateEMSig()
	{
		base.EMSignature = 10f;
	}

	public override bool HasLocation()
	{
		return false;
	}

	public override bool IsPlanet()
	{
		return true;
	}

	public override List<PLSensorObjectString> GetAutoSensorStrings(PLShipInfoBase inScanningShip)
	{
		List<PLSensorObjectString> autoSensorStrings = base.GetAutoSensorStrings(inScanningShip);
		if (this.MyTLI != null)
		{
			string str = string.Empty;
			string str2 = string.Empty;
			// Warnings blink, wrapped in red colour tags for the first half of every second and
			// plain for the second half.
			if (Time.time % 1f < 0.5f)
			{
				str = "[ff0000]";
				str2 = "[-]";
			}
			if (this.MyTLI.AtmoSettings.Acidic)
			{
				autoSensorStrings.Add(new PLSensorObjectString(str + "WARNING: ACIDIC" + str2, 1f));
			}
			if (!this.MyTLI.AtmoSettings.Oxygen)
			{
				autoSensorStrings.Add(new PLSensorObjectString(str + "WARNING: NO OXYGEN" + str2, 1f));
			}
			// Temperatures above 2 and below 0 trigger the warnings, so values from 0 to 2 add
			// neither.
			if (this.MyTLI.AtmoSettings.Temperature > 2f)
			{
				autoSensorStrings.Add(new PLSensorObjectString(str + "WARNING: HIGH TEMP" + str2, 1f));
			}
			if (this.MyTLI.AtmoSettings.Temperature < 0f)
			{
				autoSensorStrings.Add(new PLSensorObjectString(str + "WARNING: LOW TEMP" + str2, 1f));
			}
		}
		return autoSensorStrings;
	}

	public override string GetName()
	{
		// Only an exact empty string falls back to "Planet"; a null ManualName is returned as
		// null.
		if (this.ManualName == string.Empty)
		{
			return "Planet";
		}
		return this.ManualName;
	}

	public override bool MasterClientCanDetect(PLShipInfoBase inShip)
	{
		return true;
	}

	public PLTeleportationLocationInstance MyTLI;
}
