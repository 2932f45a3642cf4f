/// <summary>
/// A choice every encounter offers, such as "attack" or "closecomms", made from its type alone. It
/// has no parent encounter, so the encounter adds it itself (PLEncounter.AddDefaultChoices).
/// </summary>
public class PLDefaultChoice : PLChoice
{
	public PLDefaultChoice(string inType) : base(null)
	{
		this.MyType = inType;
	}
}
