/*
 * Serializable record pairing a renderer with a minimum quality level and an on-ship flag.
 */
using System;
using UnityEngine;

[Serializable]
public class DisableObjectInfo
{
	public int minQualityLevel;

	public Renderer myRenderer;

	public bool isOnShip;
}
