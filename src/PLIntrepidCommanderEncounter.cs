/*
 * Keeps the commander's ship in its sector: on entry, if the sector has no persistent ship or its
 * first one isn't an E_INTREPID_SC, every ship there is removed and one E_INTREPID_SC is added.
 * Warp end plays the commander music, and InitGame sets a dim bluish fog.
 */
using UnityEngine;
using Photon;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

public class PLIntrepidCommanderEncounter : PLPersistantEncounterInstance
{
	public PLIntrepidCommanderEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
	}


	public override void PlayerEnter(int inHubID)
	{
		PLSectorInfo lWarpSctorInfo = PLServer.GetSectorWithID(inHubID);
		if(lWarpSctorInfo != null)
		{
			List<PLPersistantShipInfo> lPSIsInSector = new List<PLPersistantShipInfo>();
			foreach (PLPersistantShipInfo lPSI in PLServer.Instance.AllPSIs)
			{
				if (lPSI != null && lPSI.MyCurrentSector == lWarpSctorInfo)
				{
					lPSIsInSector.Add(lPSI);
				}
			}
			
			// Only the first ship found is checked, so a matching ship listed first keeps any
			// others in the sector as they are.
			if(lPSIsInSector.Count == 0 || lPSIsInSector[0].Type != EShipType.E_INTREPID_SC)
			{
				foreach (PLPersistantShipInfo lPSI in lPSIsInSector)
				{
					PLServer.Instance.AllPSIs.Remove(lPSI);
				}
				PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_INTREPID_SC, 0, lWarpSctorInfo, 0, false, false, false));
			}
		}
		
		base.PlayerEnter(inHubID);
	}
	
	public override void OnEndWarp()
	{
		base.OnEndWarp();
		PLMusic.Instance.PlayMusic("mx_cu_commander", true, false);
	}
	
	public override void InitGame(int inHubID)
	{
		base.InitGame(inHubID);
		RenderSettings.ambientSkyColor = new Color(0.05f, 0.05f, 0.01f);
		this.m_SkyboxMaterial = PLGlobal.Instance.SkyboxMats[2];
		this.m_FogColor = new Color(0.0f, 0.1f, 0.6f);
		this.m_FogAmt = 1.8f;
		this.m_FogMaxAmt = 0.3f;		
	}
}
