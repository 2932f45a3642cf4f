/// <summary>
/// Gives the text shown on a trading row's action button for the component; the trading menu
/// parses it back as the price.
/// </summary>
public delegate string GetActionLabel(PLShipComponent inComp);
