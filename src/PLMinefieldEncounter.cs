/*
 * Fills a sector with proximity mines and scrap when the game initialises. The base Setup,
 * asteroids and planet are overridden with empty bodies. CreateMinefield lays a 6×6×6 grid 180
 * units apart with its centre kept clear, then adds up to 64 seeded mines on a 300–600 shell.
 * CreateScrap then scatters up to 64 scrap pieces in the same shell, keeping them clear of those
 * mines. Both seeds come from the galaxy seed plus the current hub, so a hub always gets the same
 * layout. Mines must be filled before CreateScrap runs.
 */
using UnityEngine;
using Photon;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

public class PLMinefieldEncounter : PLPersistantEncounterInstance
{
	/// <summary>
	/// Holds every mine CreateMinefield placed; CreateScrap reads it for spacing.
	/// </summary>
	private List<PLProximityMine> Mines = new List<PLProximityMine>();

	public PLMinefieldEncounter(PLEncounter inEncounter,int inScenarioID) : base(inEncounter, inScenarioID)
	{
	}

	/// <summary>
	/// With no base call, the base class's Setup never runs for this encounter.
	/// </summary>
	public override void Setup(int inHubID) {
	}

	protected override void CreateAsteroids(int inHubID)
	{
	}

	protected override void CreatePlanet() {
	}

	public override void PlayerEnter(int inID) {
		
		base.PlayerEnter(inID);
	}

	public override void InitGame(int inHubID)
	{
		base.InitGame(inHubID);

		this.CreateMinefield();
		this.CreateScrap();
	}

	private void CreateMinefield()
	{
		float lSpread = 180.0f;

		System.Random lRand = new System.Random(PLServer.Instance.GalaxySeed + PLServer.Instance.GetCurrentHubID());
		int lLoopSize = 6;
		// The loops run from -3 to 2, giving six values per axis and offsets of -540 to 360, so
		// the grid sits off-centre.
		int lHalfLoop = lLoopSize/2;
		
		for(int x = -lHalfLoop; x < lHalfLoop; x++)
		{
			for(int y = -lHalfLoop; y < lHalfLoop; y++)
			{
				for(int z = -lHalfLoop; z < lHalfLoop; z++)
				{
					Vector3 lPos = new Vector3(x * lSpread, y * lSpread, z * lSpread);
					// This clears the centre: (180,180,180) has a length of about 312 and is kept,
					// while (180,180,0) is about 255 and is skipped.
					if (lPos.magnitude > 300.0f)
					{
						GameObject lNewMine = GameObject.Instantiate(PLGlobal.Instance.ProximityMinePrefab, lPos, Quaternion.identity);
						PLProximityMine lMineInfo = lNewMine.GetComponent<PLProximityMine>();
						// Mines are shrunk to 20% of the prefab's scale.
						lNewMine.transform.localScale *= 0.20f;

						if (lMineInfo != null)
						{
							PLSpecialEncounterNetObject.InitNewObject(lMineInfo, this);
						}

						Mines.Add(lMineInfo);
					}
				}
			}
		}

		float lMaxDist = 600;
		float lMinDist = 300;
		int lExtraMineNum = 64;
		for (int i = 0; i < lExtraMineNum; ++i)
		{
			Vector3 lStartPos = new Vector3((float)(lRand.NextDouble() - 0.5) * 2, (float)(lRand.NextDouble() - 0.5) * 2, (float)(lRand.NextDouble() - 0.5) * 2);
			lStartPos = lStartPos.normalized;
			// A cube sample is normalized for direction, then set to a radius of 300 plus up to
			// 300, giving 300–600 units.
			lStartPos = lStartPos * (lMinDist + (float)(lRand.NextDouble() * (lMaxDist - lMinDist)));
			bool lNoNearbyMines = true;
			foreach (PLProximityMine lMine in Mines)
			{
				float lSqDist = Vector3.SqrMagnitude(lMine.transform.position - lStartPos);
				// A spot within 25 units of any mine is dropped, not retried, so fewer than 64
				// extra mines can appear.
				if (lSqDist < (25.0f * 25.0f))
				{
					lNoNearbyMines = false;
					break;
				}
			}
			if (lNoNearbyMines)
			{
				GameObject lNewMine = GameObject.Instantiate(PLGlobal.Instance.ProximityMinePrefab, lStartPos, Quaternion.identity);
				PLProximityMine lMineInfo = lNewMine.GetComponent<PLProximityMine>();
				lNewMine.transform.localScale *= 0.20f;
						
				if (lMineInfo != null)
				{
					PLSpecialEncounterNetObject.InitNewObject(lMineInfo, this);
				}
				Mines.Add(lMineInfo);
			}
		}
	}
	
	private void CreateScrap()
	{
		// Its seed is derived from the CreateMinefield seed, so scrap directions differ from the
		// extra mine directions.
		System.Random lRand = new System.Random(new System.Random(PLServer.Instance.GalaxySeed + PLServer.Instance.GetCurrentHubID()).Next());

		float lMaxDist = 600;
		float lMinDist = 300;
		int lScrapNum = 64;
		for (int i = 0; i < lScrapNum; ++i)
		{
			Vector3 lStartPos = new Vector3((float)(lRand.NextDouble() - 0.5) * 2, (float)(lRand.NextDouble() - 0.5) * 2, (float)(lRand.NextDouble() - 0.5) * 2);
			lStartPos = lStartPos.normalized;
			lStartPos = lStartPos * (lMinDist + (float)(lRand.NextDouble() * (lMaxDist - lMinDist)));

			bool lNoNearbyMines = true;
			foreach (PLProximityMine lMine in Mines)
			{
				float lSqDist = Vector3.SqrMagnitude(lMine.transform.position - lStartPos);
				// Scrap keeps only 9 units from mines and isn't checked against other scrap, so
				// pieces can overlap.
				if (lSqDist < (9.0f * 9.0f))
				{
					lNoNearbyMines = false;
					break;
				}
			}
			if(lNoNearbyMines)
			{
				GameObject lNewScrap = GameObject.Instantiate(PLGlobal.Instance.ScrapPrefab, lStartPos, Quaternion.identity);
				PLSpaceScrap lScrapInfo = lNewScrap.GetComponent<PLSpaceScrap>();
				if(lScrapInfo != null)
				{
					PLSpecialEncounterNetObject.InitNewObject(lScrapInfo, this);
				}
			}
		}
	}
}
