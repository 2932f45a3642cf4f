/*
 * Sets Polytechnic as faction 5 with the base spread defaults. It seeds up to three free sectors
 * that keep away from the point (0.5, 0.5, 0).
 */
using UnityEngine;

public class PLFactionInfo_Polytechnic : PLFactionInfo
{
    public PLFactionInfo_Polytechnic()
    {
    }

    public override void Setup(PLGalaxy inGalaxy)
    {
        base.Setup(inGalaxy);
        this.FactionID = 5;
    }

    public override void CreateStartingPoints()
    {
        int num1 = 3;
        for (int index1 = 0; index1 < num1; ++index1)
        {
            for (int index2 = 0; index2 < 100; ++index2)
            {
                PLSectorInfo freeSectorInfo = this.GetRandomFreeSectorInfo();
                // The squared distance must exceed 0.1, about 0.316 from that point. A slot is
                // skipped after 100 failed draws.
                if (freeSectorInfo != null && (double)Vector3.SqrMagnitude(freeSectorInfo.Position - new Vector3(0.5f, 0.5f, 0.0f)) > 0.100000001490116)
                {
                    freeSectorInfo.MySPI.Faction = this.FactionID;
                    this.StartingPoints.Add(freeSectorInfo);
                    break;
                }
            }
        }
    }
}
