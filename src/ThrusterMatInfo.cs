/*
 * Pairs a thruster material with a colour stored beside it.
 */
using UnityEngine;

public class ThrusterMatInfo
{
	public Material Mat;

	public Color OrigColor;
}
