/// <summary>
/// Default computer program. Priority 0: when the computer is overloaded each pass cuts it by
/// half.
/// </summary>
public class PLVirusScannerProgram : PLProgram
{
	public PLVirusScannerProgram(float inUsage) : base("VirusScanner", "Virus Scanner", "Scans the ship's systems for viruses.", inUsage, 0)
	{
	}
}
