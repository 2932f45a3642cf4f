/// <summary>
/// A PLHailChoiceDelegate that also receives the dialogue line the choice stands for.
/// </summary>
public delegate void PLHailChoiceDelegateLineData(LineData inLineData, bool authority, bool local);
