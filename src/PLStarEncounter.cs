/*
 * Star encounter with no planet or asteroids, its exterior light tinted 20% toward white from the
 * fog color and turned to a fixed 180-degree yaw. Update waits for the Space object, a camera, the
 * game and server, and the hub ID stored by InitGame. It then seeds the random child items once
 * from galaxy seed plus hub ID and retints the light from the first active mesh's color. Every
 * frame the object is kept 5000 units ahead of the main camera along world z.
 */
using UnityEngine;

public class PLStarEncounter : PLPersistantEncounterInstance
{
	public PLStarEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
	}

	private PLRandomChildItem RandomChildItem;
	private bool SetupRCI = false;
	/// <summary>
	/// -1 until InitGame runs; Update does nothing before then.
	/// </summary>
	private int hubID = -1;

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
			PLNetworkManager.Instance.CurrentGame.DirectionalLight_ExteriorColor = Color.Lerp( m_FogColor, Color.white, 0.2f );
			PLNetworkManager.Instance.CurrentGame.DirectionalLight_ExteriorRotation = Quaternion.Euler(0, 180f, 0);
		}
	}

	public override void Update()
	{
		base.Update ();
		
		if (RandomChildItem == null)
		{
			GameObject go = GameObject.Find("Space");
			if (go != null)
			{
				RandomChildItem = go.GetComponent<PLRandomChildItem>();
			}
		}

		if (RandomChildItem != null && PLCameraSystem.GetACamera() != null && PLNetworkManager.Instance.CurrentGame != null && PLServer.Instance != null && hubID != -1)
		{
			if (!SetupRCI)
			{
				RandomChildItem.GenerateFromSeed(PLServer.Instance.GalaxySeed + hubID);
				SetupRCI = true;
				MeshRenderer[] array = RandomChildItem.GetComponentsInChildren<MeshRenderer>(false);
				if (array.Length > 0)
				{
					PLNetworkManager.Instance.CurrentGame.DirectionalLight_ExteriorColor = Color.Lerp(array[0].material.GetColor("_MainColor"), Color.white, 0.15f);
				}
			}

			Vector3 pos = PLCameraSystem.Instance.CurrentSubSystem.MainCameras[0].transform.position;

			RandomChildItem.transform.position = pos + new Vector3(0f, 0f, 5000f);
		}
	}

	public override void InitGame(int inHubID)
	{
		base.InitGame(inHubID);
		hubID = inHubID;
	}
}
