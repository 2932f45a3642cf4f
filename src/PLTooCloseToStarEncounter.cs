/*
 * Persistent encounter with no planet or asteroids, fixed fog settings and a black ambient sky. On
 * the master client, while the player ship is here and not warping, Update periodically broadcasts
 * a fire at a random ship path node and shakes every pawn's camera. It also finds the scene object
 * named Space and generates its children once InitGame has stored the hub ID. It then keeps that
 * object at a fixed offset from the main camera.
 */
using System;
using UnityEngine;

public class PLTooCloseToStarEncounter : PLPersistantEncounterInstance
{
	public PLTooCloseToStarEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		// -1 means InitGame has not run; the Space object is left alone until then.
		this.hubID = -1;
	}

	protected override void CreatePlanet()
	{
	}

	protected override void CreateAsteroids(int inHubID)
	{
	}

	protected override void SetupExteriorLightRotation(PLRand rand)
	{
		if (PLNetworkManager.Instance.CurrentGame != null && PLNetworkManager.Instance.CurrentGame.DirectionalLight_Exterior != null)
		{
			// The exterior light gets the fog color lerped 20% toward white and a fixed 180-degree
			// yaw.
			PLNetworkManager.Instance.CurrentGame.DirectionalLight_ExteriorColor = Color.Lerp(this.m_FogColor, Color.white, 0.2f);
			PLNetworkManager.Instance.CurrentGame.DirectionalLight_ExteriorRotation = Quaternion.Euler(0f, 180f, 0f);
		}
	}

	public override void Update()
	{
		base.Update();
		// The random threshold is redrawn each frame, so an attempt comes on the first frame where
		// elapsed time beats that frame's draw between 1 and 5 seconds.
		if (PLEncounterManager.Instance.PlayerShip != null && PhotonNetwork.isMasterClient && base.PlayerInEncounter && !PLEncounterManager.Instance.PlayerShip.InWarp && Time.time - this.LastStartFireTime > UnityEngine.Random.Range(1f, 5f))
		{
			this.LastStartFireTime = Time.time;
			// Fires are added only while fewer than 20 exist; the shake below happens either way.
			if (PLEncounterManager.Instance.PlayerShip.CountNonNullFires() < 20)
			{
				PLPathNode randomNode = PLEncounterManager.Instance.PlayerShip.ShipPathNetwork.GetRandomNode();
				if (randomNode != null)
				{
					PhotonView photonView = PLServer.Instance.photonView;
					string methodName = "ClientCreateFireAtLoc";
					PhotonTargets target = PhotonTargets.All;
					// The fire goes one unit below the node, and the post-incremented server
					// counter gives each broadcast a new fire ID.
					object[] args = new object[]
					{
						PLEncounterManager.Instance.PlayerShip.ShipID,
						randomNode.transform.position - Vector3.up,
						PLServer.Instance.ServerFireIDCounter++
					};
					photonView.RPC(methodName, target, args);
				}
			}
			foreach (PLPawn pawn in PLGameStatic.Instance.AllPawns)
			{
				if (pawn != null)
				{
					// The product of three uniform values times 5 lies in 0..5 but is usually
					// small; its mean is 5/8.
					pawn.CameraShake += UnityEngine.Random.Range(0f, 1f) * UnityEngine.Random.Range(0f, 1f) * UnityEngine.Random.Range(0f, 1f) * 5f;
				}
			}
		}
		if (this.RandomChildItem == null)
		{
			GameObject spaceObject = GameObject.Find("Space");
			if (spaceObject != null)
			{
				this.RandomChildItem = spaceObject.GetComponent<PLRandomChildItem>();
			}
		}
		if (this.RandomChildItem != null && PLCameraSystem.GetACamera() != null && PLNetworkManager.Instance.CurrentGame != null && PLServer.Instance != null && this.hubID != -1)
		{
			if (!this.SetupRCI)
			{
				// Runs once per instance, seeded with GalaxySeed + hubID so a hub always yields
				// the same result. The first active child renderer's color then tints the light.
				this.RandomChildItem.GenerateFromSeed(PLServer.Instance.GalaxySeed + this.hubID);
				this.SetupRCI = true;
				MeshRenderer[] renderers = this.RandomChildItem.GetComponentsInChildren<MeshRenderer>(false);
				if (renderers.Length > 0)
				{
					PLNetworkManager.Instance.CurrentGame.DirectionalLight_ExteriorColor = Color.Lerp(renderers[0].material.color, Color.white, 0.15f);
				}
			}
			Vector3 position = PLCameraSystem.Instance.CurrentSubSystem.MainCameras[0].transform.position;
			// Set every frame, so the object stays 8000 units along world z from the main camera
			// wherever it moves.
			this.RandomChildItem.transform.position = position + new Vector3(0f, 0f, 8000f);
		}
	}

	public override void InitGame(int inHubID)
	{
		base.InitGame(inHubID);
		this.hubID = inHubID;
		RenderSettings.ambientSkyColor = new Color(0f, 0f, 0f);
		this.m_SkyboxMaterial = PLGlobal.Instance.SkyboxMats[2];
		this.m_FogColor = new Color(0.4f, 0.2f, 0f);
		this.m_FogAmt = 6f;
		this.m_FogMaxAmt = 0.9f;
		this.m_FogMultiplier = 0.1f;
	}

	private float LastStartFireTime;

	private PLRandomChildItem RandomChildItem;

	private bool SetupRCI;

	private int hubID;
}
