/// <summary>
/// Planet of the medical supplies mission sector (Meuva 7), on level 20.
/// </summary>
public class PLMedicalSuppliesMissionPlanetEncounter : PLPersistantPlanetEncounterInstance
{
	public PLMedicalSuppliesMissionPlanetEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		LevelID = 20;
	}
}
