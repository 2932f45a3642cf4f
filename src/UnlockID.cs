/// <summary>
/// Identifies one cosmetic item the player has opened, stored in progress.data by
/// PLGameProgressManager. A struct of exactly these three ints, which callers fill field by field.
/// </summary>
public struct UnlockID
{
	public int pawnType;

	public int cosmeticType;

	public int cosmeticID;
}
