/// <summary>
/// A void delegate type that takes one PLShipComponent argument.
/// </summary>
public delegate void ComponentUpdatedDelegate(PLShipComponent inComponent);
