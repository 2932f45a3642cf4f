/// <summary>
/// Runs a picked hail choice. authority is true on the side that owns the outcome, local on the
/// client that picked it.
/// </summary>
public delegate void PLHailChoiceDelegate(bool authority, bool local);
