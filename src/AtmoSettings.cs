/*
 * Holds an area's base atmosphere values and works out local temperature and acidity at a point.
 * It scans the global lists of temperature and acid sources in PLGameStatic. A source only counts
 * if it is in the player's current interior and on the player's side (planet or ship). The
 * temperature result blends toward the best source, while acidity becomes true inside the best
 * source's range.
 */
using System;
using UnityEngine;

[Serializable]
public class AtmoSettings
{
	public float Temperature = 1f;

	public bool Acidic;

	public bool Oxygen = true;

	public float Radiation;

	/// <summary>
	/// Copies all four values field by field; a null source leaves this instance unchanged.
	/// </summary>
	public void CopyFrom(AtmoSettings atmoB)
	{
		if (atmoB == null)
		{
			return;
		}
		this.Temperature = atmoB.Temperature;
		this.Acidic = atmoB.Acidic;
		this.Oxygen = atmoB.Oxygen;
		this.Radiation = atmoB.Radiation;
	}

	/// <summary>
	/// Picks the source with the lowest score of distance plus normalized distance, then lerps
	/// toward its temperature. Example: MinRange 2, MaxRange 10, distance 6 gives num4 0.5, so the
	/// result is halfway between base and source. At or inside MinRange, num4 is 0 or less, so the
	/// result is the source temperature. At or beyond MaxRange the base Temperature is returned.
	/// </summary>
	public float CalculateTempAtPosition(Vector3 inPos, PLPlayer player)
	{
		if (PLGameStatic.Instance != null && player != null)
		{
			float num = float.MaxValue;
			float num2 = 0f;
			float num3 = 0f;
			PLTempRadius pLTempRadius = null;
			foreach (PLTempRadius pLTempRadius2 in PLGameStatic.Instance.m_TempRadius)
			{
				// The XOR keeps ship sources only while the player is off-planet, and non-ship
				// sources only while on a planet.
				if (pLTempRadius2 != null && (player.OnPlanet ^ pLTempRadius2.IsOnShip) && player.CurrentInterior == pLTempRadius2.MyInterior)
				{
					float magnitude = (pLTempRadius2.transform.position - inPos).magnitude;
					float num4 = (magnitude - pLTempRadius2.MinRange) / (pLTempRadius2.MaxRange - pLTempRadius2.MinRange);
					float num5 = magnitude + num4;
					if (num5 < num)
					{
						num = num5;
						pLTempRadius = pLTempRadius2;
						num2 = num4;
						num3 = magnitude;
					}
				}
			}
			if (pLTempRadius != null && num3 < pLTempRadius.MaxRange)
			{
				return Mathf.Lerp(this.Temperature, pLTempRadius.Temperature, 1f - Mathf.Clamp01(num2));
			}
		}
		return this.Temperature;
	}

	public bool CalculateAcidAtPosition(Vector3 inPos, PLPlayer player)
	{
		if (PLGameStatic.Instance != null)
		{
			float num = float.MaxValue;
			float num2 = 0f;
			float num3 = 0f;
			PLAcidRadius pLAcidRadius = null;
			foreach (PLAcidRadius pLAcidRadius2 in PLGameStatic.Instance.m_AcidRadius)
			{
				if (pLAcidRadius2 != null && (player.OnPlanet ^ pLAcidRadius2.IsOnShip) && player.CurrentInterior == pLAcidRadius2.MyInterior)
				{
					float magnitude = (pLAcidRadius2.transform.position - inPos).magnitude;
					float num4 = magnitude - pLAcidRadius2.Range;
					float num5 = magnitude + num4;
					if (num5 < num)
					{
						num = num5;
						pLAcidRadius = pLAcidRadius2;
						num2 = num4;
						num3 = magnitude;
					}
				}
			}
			// Inside the chosen source's Range this returns true; otherwise it falls back to
			// Acidic, so an acidic base stays acidic everywhere.
			if (pLAcidRadius != null && num3 < pLAcidRadius.Range)
			{
				return true;
			}
		}
		return this.Acidic;
	}
}
