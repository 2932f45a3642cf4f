/// <summary>
/// Buy action of a custom shop row; the row that was clicked is passed in.
/// </summary>
public delegate void OnClickBuy(PLShopItemDisplay_Custom inSID);
