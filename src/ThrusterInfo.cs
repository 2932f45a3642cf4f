/*
 * Holds a thruster's particle system and light with a colour.
 */
using UnityEngine;

public class ThrusterInfo
{
	public ParticleSystem PS;

	public Light Light;

	public Color OrigColor;
}
