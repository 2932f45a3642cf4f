/// <summary>
/// Receives the hail target whose button was clicked.
/// </summary>
public delegate void HailTargetOnPressDelegate(PLHailTarget inTarget);
