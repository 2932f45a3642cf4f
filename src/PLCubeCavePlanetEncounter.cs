/// <summary>
/// Cave planet of the cube caves, on level 49, with the cave ambience.
/// </summary>
public class PLCubeCavePlanetEncounter : PLPersistantPlanetEncounterInstance
{
	public PLCubeCavePlanetEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		LevelID = 49;
		m_PlanetAmbienceSFXEvent = "sx_planet_cave_ambience";
	}
}
