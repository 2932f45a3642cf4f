/// <summary>
/// Runs a trading row's buy or sell action for the component at the given price.
/// </summary>
public delegate void OnClickActionBtn(PLShipComponent inComp, int inPrice);
