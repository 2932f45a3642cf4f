/*
 * Serializable record holding a light, its original shadow mode and a shadow minimum level that
 * defaults to 2.
 */
using System;
using UnityEngine;

[Serializable]
public class QualityLightInfo
{
	public Light light;

	public LightShadows originalShadows;

	public int shadowMinLevel = 2;
}
