/// <summary>
/// Ship-log entry addressing. EntryRecipient values are passed as the last int argument of
/// PLServer.AddToShipLog, so they are int constants; ShipLog is that argument's default (0).
/// </summary>
public class SpaceCraftLogEntry
{
	public static class EntryRecipient
	{
		public const int ShipLog = 0;
	}
}
