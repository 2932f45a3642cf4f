/*
 * Builds a seeded debris field. InitGame instantiates the graveyard prefab at the origin with a
 * seed-derived rotation, has its PLRandomChildItem generate children from the galaxy seed plus the
 * hub ID, and scales the root to 0.2. Children tagged Mines or Scraps then get mine or scrap
 * objects. Setup, CreateAsteroids and CreatePlanet are empty, and PlayerLeave destroys the root
 * that GraveyardRoot holds.
 */
using System;
using UnityEngine;

public class PLGraveyardEncounter : PLPersistantEncounterInstance
{
	public PLGraveyardEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
	}

	public override void Setup(int inHubID)
	{
	}

	protected override void CreateAsteroids(int inHubID)
	{
	}

	protected override void CreatePlanet()
	{
	}

	public override void PlayerLeave()
	{
		base.PlayerLeave();
		if (this.GraveyardRoot != null)
		{
			UnityEngine.Object.Destroy(this.GraveyardRoot.gameObject);
		}
	}

	public override void InitGame(int inHubID)
	{
		// For example, galaxy seed 7 and hub 3 give 7*10 + 3*50 = 220 here, and 7 + 3 = 10 for
		// GenerateFromSeed.
		PLRand plrand = new PLRand(PLServer.Instance.GalaxySeed * 10 + inHubID * 50);
		base.InitGame(inHubID);
		// A NextDouble of 0.75 maps to 0.75*2 - 1 = 0.5, which becomes a 180 degree Euler angle
		// after the scale by 360.
		float x = (float)(plrand.NextDouble() * 2.0) - 1f;
		float y = (float)(plrand.NextDouble() * 2.0) - 1f;
		float z = (float)(plrand.NextDouble() * 2.0) - 1f;
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.GraveyardPrefab, Vector3.zero, Quaternion.Euler(new Vector3(x, y, z) * 360f));
		if (gameObject != null)
		{
			this.GraveyardRoot = gameObject.GetComponent<PLRandomChildItem>();
			if (this.GraveyardRoot != null)
			{
				this.GraveyardRoot.GenerateFromSeed(PLServer.Instance.GalaxySeed + inHubID);
			}
			this.GraveyardRoot.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
			this.CreateSpecialObjects();
		}
	}

	private void CreateSpecialObjects()
	{
		foreach (Transform transform in this.GraveyardRoot.GetComponentsInChildren<Transform>())
		{
			// A UnityException from one child is logged, and the loop continues with the next
			// child.
			try
			{
				if (transform.CompareTag("Mines"))
				{
					this.CreateMineAtTransform(transform);
				}
				else if (transform.CompareTag("Scraps"))
				{
					this.CreateScrapAtTransform(transform);
				}
			}
			catch (UnityException ex)
			{
				Debug.Log(ex.Message);
			}
		}
	}

	private void CreateMineAtTransform(Transform transform)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.ProximityMinePrefab, transform.position, transform.rotation);
		PLProximityMine component = gameObject.GetComponent<PLProximityMine>();
		// Mines get the same 0.2 scale as the root; scrap keeps its prefab scale.
		gameObject.transform.localScale *= 0.2f;
		if (component != null)
		{
			PLSpecialEncounterNetObject.InitNewObject(component, this);
		}
	}

	private void CreateScrapAtTransform(Transform transform)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.ScrapPrefab, transform.position, transform.rotation);
		PLSpaceScrap component = gameObject.GetComponent<PLSpaceScrap>();
		if (component != null)
		{
			PLSpecialEncounterNetObject.InitNewObject(component, this);
		}
	}

	private PLRandomChildItem GraveyardRoot;
}
