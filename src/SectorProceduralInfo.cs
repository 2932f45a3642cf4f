/*
 * Creates a sector's procedural data from the galaxy seed plus a per-sector seed. Faction is set
 * to -1, the sector is named after its seed, and the sector gets a discovery year from a static
 * counter that only moves forward.
 */
using UnityEngine;

public class SectorProceduralInfo
{
	public static SectorProceduralInfo Create(PLGalaxy inGalaxy, ref PLSectorInfo inSectorInfo, int inSeed)
	{
		// Summing the seeds means that different pairs with the same total, such as 10 + 5 and 12
		// + 3, give the same random stream.
		PLRand rand = new PLRand(inGalaxy.Seed + inSeed);
		SectorProceduralInfo sectorProceduralInfo = new SectorProceduralInfo();
		sectorProceduralInfo.Faction = -1;
		float value = (float)rand.NextDouble();
		// The counter rises by one only when the squared draw rounds to 1. A draw of 0.8 gives
		// 0.64, which rounds to 1, while 0.6 gives 0.36, which rounds to 0. The counter is static
		// and shared, so the year depends on the order of calls as well as on the seed.
		DiscoveryYearCounter += Mathf.RoundToInt(value * value);
		sectorProceduralInfo.YearDiscovered = DiscoveryYearCounter;
		// The name is written back through the ref parameter. For example, seed 42 gives the name
		// "42".
		inSectorInfo.Name = inSeed.ToString();
		return sectorProceduralInfo;
	}

	private static int DiscoveryYearCounter = 3127;

	public int Faction;

	public int FactionYearDiscovered;

	public int YearDiscovered;

	public bool HasPlanet;
}
