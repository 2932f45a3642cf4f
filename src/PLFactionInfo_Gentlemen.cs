/*
 * Sets the Gentlemen as faction 1 with an initial spread factor and limit of 0.15. It seeds up to
 * five free sectors. When the base late search picks a starting point, this class marks that
 * sector as a hideout.
 */
using UnityEngine;

public class PLFactionInfo_Gentlemen : PLFactionInfo
{
    public PLFactionInfo_Gentlemen()
    {
    }

    public override void Setup(PLGalaxy inGalaxy)
    {
        base.Setup(inGalaxy);
        this.m_FactionAI_Initial_GalaxySpreadFactor = 0.15f;
        this.m_FactionAI_Initial_GalaxySpreadLimit = 0.15f;
        this.FactionID = 1;
    }

    /// <summary>
    /// Unlike the base version, the sector is not locked. It gets the Gentlemen start indication
    /// and the name "A.O.G. Hideout", which stop later free-sector picks and spreads from choosing
    /// it.
    /// </summary>
    public override void SetupStartingPoint(PLSectorInfo inSectorInfo)
    {
        inSectorInfo.VisualIndication = ESectorVisualIndication.GENTLEMEN_START;
        inSectorInfo.Name = "A.O.G. Hideout";
        this.StartingPoints.Add(inSectorInfo);
    }

    public override void CreateStartingPoints()
    {
        int num1 = 5;
        for (int index1 = 0; index1 < num1; ++index1)
        {
            for (int index2 = 0; index2 < 250; ++index2)
            {
                PLSectorInfo freeSectorInfo = this.GetRandomFreeSectorInfo();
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
