/*
 * Sets Fluffy Biscuit as faction 3 with a small initial spread factor and limit. It seeds up to 15
 * free sectors anywhere in the galaxy.
 */
using UnityEngine;

public class PLFactionInfo_FluffyBiscuit : PLFactionInfo
{
    public override void Setup(PLGalaxy inGalaxy)
    {
        base.Setup(inGalaxy);
        this.m_FactionAI_Initial_GalaxySpreadFactor = 0.01f;
        this.m_FactionAI_Initial_GalaxySpreadLimit = 0.02f;
        this.FactionID = 3;
    }

    public override void CreateStartingPoints()
    {
        int num1 = 15;
        for (int index1 = 0; index1 < num1; ++index1)
        {
            for (int index2 = 0; index2 < 100; ++index2)
            {
                PLSectorInfo freeSectorInfo = this.GetRandomFreeSectorInfo();
                // There is no position test. Each of the 15 slots takes the first free sector
                // found within 100 draws, or is skipped if none is found.
                if (freeSectorInfo != null)
                {
                    freeSectorInfo.MySPI.Faction = this.FactionID;
                    this.StartingPoints.Add(freeSectorInfo);
                    break;
                }
            }
        }
    }
}
