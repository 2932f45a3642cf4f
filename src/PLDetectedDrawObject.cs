/// <summary>
/// Groups the UI widgets, sensor reference and destroy flag for one detected object's marker.
/// </summary>
public class PLDetectedDrawObject
{
	/// <summary>
	/// The {0:F1} pattern gives one decimal place, e.g. 12.34 reads as 12.3 km.
	/// </summary>
	public PLCachedFormatString<float> cDistLabel = new PLCachedFormatString<float>("{0:F1} km");

	public UIWidget RootPanel;

	public UILabel NameLabel;

	public UILabel DistLabel;

	public UISprite BGSprite;

	public PLSensorObject SensorObject;

	public bool ShouldDestroy;
}
