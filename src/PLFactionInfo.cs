/*
 * Base faction behaviour for galaxy generation: picking free sectors, choosing starting points,
 * and spreading ownership into nearby sectors over repeated iterations. Sector ownership lives in
 * each sector's MySPI.Faction, where -1 means unowned. Setup must run first, because it stores the
 * galaxy that the other methods use. Subclasses override Setup to set their ID and spread factors,
 * and override CreateStartingPoints to seed sectors. IterateGalaxy then grows each faction, and
 * ShouldTakeSector weighs nearby strength to decide each capture.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLFactionInfo
{
    protected int m_FactionID;
    protected string m_FactionName;
    protected float m_FactionAI_Initial_GalaxySpreadFactor;
    protected float m_FactionAI_Initial_GalaxySpreadLimit;
    protected float factionAI_Continuous_GalaxySpreadFactor;
    protected float m_FactionAI_Continuous_GalaxySpreadLimit;
    private float m_FactionStrength;
    public float LastPercent;
    public float CurrentPercent;
    public float AvgSectorFactionStrength;
    public float PercentDelta;
    protected PLGalaxy m_Galaxy;
    public List<PLSectorInfo> StartingPoints = new List<PLSectorInfo>();

    /// <summary>
    /// Defaults apply before subclass changes. A faction ID of -1 matches unowned sectors until a
    /// subclass sets a real ID.
    /// </summary>
    public virtual void Setup(PLGalaxy inGalaxy)
    {
        this.m_FactionAI_Initial_GalaxySpreadFactor = 0.1f;
        this.m_FactionAI_Initial_GalaxySpreadLimit = 0.25f;
        this.FactionAI_Continuous_GalaxySpreadFactor = 0.1f;
        this.m_FactionAI_Continuous_GalaxySpreadLimit = 0.4f;
        this.m_FactionID = -1;
        this.m_Galaxy = inGalaxy;
    }

    /// <summary>
    /// Makes up to 70 random draws. Each draw passes a random integer from 0 to 499999 to the
    /// galaxy. A sector counts as free when it exists, is unowned and has no visual indication. If
    /// all 70 draws miss, the method returns null.
    /// </summary>
    protected PLSectorInfo GetRandomFreeSectorInfo()
    {
        for (int index = 0; index < 70; ++index)
        {
            PLSectorInfo randomSectorInfo = this.m_Galaxy.GetRandomSectorInfo(UnityEngine.Random.Range(0, 500000));
            if ((randomSectorInfo != null) && (randomSectorInfo.MySPI.Faction == -1) && (randomSectorInfo.VisualIndication == ESectorVisualIndication.NONE))
                return randomSectorInfo;
        }
        return null;
    }

    public virtual void CreateStartingPoints()
    {
    }

    /// <summary>
    /// Finds the owned sector with the most sectors within squared distance 0.004225, which is a
    /// distance of 0.065. It hands that sector to SetupStartingPoint and does nothing if the
    /// faction owns no sector.
    /// </summary>
    public virtual void LateSetFactionStartingPoint()
    {
        PLSectorInfo inSectorInfo = null;
        int num1 = 0;
        foreach (PLSectorInfo plSectorInfo1 in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
        {
            if (plSectorInfo1 != null && plSectorInfo1.MySPI != null && plSectorInfo1.MySPI.Faction == this.m_FactionID)
            {
                int num2 = 0;
                foreach (PLSectorInfo plSectorInfo2 in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
                {
                    // The condition re-tests the outer sector, so every galaxy sector within range
                    // is counted, whatever its owner. The outer sector counts itself at distance
                    // zero.
                    if (plSectorInfo1 != null && plSectorInfo1.MySPI.Faction == this.m_FactionID && (double)Vector3.SqrMagnitude(plSectorInfo1.Position - plSectorInfo2.Position) < 0.00422499980777502)
                        ++num2;
                }
                // Strictly greater, so on a tie the earlier sector in the dictionary's order is
                // kept.
                if (num2 > num1)
                {
                    inSectorInfo = plSectorInfo1;
                    num1 = num2;
                }
            }
        }
        if (inSectorInfo == null)
            return;
        this.SetupStartingPoint(inSectorInfo);
    }

    public virtual void SetupStartingPoint(PLSectorInfo inSectorInfo)
    {
        inSectorInfo.LockedToFaction = true;
        this.StartingPoints.Add(inSectorInfo);
    }

    /// <summary>
    /// One spread pass. A fresh PLRand is seeded from Unity's random generator on each call. An
    /// initial pass uses the initial spread factor and stops after 21 captures. A later pass uses
    /// the continuous factor and stops after 6, because the counter must exceed 20 or 5 before the
    /// loops break.
    /// </summary>
    public virtual void IterateGalaxy(PLFactionInfo iterationPartner, bool InitialSetup)
    {
        float num1 = 0.005f;
        int num2 = UnityEngine.Random.Range(0, 1000000);
        PLRand plRand = new PLRand(num2);
        int count = this.m_Galaxy.AllSectorInfos.Count;
        float num3 = this.FactionAI_Continuous_GalaxySpreadFactor;
        int num4 = 5;
        int num5 = 0;
        if (InitialSetup)
        {
            num4 = 20;
            num3 = this.m_FactionAI_Initial_GalaxySpreadFactor;
        }
        foreach (PLSectorInfo plSectorInfo1 in this.m_Galaxy.AllSectorInfos.Values)
        {
            // Each owned sector acts as a source with probability factor × 0.1. With factor 0.1,
            // that is 1%.
            if ((double)plRand.NextDouble() < (double)num3 * 0.100000001490116 && plSectorInfo1 != null && plSectorInfo1.MySPI.Faction == this.m_FactionID)
            {
                foreach (PLSectorInfo plSectorInfo2 in this.m_Galaxy.AllSectorInfos.Values)
                {
                    // A target must be unmarked, owned by another faction or none, and not locked.
                    // It must also lie within squared distance 0.005 of the source, which is about
                    // 0.071. It then passes a roll of factor × 0.2 (2% at factor 0.1) and the
                    // strength comparison.
                    if (plSectorInfo2.VisualIndication == ESectorVisualIndication.NONE && plSectorInfo2.MySPI.Faction != this.m_FactionID && (double)plRand.NextDouble() < (double)num3 * 0.200000002980232 && !plSectorInfo2.LockedToFaction && (double)Vector3.SqrMagnitude(plSectorInfo1.Position - plSectorInfo2.Position) < (double)num1 && this.ShouldTakeSector(plSectorInfo1, plSectorInfo2, iterationPartner, num3))
                    {
                        ++num5;
                        plSectorInfo2.MySPI.Faction = this.m_FactionID;
                        plSectorInfo2.LastChangedOnServerTime = Time.time;
                        this.OnSectorAcquired(plSectorInfo2);
                        // The first time a source spreads, it becomes its own root and is added to
                        // StartingPoints. Captured sectors take the source's root, so whole
                        // regions share one parent.
                        if (plSectorInfo1.ParentSector == null)
                        {
                            plSectorInfo1.ParentSector = plSectorInfo1;
                            this.StartingPoints.Add(plSectorInfo1);
                        }
                        plSectorInfo2.ParentSector = plSectorInfo1.ParentSector;
                        if (num5 > num4)
                            break;
                    }
                }
            }
            if (num5 > num4)
                break;
        }
    }

    protected virtual void OnSectorAcquired(PLSectorInfo inSector)
    {
        PLEncounterManager.Instance.ClearPersistantEncounterInstanceForSector(inSector.ID);
    }

    /// <summary>
    /// Sums the strength of every sector owned by the defender and by the attacker, each weighted
    /// by closeness to the contested or source sector. The weight is clamp01(1 − d²·25), so it
    /// falls to zero at distance 0.2. For example, a sector at distance 0.1 has d² = 0.01 and
    /// weight 0.75. A sector with a mission-specific ID multiplies its own side's sum by 25.
    /// </summary>
    private bool ShouldTakeSector(PLSectorInfo mySector, PLSectorInfo otherSector, PLFactionInfo otherFaction, float spreadFactor)
    {
        float num1 = 0.0f;
        float num2 = 0.0f;
        foreach (PLSectorInfo plSectorInfo in this.m_Galaxy.AllSectorInfos.Values)
        {
            if (plSectorInfo.MySPI.Faction == otherSector.MySPI.Faction)
            {
                float sqrMagnitude = Vector3.SqrMagnitude(plSectorInfo.Position - otherSector.Position);
                num1 += Mathf.Clamp01(1f - sqrMagnitude * 25f) * plSectorInfo.FactionStrength;
            }
            else if (plSectorInfo.MySPI.Faction == mySector.MySPI.Faction)
            {
                float sqrMagnitude = Vector3.SqrMagnitude(plSectorInfo.Position - mySector.Position);
                num2 += Mathf.Clamp01(1f - sqrMagnitude * 25f) * plSectorInfo.FactionStrength;
            }
        }
        if (otherSector.MissionSpecificID != -1)
            num1 *= 25f;
        if (mySector.MissionSpecificID != -1)
            num2 *= 25f;
        otherSector.LastCalculatedSectorStength = num1;
        mySector.LastCalculatedSectorStength = num2;
        // The attacker wins when the defender's sum is at most its own sum scaled by a random 0.6
        // to 1.2. An unowned target is always taken, after the sums have been stored.
        return (double)num1 <= (double)num2 * (double)UnityEngine.Random.Range(0.6f, 1.2f) || otherSector.MySPI.Faction == -1;
    }

    public float FactionStrength
    {
        get { return this.m_FactionStrength; }
        set { this.m_FactionStrength = value; }
    }

    /// <summary>
    /// Counts non-null sectors whose owner matches this faction's ID.
    /// </summary>
    public int GetNumSectors()
    {
        int num = 0;
        foreach (PLSectorInfo plSectorInfo in this.m_Galaxy.AllSectorInfos.Values)
        {
            if (plSectorInfo != null && plSectorInfo.MySPI.Faction == this.m_FactionID)
                ++num;
        }
        return num;
    }

    public float FactionAI_Initial_GalaxySpreadLimit
    {
        get
        {
            return this.m_FactionAI_Initial_GalaxySpreadLimit;
        }
        set
        {
            this.m_FactionAI_Initial_GalaxySpreadLimit = value;
        }
    }

    public float FactionAI_Continuous_GalaxySpreadLimit
    {
        get
        {
            return this.m_FactionAI_Continuous_GalaxySpreadLimit;
        }
        set
        {
            this.m_FactionAI_Continuous_GalaxySpreadLimit = value;
        }
    }

    public int FactionID
    {
        get
        {
            return this.m_FactionID;
        }
        set
        {
            this.m_FactionID = value;
        }
    }

    public float FactionAI_Continuous_GalaxySpreadFactor
    {
        get
        {
            return this.factionAI_Continuous_GalaxySpreadFactor;
        }
        set
        {
            this.factionAI_Continuous_GalaxySpreadFactor = value;
        }
    }

    private static int InternalFactionIDCounter = 0;
}
