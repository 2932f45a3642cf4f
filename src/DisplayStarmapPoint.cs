/*
 * Holds an image, a label, sector info and a smoothed alpha value.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayStarmapPoint
{
	public Image Texture;

	public Text Label;

	public PLSectorInfo MySectorInfo;

	public float TwinkleSmoothCurrentAlpha;
}
