/// <summary>
/// The AOG hideout planet (Karattis), on level 46.
/// </summary>
public class PLAOGHideoutPlanetEncounter : PLPersistantPlanetEncounterInstance
{
	public PLAOGHideoutPlanetEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		LevelID = 46;
	}
}
