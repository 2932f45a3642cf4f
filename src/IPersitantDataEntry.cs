/// <summary>
/// Marks an entry kept in an encounter's persistent data (PLPersistantEncounterData), such as a
/// trader's stock.
/// </summary>
public interface IPersitantDataEntry
{
}
