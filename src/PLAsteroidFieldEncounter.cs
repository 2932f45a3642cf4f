/*
 * Builds a seeded asteroid field when the custom load runs. Up to 350 asteroids are scattered in a
 * shell around the origin. Each one is placed only where it does not overlap an asteroid already
 * made. InitGame thins the fog after the base init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLAsteroidFieldEncounter : PLPersistantEncounterInstance
{
	public PLAsteroidFieldEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
	}

	protected override void CreateAsteroids(int inHubID)
	{
	}

	public override void InitGame(int inHubID)
	{
		base.InitGame(inHubID);
		this.m_FogAmt = 2f;
		this.m_FogMaxAmt = 0.15f;
	}

	public override void InitGameCustomLoadFunction(int data0, int data1)
	{
		base.InitGameCustomLoadFunction(data0, data1);
		// The seed is the galaxy seed plus data0, so the same values always give the same layout.
		PLRand plrand = new PLRand(PLServer.Instance.GalaxySeed + data0);
		List<GameObject> list = new List<GameObject>();
		for (int i = 0; i < 350; i++)
		{
			for (int j = 0; j < 15; j++)
			{
				float num = (float)(plrand.NextDouble() * 2.0) - 1f;
				float num2 = (float)(plrand.NextDouble() * 2.0) - 1f;
				float num3 = (float)(plrand.NextDouble() * 2.0) - 1f;
				// The distance is 300 plus 7000 times the product of two draws, so far points are
				// rarer. For example, draws of 0.5 and 0.5 give 300 + 1750 = 2050.
				Vector3 b = new Vector3(num, num2, num3).normalized * (300f + plrand.NextFloat() * plrand.NextFloat() * 7000f);
				bool flag = false;
				// The scale grows with distance. At 2050 it is 2250 × 0.25 = 562.5, plus 0.2 and
				// 0.8 times a further draw.
				float num4 = (b.magnitude + 200f) * 0.25f + (0.2f + plrand.NextFloat() * 0.8f);
				foreach (GameObject gameObject in list)
				{
					float num5 = Vector3.SqrMagnitude(gameObject.transform.position - b);
					// Two asteroids overlap when their centres are closer than 0.3 times the sum
					// of their scales. Squared values are compared so no square root is needed.
					if (num5 < Mathf.Pow((gameObject.transform.localScale.x + num4) * 0.3f, 2f))
					{
						flag = true;
						break;
					}
				}
				if (!flag)
				{
					GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.AsteroidFieldPrefab, b, Quaternion.Euler(new Vector3(plrand.NextFloat(), plrand.NextFloat(), plrand.NextFloat()) * 360f));
					gameObject2.transform.localScale = new Vector3(num4, num4, num4);
					list.Add(gameObject2);
					// After a placement, this break moves on to the next of the 350 slots. A slot
					// whose 15 tries all overlap adds nothing.
					break;
				}
			}
		}
	}
}
