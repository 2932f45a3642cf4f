using UnityEngine.UI;

/// <summary>
/// The slider of a system power bar (0 to 1 of the conduit's power); UI is the bar it belongs to.
/// </summary>
public class PLSysIntUISlider : Slider
{
	public PLSysInstPowerBarUI UI;
}
