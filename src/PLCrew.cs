using UnityEngine;

public class PLCrew
{
	// Token: 0x06000B1B RID: 2843 RVA: 0x0005E192 File Offset: 0x0005C392
	public PLCrew(int inFaction, bool isPlayerCrew = false)
	{
		this.m_Faction = inFaction;
		this.m_PlayerCrew = isPlayerCrew;
	}

	// Token: 0x06000B1C RID: 2844 RVA: 0x0005E1B7 File Offset: 0x0005C3B7
	public void SetupWithServer(PLServer inServer)
	{
		// Takes the server counter and then advances it, so each crew set up on the same server
		// gets a distinct ID.
		this.m_CrewID = inServer.CrewIDCounter++;
	}

	// Token: 0x06000B1E RID: 2846 RVA: 0x0005E1A2 File Offset: 0x0005C3A2
	public virtual bool IsHostileTowards(PLCrew otherCrew)
	{
		// Crews with the same faction number are never hostile; Player and Neutral both use -1, so
		// they are not hostile to each other.
		return otherCrew.Faction != this.Faction;
	}

	// Token: 0x06000B20 RID: 2848 RVA: 0x0005E250 File Offset: 0x0005C450
	// (set) Token: 0x06000B1F RID: 2847 RVA: 0x0005E246 File Offset: 0x0005C446
	public int CrewID
	{
		get
		{
			return this.m_CrewID;
		}
		set
		{
			this.m_CrewID = value;
		}
	}

	// Token: 0x06000B22 RID: 2850 RVA: 0x0005E262 File Offset: 0x0005C462
	// (set) Token: 0x06000B21 RID: 2849 RVA: 0x0005E258 File Offset: 0x0005C458
	public bool PlayerCrew
	{
		get
		{
			return this.m_PlayerCrew;
		}
		set
		{
			this.m_PlayerCrew = value;
		}
	}

	// Token: 0x06000B24 RID: 2852 RVA: 0x0005E274 File Offset: 0x0005C474
	// (set) Token: 0x06000B23 RID: 2851 RVA: 0x0005E26A File Offset: 0x0005C46A
	public int Faction
	{
		get
		{
			return this.m_Faction;
		}
		set
		{
			this.m_Faction = value;
		}
	}

	// Token: 0x04000E04 RID: 3588
	public static PLCrew Player = new PLCrew(-1, true);

	// Token: 0x04000E05 RID: 3589
	public static PLCrew Neutral = new PLCrew(-1, false);

	// Token: 0x04000E06 RID: 3590
	private int m_CrewID = -1;

	// Token: 0x04000E07 RID: 3591
	private int m_Faction;

	// Token: 0x04000E08 RID: 3592
	private bool m_PlayerCrew;
}
