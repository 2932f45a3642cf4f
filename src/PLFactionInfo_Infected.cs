/*
 * Sets the Infected as faction 4. It seeds three locked, high-strength sectors far from the galaxy
 * centre and ties its strength to the server's chaos level on each spread pass. Every sector it
 * acquires has its markers, warp-network membership, mission ID and ship records cleared. One to
 * four infected carriers are then placed there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLFactionInfo_Infected : PLFactionInfo
{
    public PLFactionInfo_Infected()
    {
    }

    public override void Setup(PLGalaxy inGalaxy)
    {
        base.Setup(inGalaxy);
        this.m_FactionAI_Initial_GalaxySpreadFactor = -0.2f;
        this.m_FactionAI_Initial_GalaxySpreadLimit = 0.025f;
        this.FactionAI_Continuous_GalaxySpreadFactor = 0.65f;
        this.m_FactionAI_Continuous_GalaxySpreadLimit = 0.3f;
        this.FactionID = 4;
    }

    public override void CreateStartingPoints()
    {
        int num1 = 3;
        for (int index1 = 0; index1 < num1; ++index1)
        {
            for (int index2 = 0; index2 < 300; ++index2)
            {
                PLSectorInfo freeSectorInfo = this.GetRandomFreeSectorInfo();
                // Squared distance above 0.4 means farther than about 0.632 from the origin. Each
                // of the 3 slots tries up to 300 draws.
                if (freeSectorInfo != null && (double)Vector3.SqrMagnitude(freeSectorInfo.Position) > 0.400000005960464)
                {
                    freeSectorInfo.MySPI.Faction = this.FactionID;
                    // Locked seeds cannot be taken by other factions' spread. Strength 90 weighs
                    // heavily in ShouldTakeSector comparisons near them.
                    freeSectorInfo.LockedToFaction = true;
                    freeSectorInfo.FactionStrength = 90f;
                    this.OnSectorAcquired(freeSectorInfo);
                    this.StartingPoints.Add(freeSectorInfo);
                    break;
                }
            }
        }
    }

    public override void IterateGalaxy(PLFactionInfo iterationPartner, bool InitialSetup)
    {
        // Set before the base pass runs. For example, a ChaosLevel of 0.5 gives 800. Without a
        // server instance, the previous strength is kept.
        if (PLServer.Instance != null)
            this.FactionStrength = PLServer.Instance.ChaosLevel * 1600f;
        base.IterateGalaxy(iterationPartner, InitialSetup);
    }

    protected override void OnSectorAcquired(PLSectorInfo inSector)
    {
        base.OnSectorAcquired(inSector);
        inSector.VisualIndication = ESectorVisualIndication.NONE;
        inSector.IsPartOfLongRangeWarpNetwork = false;
        inSector.ClearAndRemovePSIs();
        inSector.ServerSetChanged();
        inSector.MissionSpecificID = -1;
        // Multiplying three uniform rolls skews the result low, so the carrier count is 1 +
        // round(product × 3), in the range 1 to 4. For example, a product of 0.2 gives round(0.6)
        // = 1, which means 2 carriers.
        int num1 = 1 + Mathf.RoundToInt(UnityEngine.Random.Range(0.0f, 1f) * UnityEngine.Random.Range(0.0f, 1f) * UnityEngine.Random.Range(0.0f, 1f) * 3f);
        List<PLPersistantShipInfo> plPersistantShipInfoList = new List<PLPersistantShipInfo>();
        // Matches are collected first and removed afterward, because removing from a List during
        // its own foreach throws.
        foreach (PLPersistantShipInfo plPersistantShipInfo in PLServer.Instance.AllPSIs)
        {
            if (plPersistantShipInfo != null && plPersistantShipInfo.MyCurrentSector == inSector)
                plPersistantShipInfoList.Add(plPersistantShipInfo);
        }
        foreach (PLPersistantShipInfo inInfo in plPersistantShipInfoList)
            PLServer.Instance.AllPSIs.Remove(inInfo);
        // The 4 passed here matches this faction's ID.
        for (int index = 0; index < num1; ++index)
            PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_INFECTED_CARRIER, 4, inSector));
    }
}
