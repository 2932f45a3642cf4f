/*
 * Sensor object backed by a ship's info, which supplies its position, name, cloak state and four
 * signatures. Update runs the base pass and then copies the ship's signatures, which overwrites
 * the manual EM value the base pass set.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLSensorObjectShip : PLSensorObject
{
	public override List<PLSensorObjectString> GetAutoSensorStrings(PLShipInfoBase inScanningShip)
	{
		List<PLSensorObjectString> autoSensorStrings = base.GetAutoSensorStrings(inScanningShip);
		this.MyShipInfo.AddSensorStrings(ref autoSensorStrings, inScanningShip);
		return autoSensorStrings;
	}

	public override void Update()
	{
		base.Update();
		this.UpdateEMSig();
	}

	public void UpdateEMSig()
	{
		if (this.MyShipInfo != null && this.MyShipInfo.MyStats != null)
		{
			base.EMSignature = this.MyShipInfo.MyStats.EMSignature;
			base.QTSignature = this.MyShipInfo.MyStats.QTSignature;
			base.RASignature = this.MyShipInfo.MyStats.RASignature;
			base.LFSignature = this.MyShipInfo.MyStats.LFSignature;
		}
	}

	public override string GetName()
	{
		string text = string.Empty;
		if (this.MyShipInfo != null)
		{
			text = this.MyShipInfo.ShipName;
		}
		if (text == string.Empty)
		{
			text = base.GetName();
		}
		// Non-player ships get their tag character as a prefix, so a ship named Hawk would read
		// "(X) Hawk" for tag character X.
		if (!this.MyShipInfo.GetIsPlayerShip())
		{
			char tagChar = PLGlobal.getTagChar(this.MyShipInfo.TagID);
			return "(" + tagChar.ToString() + ") " + text;
		}
		return text;
	}

	public override bool GetIsCloaked()
	{
		return this.MyShipInfo.GetIsCloakingSystemActive();
	}

	public override Vector3 GetPosition()
	{
		return this.MyShipInfo.GetCurrentSensorPosition();
	}

	/// <summary>
	/// Signatures are refreshed before detection. Both ships must be out of warp and this ship
	/// detectable, and then it is seen if the base check passes, if the observer is this ship, if a
	/// distress signal is active, or if the observer is broadcasting on the trading channel. The
	/// base check runs first, so its cache is still refreshed.
	/// </summary>
	public override bool MasterClientCanDetect(PLShipInfoBase inShip)
	{
		this.UpdateEMSig();
		return inShip != null && !inShip.InWarp && !this.MyShipInfo.InWarp && this.MyShipInfo.MyStats.CanBeDetected && (base.MasterClientCanDetect(inShip) || inShip == this.MyShipInfo || this.MyShipInfo.DistressSignalActive || inShip.BroadcastingTradingChannel);
	}

	public PLShipInfoBase MyShipInfo;
}
