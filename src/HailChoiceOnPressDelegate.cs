/// <summary>
/// Receives the hail choice whose dialogue button was pressed.
/// </summary>
public delegate void HailChoiceOnPressDelegate(PLHailChoice inChoice);
