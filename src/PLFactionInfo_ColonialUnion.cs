/*
 * Sets the Colonial Union as faction 0 with a full initial spread factor, and disables the base
 * late starting-point search. It seeds up to 12 central sectors at strength 15.
 */
using UnityEngine;

public class PLFactionInfo_ColonialUnion : PLFactionInfo
{
    public override void Setup(PLGalaxy inGalaxy)
    {
        base.Setup(inGalaxy);
        this.m_FactionAI_Initial_GalaxySpreadFactor = 1f;
        this.m_FactionAI_Initial_GalaxySpreadLimit = 0.15f;
        this.FactionID = 0;
    }

    public override void LateSetFactionStartingPoint()
    {
    }

    public override void CreateStartingPoints()
    {
        int num1 = 12;
        for (int index1 = 0; index1 < num1; ++index1)
        {
            for (int index2 = 0; index2 < 200; ++index2)
            {
                PLSectorInfo freeSectorInfo = this.GetRandomFreeSectorInfo();
                // A sector is accepted only if its squared distance from the origin is below 0.2,
                // a radius of about 0.447. A slot whose 200 draws all fail is skipped, so fewer
                // than 12 seeds can result.
                if (freeSectorInfo != null && (double)Vector3.SqrMagnitude(freeSectorInfo.Position) < 0.200000002980232)
                {
                    freeSectorInfo.MySPI.Faction = this.FactionID;
                    freeSectorInfo.FactionStrength = 15f;
                    this.StartingPoints.Add(freeSectorInfo);
                    break;
                }
            }
        }
    }
}
