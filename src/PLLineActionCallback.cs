/// <summary>
/// Called when a dialogue line runs an action the actor's owner must carry out, such as
/// "Open_Trading_Window" or "Extort_Credits", with the action's parameter and the line.
/// </summary>
public delegate void PLLineActionCallback(string inAction, string inParam, LineData inLine);
