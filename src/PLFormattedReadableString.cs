/// <summary>
/// One cached result of PLReadableStringManager: a player-entered string and its filtered form.
/// </summary>
public class PLFormattedReadableString
{
	public string InputString;

	public string ResultString;
}
