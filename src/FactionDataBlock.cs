/// <summary>
/// One faction's galaxy-spread settings as stored in a save file. A struct, because LoadFromFile
/// allocates the array and then sets each element's fields in place.
/// </summary>
public struct FactionDataBlock
{
	public int ID;

	public float Continuous_GalaxySpreadLimit;

	public float Continuous_GalaxySpreadFactor;
}
