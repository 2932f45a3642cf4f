/*
 * Sets W.D. as faction 2 with a full initial spread factor and a 0.15 limit. It seeds up to five
 * free sectors away from the centre. When the base late search picks a starting point, this class
 * locks, marks and names it as the hub.
 */
using UnityEngine;

public class PLFactionInfo_WD : PLFactionInfo
{
    public PLFactionInfo_WD()
    {
    }

    public override void Setup(PLGalaxy inGalaxy)
    {
        base.Setup(inGalaxy);
        this.m_FactionAI_Initial_GalaxySpreadFactor = 1f;
        this.m_FactionAI_Initial_GalaxySpreadLimit = 0.15f;
        this.FactionID = 2;
    }

    public override void CreateStartingPoints()
    {
        int num1 = 5;
        for (int index1 = 0; index1 < num1; ++index1)
        {
            for (int index2 = 0; index2 < 250; ++index2)
            {
                PLSectorInfo freeSectorInfo = this.GetRandomFreeSectorInfo();
                // Squared distance above 0.3 means farther than about 0.548 from the origin. Each
                // slot allows up to 250 draws.
                if (freeSectorInfo != null && (double)Vector3.SqrMagnitude(freeSectorInfo.Position) > 0.300000011920929)
                {
                    freeSectorInfo.MySPI.Faction = this.FactionID;
                    this.StartingPoints.Add(freeSectorInfo);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Locks the sector and sets the W.D. start indication, so later free-sector picks and spreads
    /// by other factions skip it.
    /// </summary>
    public override void SetupStartingPoint(PLSectorInfo inSectorInfo)
    {
        inSectorInfo.LockedToFaction = true;
        inSectorInfo.VisualIndication = ESectorVisualIndication.WD_START;
        inSectorInfo.Name = "W.D. HUB";
        this.StartingPoints.Add(inSectorInfo);
    }
}
