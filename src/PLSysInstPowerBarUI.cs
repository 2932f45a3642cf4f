using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One power bar on a ship system's interior panel (PLShipInfo.CreatePowerBar builds it): a slider
/// for the power given to conduit ID, a Usage fill the ship updates with the power drawn, and a
/// Name label.
/// </summary>
public class PLSysInstPowerBarUI : MonoBehaviour
{
	public PLShipInfo Ship;

	/// <summary>
	/// Index into Ship.PowerPercent_SysIntConduits.
	/// </summary>
	public int ID;

	public PLSysIntUISlider Slider;

	public Image Usage;

	public Image Triangle;

	public Text Name;
}
