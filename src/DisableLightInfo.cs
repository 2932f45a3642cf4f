/*
 * Serializable record pairing a light with a minimum quality level and an on-ship flag.
 */
using System;
using UnityEngine;

[Serializable]
public class DisableLightInfo
{
	public Light light;

	public bool isOnShip;

	public int minQualityLevel = 0;
}
