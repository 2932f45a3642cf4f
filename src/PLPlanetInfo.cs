/// <summary>
/// Describes a generated planet: SetupPlanet draws mass, gravity, an atmosphere breakdown and a
/// name in a fixed order from a PLRand seeded with the given seed, and GetLevelIDOfPlanet maps the
/// planet type to a level id.
/// </summary>
public class PLPlanetInfo
{
	public void SetupPlanet(int inType, int inSeed)
	{
		this.PlanetType = inType;
		PLRand plrand = new PLRand(inSeed);
		this.Mass = (float)(plrand.NextDouble() * 3.0) + 3.5f;
		// Gravity scales 9.81 by mass over 5.972; a draw of 0.5 gives mass 5.0 and gravity of
		// about 8.21.
		this.Gravity = this.Mass / 5.972f * 9.81f;
		this.AtmosphereBreathability = (float)plrand.NextDouble();
		if (this.AtmosphereBreathability > 0.5f)
		{
			this.Atmo_Unknown = (float)(plrand.NextDouble() * 2.0);
			this.Atmo_Argon = (float)(plrand.NextDouble() * 3.0) + 1f;
			this.Atmo_Other = (float)(plrand.NextDouble() * 3.0) + 2f;
			this.Atmo_Oxygen = (float)(plrand.NextDouble() * 10.0) + 15f;
			// Nitrogen takes the remainder so the five gases total 100; with every draw at 0.5
			// this gives 1, 2.5, 3.5 and 20, leaving 73.
			this.Atmo_Nitrogen = 100f - (this.Atmo_Unknown + this.Atmo_Argon + this.Atmo_Other + this.Atmo_Oxygen);
		}
		else
		{
			this.Atmo_Unknown = (float)(plrand.NextDouble() * 12.0) + 5f;
			this.Atmo_Argon = (float)(plrand.NextDouble() * 15.0) + 10f;
			this.Atmo_Other = (float)(plrand.NextDouble() * 18.0) + 10f;
			this.Atmo_Oxygen = (float)(plrand.NextDouble() * 5.0) + 5f;
			this.Atmo_Nitrogen = 100f - (this.Atmo_Unknown + this.Atmo_Argon + this.Atmo_Other + this.Atmo_Oxygen);
		}
		this.PlanetName = this.AllNames[plrand.Next(this.AllNames.Length)];
		int num = plrand.Next(6) + 2;
		// The number is drawn before the coin flip, so it takes a draw even when it isn't
		// appended.
		if (plrand.Next(2) == 0)
		{
			this.PlanetName = this.PlanetName + " " + num.ToString();
		}
	}

	public int GetLevelIDOfPlanet()
	{
		int planetType = this.PlanetType;
		// Type 1 gives level 2; type 0 and every other type give 3.
		if (planetType == 0)
		{
			return 3;
		}
		if (planetType != 1)
		{
			return 3;
		}
		return 2;
	}

	public int MaxPlanetType = 2;

	public int PlanetType;

	public float Mass;

	public float AtmosphereBreathability;

	public float Atmo_Unknown;

	public float Atmo_Argon;

	public float Atmo_Other;

	public float Atmo_Oxygen;

	public float Atmo_Nitrogen;

	public float Gravity;

	public int DiscoveryDate;

	public string PlanetName;

	private string[] AllNames = new string[]
	{
		"Klast",
		"Thaumn",
		"Katha",
		"Nessa",
		"Etesh",
		"Kresh",
		"Hegue",
		"Coste",
		"Draseck",
		"Yierte",
		"Plarte",
		"Kleck",
		"Ergell",
		"Desue"
	};
}
