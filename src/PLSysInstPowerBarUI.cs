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

	/// <summary>
	/// Keeps the slider on the conduit's current power, so changes made by other crew members or
	/// received from the server show up. Setting the slider also runs its listener, which records
	/// the value as the local player's setting.
	/// </summary>
	private void Update()
	{
		if (this.Ship == null || this.Slider == null || this.Ship.PowerPercent_SysIntConduits == null || this.ID < 0 || this.ID >= this.Ship.PowerPercent_SysIntConduits.Length)
		{
			return;
		}
		float power = this.Ship.PowerPercent_SysIntConduits[this.ID];
		if (this.Slider.value != power)
		{
			this.Slider.value = power;
		}
	}
}
