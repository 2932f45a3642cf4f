/*
 * Base game component: on Awake it registers itself as the network manager's current game, and on
 * Start it switches the camera to local-pawn mode unless the camera is already in the Pilot,
 * Turret, SensorDish or LocalPawn mode. On each GUI pass it opens the class selection menu while
 * the local player has no class or has not started. Subclasses override IsOnShip,
 * GetSpawnTransformForClass, InitAtHubID and SpawnBots. SpawnSimpleCombatBotAtTransformForPlayer
 * uses IsOnShip to set a bot player's OnPlanet flag, then creates a networked pawn wired to a bot
 * controller.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLGame : PLMonoBehaviour
{
	public PLPlayerController MyPlayerController;

	public GameObject PawnPrefab;

	public GameObject RiftPawnPrefab;

	public GUIStyle guiStyleSystemText;

	public Texture2D crosshairDefault;

	public Texture2D WhitePixel;

	public Material ColoredMaterial;

	public GameObject SpiderPrefab;

	public bool IsCommandHUDActive;

	public PLPawn LookingAtPawn;

	public Light DirectionalLight_Exterior;

	public Quaternion DirectionalLight_ExteriorRotation;

	public Color DirectionalLight_ExteriorColor;

	public Color Alt_FogColor;

	public Color Alt_FogColor2;

	public float Alt_FogAmt;

	public float Alt_FogMaxAmt;

	public float Alt_FogMultiplier;

	public float Alt_DirFog1Scale;

	public float Alt_DirFog1Pow;

	public float Alt_DirFog2Scale;

	public float Alt_FogColor2DepthMin;

	public float Alt_FogColorAmbientBrightness;

	public bool Alt_DirFogEnabled;

	public bool Alt_DirFog_OverrideDirection;

	public Vector3 Alt_DirFog_Direction;

	public PLBoardableSpaceObject[] ManualBoardableSpaceObjects;

	/// <summary>
	/// Seconds since the first Update, summed from frame deltas; it only delays the one-time setup
	/// flag.
	/// </summary>
	private float m_Lifetime;

	/// <summary>
	/// Set once in Update and never cleared by this class.
	/// </summary>
	private bool HasDoneSetup;

	public ProFlare SpaceStarFlare;

	public bool ShouldTintStarFlare;

	public ProFlare SurfaceDayFlare;

	public ProFlare SurfaceNightFlare;

	private List<global::UnityEngine.Light> dirLights = new List<global::UnityEngine.Light>();

	protected override void Awake()
	{
		base.Awake();
		// Awake runs before Start, so registering here makes this game reachable through the
		// network manager before other components start.
		PLNetworkManager.Instance.CurrentGame = this;
	}

	protected override void Start()
	{
		base.Start();
		PLEncounterManager.Instance.IsInPreGame = false;
		// The camera is only forced into local-pawn mode when it is in some other mode, so a
		// player who is piloting, on a turret or at the sensor dish keeps that view.
		if (PLCameraSystem.Instance != null && PLCameraSystem.Instance.GetModeString() != "Pilot" && PLCameraSystem.Instance.GetModeString() != "Turret" && PLCameraSystem.Instance.GetModeString() != "SensorDish" && PLCameraSystem.Instance.GetModeString() != "LocalPawn")
		{
			PLCameraSystem.Instance.ChangeCameraMode(new PLCameraMode_LocalPawn());
		}
	}

	public virtual bool IsOnShip()
	{
		return false;
	}

	protected virtual void SpawnBots()
	{
	}

	public void SpawnSimpleCombatBotAtTransformForPlayer(Vector3 pos, PLPlayer newPlayer, string pawnPrefabString)
	{
		newPlayer.OnPlanet = !this.IsOnShip();
		Debug.Log("spawning bot pawn - PID: " + newPlayer.GetPlayerID().ToString());
		// A downward ray starting one unit above pos probes up to 7 units. On a hit the pawn
		// spawns 2.5 units above the ground; otherwise it spawns exactly at pos. Example: ground 3
		// units below pos is hit at distance 4, giving a spawn 0.5 units below pos.
		Ray ray = default(global::UnityEngine.Ray);
		ray.origin = pos + Vector3.up;
		ray.direction = new Vector3(0f, -1f, 0f);
		RaycastHit raycastHit = default(RaycastHit);
		Vector3 spawnPosition = pos;
		if (Physics.Raycast(ray, out raycastHit, 7f))
		{
			spawnPosition = raycastHit.point + Vector3.up * 2.5f;
		}
		// Photon instantiates the prefab by name from the NetworkPrefabs folder, with group 0, so
		// it is created across the network.
		GameObject spawnedObject = PhotonNetwork.Instantiate("NetworkPrefabs/" + pawnPrefabString, spawnPosition, Quaternion.identity, 0);
		GameObject pawnObject = spawnedObject;
		PLPawn pawn = (PLPawn)pawnObject.GetComponent(typeof(PLPawn));
		pawn.SetPlayerID(newPlayer.GetPlayerID());
		newPlayer.SetPawn(pawn);
		// The bot joins team 1 and gets a newly added PLBotController, linked to the pawn and to
		// the player's bot.
		newPlayer.TeamID = 1;
		pawn.MyController = pawnObject.AddComponent<PLBotController>();
		pawn.MyController.MyPawn = pawn;
		((PLBotController)pawn.MyController).MyBot = newPlayer.MyBot;
	}

	public virtual Transform GetSpawnTransformForClass(int classID, PLShipInfo shipInfo)
	{
		return null;
	}

	public virtual void Update()
	{
		this.m_Lifetime += Time.deltaTime;
		// The flag is set once more than one second has passed and both the local player and the
		// current encounter info exist; once set, the check does not fire again.
		if (this.m_Lifetime > 1f && !this.HasDoneSetup && PLNetworkManager.Instance.LocalPlayer != null && PLEncounterManager.Instance.GetCPEI() != null)
		{
			this.HasDoneSetup = true;
		}
	}

	public virtual void InitAtHubID(int inHubID)
	{
	}

	public bool ShouldShowClassSelectionScreen()
	{
		// True while a local player exists and either has class ID -1 or has not started; false
		// when there is no local player yet.
		return PLNetworkManager.Instance.LocalPlayer != null && (PLNetworkManager.Instance.LocalPlayer.GetClassID() == -1 || !PLNetworkManager.Instance.LocalPlayer.GetHasStarted());
	}

	public virtual void OnGUI()
	{
		// OnGUI can run several times per frame, so Activate may be called repeatedly while the
		// condition holds. The menu is held back while the pawn appearance menu is showing.
		if (this.ShouldShowClassSelectionScreen() && !PLUIPawnAppearanceMenu.Instance.Visuals.activeSelf)
		{
			PLUIClassSelectionMenu.Instance.Activate();
		}
	}
}
