/// <summary>
/// A PLHailChoiceDelegate that also receives the int stored with the choice.
/// </summary>
public delegate void PLHailChoiceDelegateData(int inData, bool authority, bool local);
