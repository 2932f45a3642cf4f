/// <summary>
/// Called when a dialogue actor shows a new line.
/// </summary>
public delegate void PLNewLineCallback();
