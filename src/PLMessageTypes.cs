/*
 * Plain data holders: one for a crew warning's text, color, type and display start time, and one
 * for a notification's info, UI objects and last activation time.
 */
using UnityEngine;

public class CrewWarningTimingInfo
{
	public string Text;

	public float TimeStartDisplay;

	public Color Color;

	public EWarningType WarningType;

	public CrewWarningTimingInfo(string inText, Color inColor, EWarningType inType = EWarningType.E_NORMAL)
	{
		this.Text = inText;
		// Starts at float.MinValue, the lowest float, until a display time is assigned.
		this.TimeStartDisplay = float.MinValue;
		this.Color = inColor;
		this.WarningType = inType;
	}
}

public class NotificationDisplay
{
	public float LastActivationTime;

	public NotificationInfo Info;

	public GameObject Root;

	public RectTransform RectTransform;

	public UnityEngine.UI.Text Label;

	public NotificationDisplay(NotificationInfo inInfo)
	{
		this.Info = inInfo;
	}

	/// <summary>
	/// Stamps the current game time as the latest activation.
	/// </summary>
	public void Activate()
	{
		this.LastActivationTime = Time.time;
	}
}
