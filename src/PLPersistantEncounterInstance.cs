/*
 * Holds the state of one persistent sector encounter and runs it through its lifecycle. InitGame
 * seeds the skybox, fog, exterior light and asteroid field from the galaxy seed and hub ID.
 * PlayerEnter turns the server's persistent ship records for the sector into live ships through
 * SpawnEnemyShip, and OnEndWarp starts DelayedSetup, which binds scene pickups, interiors and
 * teleport targets to this instance and restores their saved state from MyPersistantData. Each
 * frame Update drives music, ambience events and ambient light, and once per visit it scans the
 * scene for spawn markers and creates mines, bots and creatures. PlayerLeave undoes the visit, and
 * virtual getters give fog and camera defaults that subclasses can override.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon;

public class PLPersistantEncounterInstance : PLEncounterInstance
{
	public float[] HullHealth;

	public bool HasPlanet;

	/// <summary>
	/// Filled by InitGameCustomLoadFunction from the ship game's manual sensor objects; this class
	/// only appends to it.
	/// </summary>
	public List<PLSensorObject> MySensorObjects;

	/// <summary>
	/// Every ship SpawnEnemyShip creates is added here. PlayerLeave clears the list but destroys
	/// the ships through PLEncounterManager.AllShips, not through this list.
	/// </summary>
	public List<PLShipInfoBase> MyCreatedShipInfos;

	public List<PLPlayerDroppedItem_WithTLIData> AllPlayerDroppedItems;

	/// <summary>
	/// Scene objects owned by this encounter, such as asteroids. ClearLevelObjects destroys every
	/// entry and empties the list.
	/// </summary>
	public List<GameObject> LevelObjects;

	/// <summary>
	/// Set by Setup on an even roll, otherwise null, and reset to null by ClearLevelObjects.
	/// </summary>
	public PLPlanetInfo ScenarioPlanetInfo;

	public Vector3 Position;

	public int LevelID;

	public bool ShouldEndWarpWithVelocity;

	/// <summary>
	/// Saved pickup, lava and teleporter state, keyed by the PickupID indices that DelayedSetup
	/// assigns. Those indices must come out the same on each visit for the saved values to match
	/// the right objects.
	/// </summary>
	public PLPersistantEncounterData MyPersistantData;

	public Color m_AmbientColor;

	public Material m_SkyboxMaterial;

	public Color m_FogColor;

	public float m_FogAmt;

	public float m_FogMaxAmt;

	public float m_FogMultiplier;

	/// <summary>
	/// One-shot latch for the spawn-marker scan in Update. PlayerLeave resets it so the scan runs
	/// again on the next visit.
	/// </summary>
	private bool SpawnedBandits;

	/// <summary>
	/// Network player objects created for bandit and guard bots; PlayerLeave destroys them through
	/// PhotonNetwork.
	/// </summary>
	public List<GameObject> MyCreatedPlayers;

	private bool SpawnedCrystals;

	public string SpaceAmbienceSFX;

	private bool m_DistressSignalActive;

	/// <summary>
	/// Set true at the end of PlayerEnter and false in PlayerLeave. It gates ambience, the
	/// encounter timer, music and the spawn scan.
	/// </summary>
	protected bool PlayerInEncounter;

	/// <summary>
	/// Seconds since the player entered. Update adds Time.deltaTime while PlayerInEncounter is true
	/// and resets it to zero otherwise.
	/// </summary>
	protected float TimePlayerInEncounter;

	/// <summary>
	/// Set by InitGame only when PLServer exists. The spawn scan in Update and the wait loop in
	/// DelayedSetup both need it.
	/// </summary>
	protected bool m_GameInitWithHubID;

	private bool m_DisableShieldsInSector;

	public ESectorVisualIndication LoadedSectorType;

	/// <summary>
	/// The ambience state posted last, so Update posts a play or stop event only when the desired
	/// state changes.
	/// </summary>
	private bool m_IsPlayingAmbience;

	/// <summary>
	/// Ambience event base name, prefixed with "play_" or "stop_" when posted. It stays empty in
	/// this class, so no ambience event is posted unless a subclass sets it.
	/// </summary>
	protected string m_AmbienceSFXEvent;

	public PLPersistantEncounterInstance(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		// Space sectors load the space scene (level 2, the first after the intro and the main menu);
		// planet, station and shop encounters set their own LevelID.
		this.LevelID = 2;
		// Every collection starts empty rather than null, because Update, PlayerLeave and
		// ClearLevelObjects iterate them without null checks.
		this.MySensorObjects = new List<PLSensorObject>();
		this.MyCreatedShipInfos = new List<PLShipInfoBase>();
		this.AllPlayerDroppedItems = new List<PLPlayerDroppedItem_WithTLIData>();
		this.LevelObjects = new List<GameObject>();
		this.MyCreatedPlayers = new List<GameObject>();
		this.MyPersistantData = new PLPersistantEncounterData();
		// The generic space ambience that PLServer stops by name; the infected encounters set their own.
		this.SpaceAmbienceSFX = "space_ambience_generic";
		// With an empty event name, the ambience check in Update stays false and PlayerLeave skips
		// its stop event.
		this.m_AmbienceSFXEvent = string.Empty;
	}

	

	public bool DistressSignalActive
	{
		get
		{
			return this.m_DistressSignalActive;
		}
		set
		{
			this.m_DistressSignalActive = value;
		}
	}

	public bool GameInitWithHubID
	{
		get
		{
			return this.m_GameInitWithHubID;
		}
		set
		{
			this.m_GameInitWithHubID = value;
		}
	}

	public bool DisableShieldsInSector
	{
		get
		{
			return this.m_DisableShieldsInSector;
		}
		set
		{
			this.m_DisableShieldsInSector = value;
		}
	}

	/// <summary>
	/// The base encounter never overrides the main camera's culling layer; a subclass that returns
	/// true supplies the layer through MainCameraCullingLayerOverride.
	/// </summary>
	public virtual bool ShouldOverrideMainCameraCullingLayer()
	{
		return false;
	}

	public float GetTimePlayerInEncounter()
	{
		return this.TimePlayerInEncounter;
	}

	public virtual bool ShouldOverrideLocalPawnCameraCullingLayer()
	{
		return false;
	}

	/// <summary>
	/// The 0 returned here matters only when ShouldOverrideLocalPawnCameraCullingLayer returns true
	/// in a subclass.
	/// </summary>
	public virtual int LocalPawnCameraCullingLayerOverride()
	{
		return 0;
	}

	public virtual int MainCameraCullingLayerOverride()
	{
		return 0;
	}

	/// <summary>
	/// Base encounters report the world origin as the player start; subclasses with a real spawn
	/// point override this.
	/// </summary>
	public virtual Vector3 GetPlayerStartLoc()
	{
		return Vector3.zero;
	}

	public virtual bool IsMainCameraLayerEnabled()
	{
		return true;
	}

	public virtual bool IsLocalPawnLayerEnabled()
	{
		return true;
	}

	/// <summary>
	/// A factor of 1 leaves EM sensor readings unchanged; subclasses scale them by returning
	/// another value.
	/// </summary>
	public virtual float GetEMSensorMultiplier()
	{
		return 1f;
	}

	/// <summary>
	/// The main camera layer covers 0.2 to 10000 units, for distant exterior geometry.
	/// </summary>
	public virtual void GetMainCameraLayerClipRanges(out float outNearPlane, out float outFarPlane)
	{
		outNearPlane = 0.2f;
		outFarPlane = 10000f;
	}

	/// <summary>
	/// The local pawn layer uses a near plane ten times closer and a far plane fifty times shorter
	/// than the main camera, for close first-person detail.
	/// </summary>
	public virtual void GetLocalPawnLayerClipRanges(out float outNearPlane, out float outFarPlane)
	{
		outNearPlane = 0.02f;
		outFarPlane = 200f;
	}

	public bool IsGameInitWithHubID()
	{
		return this.GameInitWithHubID;
	}

	/// <summary>
	/// Called for each small asteroid that CreateAsteroids creates. The generator is seeded only by
	/// GalaxySeed plus hub ID, so the scale depends on the galaxy and sector and not on the
	/// asteroid.
	/// </summary>
	public void OnAsteroidCreated(GameObject inObj, int inHubID)
	{
		PLRand plrand = new PLRand(PLServer.Instance.GalaxySeed + inHubID);
		// The same Next(20, 180) draw scales all three axes, so the asteroid keeps the prefab's
		// proportions.
		inObj.transform.localScale = new Vector3(1f, 1f, 1f) * plrand.Next(20, 180);
		// Mass grows with the length of the scale vector: scale 100 gives a magnitude of about
		// 173.2 and a mass of about 5196. The object must carry a Rigidbody.
		inObj.GetComponent<Rigidbody>().mass = 30f * inObj.transform.localScale.magnitude;
		this.LevelObjects.Add(inObj);
	}

	/// <summary>
	/// An object without PLRandomChildItem is not added to LevelObjects, so ClearLevelObjects will
	/// not destroy it.
	/// </summary>
	public void OnLargeAsteroidCreated(GameObject inObj, int inHubID)
	{
		PLRandomChildItem component = inObj.GetComponent<PLRandomChildItem>();
		if (component != null)
		{
			// The child layout comes from GalaxySeed plus hub ID, so a given sector always gets
			// the same large asteroid.
			component.GenerateFromSeed(PLServer.Instance.GalaxySeed + inHubID);
			this.LevelObjects.Add(inObj);
		}
	}

	/// <summary>
	/// Builds the asteroid field: one large asteroid at the origin, then a ring of smaller ones.
	/// All of it is drawn from a generator seeded by GalaxySeed plus hub ID, so revisits rebuild
	/// the same field.
	/// </summary>
	protected virtual void CreateAsteroids(int inHubID)
	{
		PLRand plrand = new PLRand(PLServer.Instance.GalaxySeed + inHubID);
		// Each component is mapped from [0,1) to [-1,1); scaled by 360 below, it becomes Euler
		// angles for a random rotation.
		Vector3 normalized = new Vector3((float)(plrand.NextDouble() * 2.0) - 1f, (float)(plrand.NextDouble() * 2.0) - 1f, (float)(plrand.NextDouble() * 2.0) - 1f);
		GameObject obj = UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.AsteroidPrefab, Vector3.zero, Quaternion.Euler(normalized * 360f));
		this.OnLargeAsteroidCreated(obj, inHubID);
		// Between 80 and 279 small asteroids; a draw of 150 gives 230.
		int num = 80 + plrand.Next(200);
		for (int i = 0; i < num; i++)
		{
			normalized = new Vector3((float)(plrand.NextDouble() * 2.0) - 1f, (float)(plrand.NextDouble() * 2.0) - 1f, (float)(plrand.NextDouble() * 2.0) - 1f);
			// Each asteroid is placed in the direction of the random vector, 6000 to 18000 units
			// from the origin, and uses a prefab drawn from AsteroidPrefabs.
			GameObject obj2 = UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.AsteroidPrefabs[plrand.Next(PLGlobal.Instance.AsteroidPrefabs.Length)], normalized.normalized * plrand.Next(6000, 18000), Quaternion.Euler(normalized.normalized * 360f));
			this.OnAsteroidCreated(obj2, inHubID);
		}
	}

	/// <summary>
	/// Empty hook. InitGame calls it before CreateAsteroids; subclasses build their planet here.
	/// </summary>
	protected virtual void CreatePlanet()
	{
	}

	/// <summary>
	/// Releases what this encounter placed in the scene. PlayerLeave calls it first.
	/// </summary>
	protected virtual void ClearLevelObjects()
	{
		using (List<GameObject>.Enumerator enumerator = this.LevelObjects.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				GameObject go = enumerator.Current;
				// Unity's Destroy takes effect at the end of the frame, so the objects stay
				// briefly after the list is cleared.
				UnityEngine.Object.Destroy(go);
			}
		}
		this.LevelObjects.Clear();
		this.ScenarioPlanetInfo = null;
	}

	/// <summary>
	/// By default ambience plays only while the player is in this encounter; subclasses can add
	/// conditions.
	/// </summary>
	protected virtual bool ShouldPlayAmbience()
	{
		return this.PlayerInEncounter;
	}

	/// <summary>
	/// Per-frame driver, called from outside this class. It updates music, ambience, the encounter
	/// timer and ambient lighting, and runs the spawn-marker scan at most once per visit.
	/// </summary>
	public virtual void Update()
	{
		// MusicUpdate returns early unless the player is in the encounter, so calling it first
		// costs nothing between visits.
		this.MusicUpdate();
		if (PLNetworkManager.Instance != null)
		{
			// Ambience changes only when this flag differs from the last posted state. Entering
			// with event "x" posts "play_x" once, and later frames post nothing until the flag
			// turns false.
			bool flag = this.ShouldPlayAmbience() && this.m_AmbienceSFXEvent != string.Empty;
			if (flag != this.m_IsPlayingAmbience)
			{
				if (flag)
				{
					PLMusic.PostEvent("play_" + this.m_AmbienceSFXEvent, PLNetworkManager.Instance.gameObject);
				}
				else
				{
					PLMusic.PostEvent("stop_" + this.m_AmbienceSFXEvent, PLNetworkManager.Instance.gameObject);
				}
				this.m_IsPlayingAmbience = flag;
			}
		}
		// The timer counts only during a visit and is reset on every frame outside one; the spawn
		// scan below waits for it to pass 2 seconds.
		if (this.PlayerInEncounter)
		{
			this.TimePlayerInEncounter += Time.deltaTime;
		}
		else
		{
			this.TimePlayerInEncounter = 0f;
		}
		// Ambient sky colour depends on the local player. On a planet outside any interior it uses
		// the planet's day or night surface colour; inside an interior it uses that interior's
		// colour; off-planet it uses the global boost.
		if (PLNetworkManager.Instance != null && PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.OnPlanet)
		{
			// If the current game is not a PLGamePlanet, this branch leaves the ambient colour as
			// it was on the previous frame.
			if (PLNetworkManager.Instance.LocalPlayer.CurrentInterior == null)
			{
				if (PLNetworkManager.Instance != null)
				{
					PLGamePlanet plgamePlanet = PLNetworkManager.Instance.CurrentGame as PLGamePlanet;
					if (plgamePlanet != null)
					{
						if (plgamePlanet.IsNighttime)
						{
							RenderSettings.ambientSkyColor = plgamePlanet.Night_SurfaceAmbientColor;
						}
						else
						{
							RenderSettings.ambientSkyColor = plgamePlanet.Day_SurfaceAmbientColor;
						}
					}
				}
			}
			else
			{
				RenderSettings.ambientSkyColor = PLNetworkManager.Instance.LocalPlayer.CurrentInterior.AmbientLightColor;
			}
		}
		else
		{
			RenderSettings.ambientSkyColor = PLGlobal.GetAmbientLightBoost();
		}
		// Intensity is forced back to 1 every frame, whichever colour was chosen.
		RenderSettings.ambientIntensity = 1f;
		// The spawn scan runs once per visit, after InitGame, more than 2 seconds into the visit,
		// and only once a current game exists.
		if (this.PlayerInEncounter && this.GameInitWithHubID && this.TimePlayerInEncounter > 2f && !this.SpawnedBandits && PLNetworkManager.Instance.CurrentGame != null)
		{
			// The latch is set before scanning, so an exception part-way through does not cause a
			// second scan and duplicate spawns.
			this.SpawnedBandits = true;
			// Scans every Transform in the scene each time this runs, which is costly but happens
			// once per visit.
			Transform[] array = UnityEngine.Object.FindObjectsOfType<Transform>();
			foreach (Transform transform in array)
			{
				if (transform.gameObject.activeSelf)
				{
					// A marker's key is its tag, unless it carries a PLSpawner, whose Spawn string
					// takes precedence.
					string text = transform.tag;
					PLSpawner component = transform.GetComponent<PLSpawner>();
					if (component != null)
					{
						text = component.Spawn;
					}
					// Mines use plain local Instantiate and are not gated on the master client.
					// Every other branch below spawns only on the master through
					// PhotonNetwork.Instantiate, which replicates the object to the other clients.
					if (text == "PlanetMine")
					{
						GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.PlanetMinePrefab, transform.position, transform.rotation);
						PLPlanetMine plplanetMine = gameObject.GetComponent<PLPlanetMine>();
						if (plplanetMine != null)
						{
							PLSpecialEncounterNetObject.InitNewObject(plplanetMine, this);
						}
					}
					else if (text == "PlanetSandMine")
					{
						GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.PlanetSandMinePrefab, transform.position, transform.rotation);
						PLPlanetMine plplanetMine2 = gameObject2.GetComponent<PLPlanetMine>();
						if (plplanetMine2 != null)
						{
							PLSpecialEncounterNetObject.InitNewObject(plplanetMine2, this);
						}
					}
					else if (text == "HeavyBanditSpawn" && PhotonNetwork.isMasterClient)
					{
						// Bot player setup takes the lowest free bot player ID from the server
						// before the network player object is created.
						int lowestAvailableBotPlayerID = PLServer.Instance.GetLowestAvailableBotPlayerID();
						// The player object is created at the origin;
						// SpawnSimpleCombatBotAtTransformForPlayer below creates its pawn at the
						// marker's position.
						GameObject gameObject3 = PhotonNetwork.Instantiate("NetworkPrefabs/PLPlayer", Vector3.zero, Quaternion.identity, 0, null);
						PLPlayer component2 = gameObject3.GetComponent<PLPlayer>();
						// The bot's TLI is the nearest one among the marker's parents. If there is
						// none, it falls back to the TLI on the current game object.
						PLTeleportationLocationInstance plteleportationLocationInstance = transform.GetComponentInParent<PLTeleportationLocationInstance>();
						if (plteleportationLocationInstance == null)
						{
							plteleportationLocationInstance = PLNetworkManager.Instance.CurrentGame.GetComponent<PLTeleportationLocationInstance>();
						}
						component2.SetPlayerID(lowestAvailableBotPlayerID);
						component2.gameObject.name = "Simple Combat Bot Player";
						component2.IsBot = true;
						component2.SetSubHubAndTTIID(plteleportationLocationInstance.SubHubID, 0);
						// Team 1 is the same team that SpawnEnemyShip gives crewed enemy ships.
						component2.TeamID = 1;
						component2.CurrentInterior = transform.GetComponentInParent<PLInterior>();
						component2.MyBot = component2.gameObject.AddComponent<PLBanditBot>();
						component2.MyBot.PlayerOwner = component2;
						component2.MyBot.AttackRange = 20f;
						this.MyCreatedPlayers.Add(gameObject3);
						// The pawn prefab name picks the bandit variant; the other bot branches
						// repeat this setup with other pawns and names.
						PLNetworkManager.Instance.CurrentGame.SpawnSimpleCombatBotAtTransformForPlayer(transform.position, component2, "PLRoboticPawn_HeavyMetalBandit");
						component2.SetPlayerName("Heavy Metal Bandit");
						// OnPlanet is true when the bot's TLI is the current game's own TLI,
						// whether found among the marker's parents or taken as the fallback.
						component2.OnPlanet = (plteleportationLocationInstance == PLNetworkManager.Instance.CurrentGame.GetComponent<PLTeleportationLocationInstance>());
						// Range(0, 140) yields 0 to 139, so the loadout rolls come out as 90/140
						// (about 64%), 30/140 (about 21%) and 20/140 (about 14%).
						int num = UnityEngine.Random.Range(0, 140);
						if (num < 90)
						{
							PLPawnInventory myInventory = component2.MyInventory;
							// Read, increment and use the old value: each item gets the next
							// server-wide PawnInvItemIDCounter value as its unique ID.
							int pawnInvItemIDCounter = PLServer.Instance.PawnInvItemIDCounter;
							PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter + 1;
							myInventory.UpdateItem(pawnInvItemIDCounter, 9, 0, 2, 1);
						}
						else if (num < 120)
						{
							PLPawnInventory myInventory2 = component2.MyInventory;
							int pawnInvItemIDCounter2 = PLServer.Instance.PawnInvItemIDCounter;
							PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter2 + 1;
							myInventory2.UpdateItem(pawnInvItemIDCounter2, 10, 0, 1, 1);
						}
						else if (num < 140)
						{
							PLPawnInventory myInventory3 = component2.MyInventory;
							int pawnInvItemIDCounter3 = PLServer.Instance.PawnInvItemIDCounter;
							PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter3 + 1;
							myInventory3.UpdateItem(pawnInvItemIDCounter3, 11, 0, 1, 1);
						}
						else
						{
							PLPawnInventory myInventory4 = component2.MyInventory;
							int pawnInvItemIDCounter4 = PLServer.Instance.PawnInvItemIDCounter;
							PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter4 + 1;
							myInventory4.UpdateItem(pawnInvItemIDCounter4, 2, 0, 4, 1);
						}
						// Two more items are added on every path, after the rolled item.
						PLPawnInventory myInventory5 = component2.MyInventory;
						int pawnInvItemIDCounter5 = PLServer.Instance.PawnInvItemIDCounter;
						PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter5 + 1;
						myInventory5.UpdateItem(pawnInvItemIDCounter5, 3, 0, 0, 2);
						PLPawnInventory myInventory6 = component2.MyInventory;
						int pawnInvItemIDCounter6 = PLServer.Instance.PawnInvItemIDCounter;
						PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter6 + 1;
						myInventory6.UpdateItem(pawnInvItemIDCounter6, 4, 0, 0, 3);
					}
					else if (text == "BanditSpawn" && PhotonNetwork.isMasterClient)
					{
						// Same setup as the heavy bandit, except AttackRange is set before
						// PlayerOwner and a different pawn prefab and name are used.
						int lowestAvailableBotPlayerID2 = PLServer.Instance.GetLowestAvailableBotPlayerID();
						GameObject gameObject4 = PhotonNetwork.Instantiate("NetworkPrefabs/PLPlayer", Vector3.zero, Quaternion.identity, 0, null);
						PLPlayer component3 = gameObject4.GetComponent<PLPlayer>();
						PLTeleportationLocationInstance plteleportationLocationInstance2 = transform.GetComponentInParent<PLTeleportationLocationInstance>();
						if (plteleportationLocationInstance2 == null)
						{
							plteleportationLocationInstance2 = PLNetworkManager.Instance.CurrentGame.GetComponent<PLTeleportationLocationInstance>();
						}
						component3.SetPlayerID(lowestAvailableBotPlayerID2);
						component3.gameObject.name = "Simple Combat Bot Player";
						component3.IsBot = true;
						component3.SetSubHubAndTTIID(plteleportationLocationInstance2.SubHubID, 0);
						component3.TeamID = 1;
						component3.CurrentInterior = transform.GetComponentInParent<PLInterior>();
						component3.MyBot = component3.gameObject.AddComponent<PLBanditBot>();
						component3.MyBot.AttackRange = 20f;
						component3.MyBot.PlayerOwner = component3;
						this.MyCreatedPlayers.Add(gameObject4);
						PLNetworkManager.Instance.CurrentGame.SpawnSimpleCombatBotAtTransformForPlayer(transform.position, component3, "PLRoboticPawn_MetalBandit");
						component3.SetPlayerName("Metal Bandit");
						component3.OnPlanet = (plteleportationLocationInstance2 == PLNetworkManager.Instance.CurrentGame.GetComponent<PLTeleportationLocationInstance>());
						// Range(0, 500) yields 0 to 499: 90/500 (18%) for the first item, 30/500
						// (6%), 20/500 (4%), and 360/500 (72%) for the last branch.
						int num2 = UnityEngine.Random.Range(0, 500);
						if (num2 < 90)
						{
							PLPawnInventory myInventory7 = component3.MyInventory;
							int pawnInvItemIDCounter7 = PLServer.Instance.PawnInvItemIDCounter;
							PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter7 + 1;
							myInventory7.UpdateItem(pawnInvItemIDCounter7, 7, 0, 0, 1);
						}
						else if (num2 < 120)
						{
							PLPawnInventory myInventory8 = component3.MyInventory;
							int pawnInvItemIDCounter8 = PLServer.Instance.PawnInvItemIDCounter;
							PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter8 + 1;
							myInventory8.UpdateItem(pawnInvItemIDCounter8, 10, 0, 0, 1);
						}
						else if (num2 < 140)
						{
							PLPawnInventory myInventory9 = component3.MyInventory;
							int pawnInvItemIDCounter9 = PLServer.Instance.PawnInvItemIDCounter;
							PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter9 + 1;
							myInventory9.UpdateItem(pawnInvItemIDCounter9, 11, 0, 0, 1);
						}
						else
						{
							PLPawnInventory myInventory10 = component3.MyInventory;
							int pawnInvItemIDCounter10 = PLServer.Instance.PawnInvItemIDCounter;
							PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter10 + 1;
							myInventory10.UpdateItem(pawnInvItemIDCounter10, 2, 0, 1, 1);
						}
						PLPawnInventory myInventory11 = component3.MyInventory;
						int pawnInvItemIDCounter11 = PLServer.Instance.PawnInvItemIDCounter;
						PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter11 + 1;
						myInventory11.UpdateItem(pawnInvItemIDCounter11, 3, 0, 0, 2);
						PLPawnInventory myInventory12 = component3.MyInventory;
						int pawnInvItemIDCounter12 = PLServer.Instance.PawnInvItemIDCounter;
						PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter12 + 1;
						myInventory12.UpdateItem(pawnInvItemIDCounter12, 4, 0, 0, 3);
					}
					else if (text == "EliteBanditSpawn" && PhotonNetwork.isMasterClient)
					{
						// Elite bandits look up their TLI before creating the network player; the
						// rest of the setup and the loadout odds match the regular bandit.
						int lowestAvailableBotPlayerID3 = PLServer.Instance.GetLowestAvailableBotPlayerID();
						// The fallback rule is the same as for the other bots: the marker's parent
						// TLI first, then the current game's TLI.
						PLTeleportationLocationInstance plteleportationLocationInstance3 = transform.GetComponentInParent<PLTeleportationLocationInstance>();
						if (plteleportationLocationInstance3 == null)
						{
							plteleportationLocationInstance3 = PLNetworkManager.Instance.CurrentGame.GetComponent<PLTeleportationLocationInstance>();
						}
						GameObject gameObject5 = PhotonNetwork.Instantiate("NetworkPrefabs/PLPlayer", Vector3.zero, Quaternion.identity, 0, null);
						PLPlayer component4 = gameObject5.GetComponent<PLPlayer>();
						component4.SetPlayerID(lowestAvailableBotPlayerID3);
						component4.gameObject.name = "Simple Combat Bot Player";
						component4.IsBot = true;
						component4.SetSubHubAndTTIID(plteleportationLocationInstance3.SubHubID, 0);
						component4.TeamID = 1;
						component4.CurrentInterior = transform.GetComponentInParent<PLInterior>();
						component4.MyBot = component4.gameObject.AddComponent<PLBanditBot>();
						component4.MyBot.AttackRange = 20f;
						component4.MyBot.PlayerOwner = component4;
						this.MyCreatedPlayers.Add(gameObject5);
						PLNetworkManager.Instance.CurrentGame.SpawnSimpleCombatBotAtTransformForPlayer(transform.position, component4, "PLRoboticPawn_EliteMetalBandit");
						component4.SetPlayerName("Elite Metal Bandit");
						component4.OnPlanet = (plteleportationLocationInstance3 == PLNetworkManager.Instance.CurrentGame.GetComponent<PLTeleportationLocationInstance>());
						int num3 = UnityEngine.Random.Range(0, 500);
						if (num3 < 90)
						{
							PLPawnInventory myInventory13 = component4.MyInventory;
							int pawnInvItemIDCounter13 = PLServer.Instance.PawnInvItemIDCounter;
							PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter13 + 1;
							myInventory13.UpdateItem(pawnInvItemIDCounter13, 7, 0, 0, 1);
						}
						else if (num3 < 120)
						{
							PLPawnInventory myInventory14 = component4.MyInventory;
							int pawnInvItemIDCounter14 = PLServer.Instance.PawnInvItemIDCounter;
							PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter14 + 1;
							myInventory14.UpdateItem(pawnInvItemIDCounter14, 10, 0, 0, 1);
						}
						else if (num3 < 140)
						{
							PLPawnInventory myInventory15 = component4.MyInventory;
							int pawnInvItemIDCounter15 = PLServer.Instance.PawnInvItemIDCounter;
							PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter15 + 1;
							myInventory15.UpdateItem(pawnInvItemIDCounter15, 11, 0, 0, 1);
						}
						else
						{
							PLPawnInventory myInventory16 = component4.MyInventory;
							int pawnInvItemIDCounter16 = PLServer.Instance.PawnInvItemIDCounter;
							PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter16 + 1;
							myInventory16.UpdateItem(pawnInvItemIDCounter16, 2, 0, 1, 1);
						}
						PLPawnInventory myInventory17 = component4.MyInventory;
						int pawnInvItemIDCounter17 = PLServer.Instance.PawnInvItemIDCounter;
						PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter17 + 1;
						myInventory17.UpdateItem(pawnInvItemIDCounter17, 3, 0, 0, 2);
						PLPawnInventory myInventory18 = component4.MyInventory;
						int pawnInvItemIDCounter18 = PLServer.Instance.PawnInvItemIDCounter;
						PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter18 + 1;
						myInventory18.UpdateItem(pawnInvItemIDCounter18, 4, 0, 0, 3);
					}
					else if (text == "ShopGuardSpawn" && PhotonNetwork.isMasterClient)
					{
						// Shop guards are bots too, but with FactionID 0, no AttackRange set here,
						// a human guard pawn and a randomized appearance.
						int lowestAvailableBotPlayerID4 = PLServer.Instance.GetLowestAvailableBotPlayerID();
						PLTeleportationLocationInstance plteleportationLocationInstance4 = transform.GetComponentInParent<PLTeleportationLocationInstance>();
						if (plteleportationLocationInstance4 == null)
						{
							plteleportationLocationInstance4 = PLNetworkManager.Instance.CurrentGame.GetComponent<PLTeleportationLocationInstance>();
						}
						GameObject gameObject6 = PhotonNetwork.Instantiate("NetworkPrefabs/PLPlayer", Vector3.zero, Quaternion.identity, 0, null);
						PLPlayer component5 = gameObject6.GetComponent<PLPlayer>();
						component5.SetPlayerID(lowestAvailableBotPlayerID4);
						component5.gameObject.name = "Simple Combat Bot Player";
						component5.IsBot = true;
						component5.SetSubHubAndTTIID(plteleportationLocationInstance4.SubHubID, 0);
						component5.TeamID = 1;
						component5.CurrentInterior = transform.GetComponentInParent<PLInterior>();
						// Shop and robot guards set FactionID 0; the bandit branches leave
						// FactionID as the player prefab sets it.
						component5.FactionID = 0;
						component5.MyBot = component5.gameObject.AddComponent<PLBanditBot>();
						component5.MyBot.PlayerOwner = component5;
						this.MyCreatedPlayers.Add(gameObject6);
						PLNetworkManager.Instance.CurrentGame.SpawnSimpleCombatBotAtTransformForPlayer(transform.position, component5, "PLHumanPawn_Guard");
						component5.SetPlayerName("Guard");
						component5.OnPlanet = (plteleportationLocationInstance4 == PLNetworkManager.Instance.CurrentGame.GetComponent<PLTeleportationLocationInstance>());
						// Appearance is randomized by a coroutine that runs on the guard's own
						// player object, after a short delay.
						component5.StartCoroutine(this.DelayedRandomizeAppearance_SimpleBotPlayer(component5));
						// Loadout odds match the regular bandit: 18%, 6%, 4% and 72% over Range(0,
						// 500).
						int num4 = UnityEngine.Random.Range(0, 500);
						if (num4 < 90)
						{
							PLPawnInventory myInventory19 = component5.MyInventory;
							int pawnInvItemIDCounter19 = PLServer.Instance.PawnInvItemIDCounter;
							PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter19 + 1;
							myInventory19.UpdateItem(pawnInvItemIDCounter19, 7, 0, 0, 1);
						}
						else if (num4 < 120)
						{
							PLPawnInventory myInventory20 = component5.MyInventory;
							int pawnInvItemIDCounter20 = PLServer.Instance.PawnInvItemIDCounter;
							PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter20 + 1;
							myInventory20.UpdateItem(pawnInvItemIDCounter20, 10, 0, 0, 1);
						}
						else if (num4 < 140)
						{
							PLPawnInventory myInventory21 = component5.MyInventory;
							int pawnInvItemIDCounter21 = PLServer.Instance.PawnInvItemIDCounter;
							PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter21 + 1;
							myInventory21.UpdateItem(pawnInvItemIDCounter21, 11, 0, 0, 1);
						}
						else
						{
							PLPawnInventory myInventory22 = component5.MyInventory;
							int pawnInvItemIDCounter22 = PLServer.Instance.PawnInvItemIDCounter;
							PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter22 + 1;
							myInventory22.UpdateItem(pawnInvItemIDCounter22, 2, 0, 1, 1);
						}
						PLPawnInventory myInventory23 = component5.MyInventory;
						int pawnInvItemIDCounter23 = PLServer.Instance.PawnInvItemIDCounter;
						PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter23 + 1;
						myInventory23.UpdateItem(pawnInvItemIDCounter23, 3, 0, 0, 2);
						PLPawnInventory myInventory24 = component5.MyInventory;
						int pawnInvItemIDCounter24 = PLServer.Instance.PawnInvItemIDCounter;
						PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter24 + 1;
						myInventory24.UpdateItem(pawnInvItemIDCounter24, 4, 0, 0, 3);
					}
					else if (text == "RobotGuard" && PhotonNetwork.isMasterClient)
					{
						// Robot guards reuse the elite bandit pawn with the guard's FactionID 0,
						// the name "Robot Guard" and no appearance randomization.
						int lowestAvailableBotPlayerID5 = PLServer.Instance.GetLowestAvailableBotPlayerID();
						PLTeleportationLocationInstance plteleportationLocationInstance5 = transform.GetComponentInParent<PLTeleportationLocationInstance>();
						if (plteleportationLocationInstance5 == null)
						{
							plteleportationLocationInstance5 = PLNetworkManager.Instance.CurrentGame.GetComponent<PLTeleportationLocationInstance>();
						}
						GameObject gameObject7 = PhotonNetwork.Instantiate("NetworkPrefabs/PLPlayer", Vector3.zero, Quaternion.identity, 0, null);
						PLPlayer component6 = gameObject7.GetComponent<PLPlayer>();
						component6.SetPlayerID(lowestAvailableBotPlayerID5);
						component6.gameObject.name = "Simple Combat Bot Player";
						component6.IsBot = true;
						component6.SetSubHubAndTTIID(plteleportationLocationInstance5.SubHubID, 0);
						component6.TeamID = 1;
						// The interior is taken from the marker's parents and may be null when the
						// marker is not inside an interior.
						component6.CurrentInterior = transform.GetComponentInParent<PLInterior>();
						component6.FactionID = 0;
						component6.MyBot = component6.gameObject.AddComponent<PLBanditBot>();
						component6.MyBot.PlayerOwner = component6;
						this.MyCreatedPlayers.Add(gameObject7);
						PLNetworkManager.Instance.CurrentGame.SpawnSimpleCombatBotAtTransformForPlayer(transform.position, component6, "PLRoboticPawn_EliteMetalBandit");
						component6.SetPlayerName("Robot Guard");
						component6.OnPlanet = (plteleportationLocationInstance5 == PLNetworkManager.Instance.CurrentGame.GetComponent<PLTeleportationLocationInstance>());
						int num5 = UnityEngine.Random.Range(0, 500);
						if (num5 < 90)
						{
							PLPawnInventory myInventory25 = component6.MyInventory;
							int pawnInvItemIDCounter25 = PLServer.Instance.PawnInvItemIDCounter;
							PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter25 + 1;
							myInventory25.UpdateItem(pawnInvItemIDCounter25, 7, 0, 0, 1);
						}
						else if (num5 < 120)
						{
							PLPawnInventory myInventory26 = component6.MyInventory;
							int pawnInvItemIDCounter26 = PLServer.Instance.PawnInvItemIDCounter;
							PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter26 + 1;
							myInventory26.UpdateItem(pawnInvItemIDCounter26, 10, 0, 0, 1);
						}
						else if (num5 < 140)
						{
							PLPawnInventory myInventory27 = component6.MyInventory;
							int pawnInvItemIDCounter27 = PLServer.Instance.PawnInvItemIDCounter;
							PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter27 + 1;
							myInventory27.UpdateItem(pawnInvItemIDCounter27, 11, 0, 0, 1);
						}
						else
						{
							PLPawnInventory myInventory28 = component6.MyInventory;
							int pawnInvItemIDCounter28 = PLServer.Instance.PawnInvItemIDCounter;
							PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter28 + 1;
							myInventory28.UpdateItem(pawnInvItemIDCounter28, 2, 0, 1, 1);
						}
						PLPawnInventory myInventory29 = component6.MyInventory;
						int pawnInvItemIDCounter29 = PLServer.Instance.PawnInvItemIDCounter;
						PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter29 + 1;
						myInventory29.UpdateItem(pawnInvItemIDCounter29, 3, 0, 0, 2);
						PLPawnInventory myInventory30 = component6.MyInventory;
						int pawnInvItemIDCounter30 = PLServer.Instance.PawnInvItemIDCounter;
						PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter30 + 1;
						myInventory30.UpdateItem(pawnInvItemIDCounter30, 4, 0, 0, 3);
					}
					else if (text == "WasteWaspSpawn" && PhotonNetwork.isMasterClient)
					{
						// Creature branches network-instantiate a prefab at the marker, put it
						// under the marker's parent with the marker's world pose, and then link it
						// to any ship containing the marker.
						GameObject gameObject8 = PhotonNetwork.Instantiate("NetworkPrefabs/WasteWasp_01", transform.position, transform.rotation, 0, null);
						// Parenting under the marker's parent keeps the creature in the same
						// hierarchy as its marker, for example inside a ship or interior.
						gameObject8.transform.parent = transform.parent;
						gameObject8.transform.position = transform.position;
						gameObject8.transform.rotation = transform.rotation;
						// If the marker lies inside a ship, SetupTarget assigns that ship and its
						// TLI to the creature.
						PLPersistantEncounterInstance.SetupTarget(gameObject8, transform);
					}
					else if (text == "FrozenMonster" && PhotonNetwork.isMasterClient)
					{
						GameObject gameObject9 = PhotonNetwork.Instantiate("NetworkPrefabs/FrozenMonster", transform.position, transform.rotation, 0, null);
						gameObject9.transform.parent = transform.parent;
						gameObject9.transform.position = transform.position;
						gameObject9.transform.rotation = transform.rotation;
						PLPersistantEncounterInstance.SetupTarget(gameObject9, transform);
					}
					else if (text == "BrainCreatureSpawn" && PhotonNetwork.isMasterClient)
					{
						GameObject gameObject10 = PhotonNetwork.Instantiate("NetworkPrefabs/BrainCreature_01", transform.position, transform.rotation, 0, null);
						gameObject10.transform.parent = transform.parent;
						gameObject10.transform.position = transform.position;
						gameObject10.transform.rotation = transform.rotation;
						PLPersistantEncounterInstance.SetupTarget(gameObject10, transform);
					}
					else if (text == "AntDroneSpawn" && PhotonNetwork.isMasterClient)
					{
						GameObject gameObject11 = PhotonNetwork.Instantiate("NetworkPrefabs/Ant_Drone", transform.position, transform.rotation, 0, null);
						gameObject11.transform.parent = transform.parent;
						gameObject11.transform.position = transform.position;
						gameObject11.transform.rotation = transform.rotation;
						PLPersistantEncounterInstance.SetupTarget(gameObject11, transform);
					}
					else if (text == "AntDroneRavagerSpawn" && PhotonNetwork.isMasterClient)
					{
						GameObject gameObject12 = PhotonNetwork.Instantiate("NetworkPrefabs/Ant_Ravager", transform.position, transform.rotation, 0, null);
						gameObject12.transform.parent = transform.parent;
						gameObject12.transform.position = transform.position;
						gameObject12.transform.rotation = transform.rotation;
						PLPersistantEncounterInstance.SetupTarget(gameObject12, transform);
					}
					else if (text == "AntDroneGlowingSpawn" && PhotonNetwork.isMasterClient)
					{
						GameObject gameObject13 = PhotonNetwork.Instantiate("NetworkPrefabs/Ant_Drone_Glowing", transform.position, transform.rotation, 0, null);
						gameObject13.transform.parent = transform.parent;
						gameObject13.transform.position = transform.position;
						gameObject13.transform.rotation = transform.rotation;
						PLPersistantEncounterInstance.SetupTarget(gameObject13, transform);
					}
					else if (text == "AntDroneToxicSpawn" && PhotonNetwork.isMasterClient)
					{
						GameObject gameObject14 = PhotonNetwork.Instantiate("NetworkPrefabs/Ant_Drone_Toxic", transform.position, transform.rotation, 0, null);
						gameObject14.transform.parent = transform.parent;
						gameObject14.transform.position = transform.position;
						gameObject14.transform.rotation = transform.rotation;
						PLPersistantEncounterInstance.SetupTarget(gameObject14, transform);
					}
					else if (text == "LargeSlimeSpawn" && PhotonNetwork.isMasterClient)
					{
						GameObject gameObject15 = PhotonNetwork.Instantiate("NetworkPrefabs/LargeSlime", transform.position, transform.rotation, 0, null);
						gameObject15.transform.parent = transform.parent;
						gameObject15.transform.position = transform.position;
						gameObject15.transform.rotation = transform.rotation;
						PLPersistantEncounterInstance.SetupTarget(gameObject15, transform);
					}
					else if (text == "LargeSlimeLavaSpawn" && PhotonNetwork.isMasterClient)
					{
						GameObject gameObject16 = PhotonNetwork.Instantiate("NetworkPrefabs/LargeSlime_Lava", transform.position, transform.rotation, 0, null);
						gameObject16.transform.parent = transform.parent;
						gameObject16.transform.position = transform.position;
						gameObject16.transform.rotation = transform.rotation;
						PLPersistantEncounterInstance.SetupTarget(gameObject16, transform);
					}
					else if (text == "SpiderSpawn" && PhotonNetwork.isMasterClient)
					{
						GameObject gameObject17 = PhotonNetwork.Instantiate("NetworkPrefabs/Spider", transform.position, transform.rotation, 0, null);
						gameObject17.transform.parent = transform.parent;
						gameObject17.transform.position = transform.position;
						gameObject17.transform.rotation = transform.rotation;
						PLPersistantEncounterInstance.SetupTarget(gameObject17, transform);
					}
					else if (text == "RatSpawn" && PhotonNetwork.isMasterClient)
					{
						GameObject gameObject18 = PhotonNetwork.Instantiate("NetworkPrefabs/LargeRat", transform.position, transform.rotation, 0, null);
						gameObject18.transform.parent = transform.parent;
						gameObject18.transform.position = transform.position;
						gameObject18.transform.rotation = transform.rotation;
						PLPersistantEncounterInstance.SetupTarget(gameObject18, transform);
					}
					else if (text == "RaptorSpawn" && PhotonNetwork.isMasterClient)
					{
						GameObject gameObject19 = PhotonNetwork.Instantiate("NetworkPrefabs/Raptor", transform.position, transform.rotation, 0, null);
						gameObject19.transform.parent = transform.parent;
						gameObject19.transform.position = transform.position;
						gameObject19.transform.rotation = transform.rotation;
						PLPersistantEncounterInstance.SetupTarget(gameObject19, transform);
					}
					else if (text == "RadRatSpawn" && PhotonNetwork.isMasterClient)
					{
						GameObject gameObject20 = PhotonNetwork.Instantiate("NetworkPrefabs/LargeRat_Rad", transform.position, transform.rotation, 0, null);
						gameObject20.transform.parent = transform.parent;
						gameObject20.transform.position = transform.position;
						gameObject20.transform.rotation = transform.rotation;
						PLPersistantEncounterInstance.SetupTarget(gameObject20, transform);
					}
					else if (text == "SpiderBlueSpawn" && PhotonNetwork.isMasterClient)
					{
						GameObject gameObject21 = PhotonNetwork.Instantiate("NetworkPrefabs/Spider_Blue", transform.position, transform.rotation, 0, null);
						gameObject21.transform.parent = transform.parent;
						gameObject21.transform.position = transform.position;
						gameObject21.transform.rotation = transform.rotation;
						PLPersistantEncounterInstance.SetupTarget(gameObject21, transform);
					}
					else if (text == "Twister" && PhotonNetwork.isMasterClient)
					{
						GameObject gameObject22 = PhotonNetwork.Instantiate("NetworkPrefabs/Twister", transform.position, transform.rotation, 0, null);
						gameObject22.transform.parent = transform.parent;
						gameObject22.transform.position = transform.position;
						gameObject22.transform.rotation = transform.rotation;
						PLPersistantEncounterInstance.SetupTarget(gameObject22, transform);
					}
					else if (text == "SnowTwister" && PhotonNetwork.isMasterClient)
					{
						GameObject gameObject23 = PhotonNetwork.Instantiate("NetworkPrefabs/SnowTwister", transform.position, transform.rotation, 0, null);
						gameObject23.transform.parent = transform.parent;
						gameObject23.transform.position = transform.position;
						gameObject23.transform.rotation = transform.rotation;
						PLPersistantEncounterInstance.SetupTarget(gameObject23, transform);
					}
					else if (text == "FireTwister" && PhotonNetwork.isMasterClient)
					{
						GameObject gameObject24 = PhotonNetwork.Instantiate("NetworkPrefabs/FireTwister", transform.position, transform.rotation, 0, null);
						gameObject24.transform.parent = transform.parent;
						gameObject24.transform.position = transform.position;
						gameObject24.transform.rotation = transform.rotation;
						PLPersistantEncounterInstance.SetupTarget(gameObject24, transform);
					}
					else if (text == "SandTwister" && PhotonNetwork.isMasterClient)
					{
						GameObject gameObject25 = PhotonNetwork.Instantiate("NetworkPrefabs/SandTwister", transform.position, transform.rotation, 0, null);
						gameObject25.transform.parent = transform.parent;
						gameObject25.transform.position = transform.position;
						gameObject25.transform.rotation = transform.rotation;
						PLPersistantEncounterInstance.SetupTarget(gameObject25, transform);
					}
					else if (text == "SandTwisterSmall" && PhotonNetwork.isMasterClient)
					{
						GameObject gameObject26 = PhotonNetwork.Instantiate("NetworkPrefabs/SandTwisterSmall", transform.position, transform.rotation, 0, null);
						gameObject26.transform.parent = transform.parent;
						gameObject26.transform.position = transform.position;
						gameObject26.transform.rotation = transform.rotation;
						PLPersistantEncounterInstance.SetupTarget(gameObject26, transform);
					}
					else if (text == "RobotWalker" && PhotonNetwork.isMasterClient)
					{
						GameObject gameObject27 = PhotonNetwork.Instantiate("NetworkPrefabs/RobotWalker", transform.position, transform.rotation, 0, null);
						gameObject27.transform.parent = transform.parent;
						gameObject27.transform.position = transform.position;
						gameObject27.transform.rotation = transform.rotation;
						PLPersistantEncounterInstance.SetupTarget(gameObject27, transform);
					}
					else if (text == "RobotWalkerLarge" && PhotonNetwork.isMasterClient)
					{
						GameObject gameObject28 = PhotonNetwork.Instantiate("NetworkPrefabs/RobotWalkerLarge", transform.position, transform.rotation, 0, null);
						gameObject28.transform.parent = transform.parent;
						gameObject28.transform.position = transform.position;
						gameObject28.transform.rotation = transform.rotation;
						PLPersistantEncounterInstance.SetupTarget(gameObject28, transform);
					}
					else if (text == "BanditLandDrone" && PhotonNetwork.isMasterClient)
					{
						GameObject gameObject29 = PhotonNetwork.Instantiate("NetworkPrefabs/BanditLandDrone", transform.position, transform.rotation, 0, null);
						gameObject29.transform.parent = transform.parent;
						gameObject29.transform.position = transform.position;
						gameObject29.transform.rotation = transform.rotation;
						PLPersistantEncounterInstance.SetupTarget(gameObject29, transform);
					}
					else if (text == "InfectedCrawlerSpawn" && PhotonNetwork.isMasterClient)
					{
						GameObject gameObject30 = PhotonNetwork.Instantiate("NetworkPrefabs/Infected_Spider_01", transform.position, transform.rotation, 0, null);
						gameObject30.transform.parent = transform.parent;
						gameObject30.transform.position = transform.position;
						gameObject30.transform.rotation = transform.rotation;
						PLPersistantEncounterInstance.SetupTarget(gameObject30, transform);
					}
					else if (text == "GroundTurret" && PhotonNetwork.isMasterClient)
					{
						// Ground turrets additionally take their targeting behaviour from the
						// PLSpawner's parameters.
						GameObject gameObject31 = PhotonNetwork.Instantiate("NetworkPrefabs/GroundTurret", transform.position, transform.rotation, 0, null);
						gameObject31.transform.parent = transform.parent;
						gameObject31.transform.position = transform.position;
						gameObject31.transform.rotation = transform.rotation;
						// Targeting stays null when the marker has no PLSpawner or its
						// TargetingType is neither "FactionGuardian" nor "AllPlayers".
						PLGroundTurretTargeting plgroundTurretTargeting = null;
						PLGroundTurret component7 = gameObject31.GetComponent<PLGroundTurret>();
						if (component != null)
						{
							// FactionGuardian defaults both values to 0 and overwrites each only
							// when its parameter parses as an integer; "2" gives faction 2, while
							// "abc" leaves 0.
							if (component.GetParameterValue("TargetingType") == "FactionGuardian")
							{
								PLGroundTurretTargeting_FactionGuardian plgroundTurretTargeting_FactionGuardian = gameObject31.AddComponent<PLGroundTurretTargeting_FactionGuardian>();
								plgroundTurretTargeting = plgroundTurretTargeting_FactionGuardian;
								plgroundTurretTargeting_FactionGuardian.FactionID = 0;
								plgroundTurretTargeting_FactionGuardian.FactionIDMinValueForPeace = 0;
								int factionID = plgroundTurretTargeting_FactionGuardian.FactionID;
								int factionIDMinValueForPeace = plgroundTurretTargeting_FactionGuardian.FactionIDMinValueForPeace;
								// TryParse writes its out variable even on failure, but the turret
								// field is assigned only when parsing succeeds.
								if (int.TryParse(component.GetParameterValue("FactionID"), out factionID))
								{
									plgroundTurretTargeting_FactionGuardian.FactionID = factionID;
								}
								if (int.TryParse(component.GetParameterValue("MinRepValueForPeace"), out factionIDMinValueForPeace))
								{
									plgroundTurretTargeting_FactionGuardian.FactionIDMinValueForPeace = factionIDMinValueForPeace;
								}
							}
							else if (component.GetParameterValue("TargetingType") == "AllPlayers")
							{
								plgroundTurretTargeting = gameObject31.AddComponent<PLGroundTurretTargeting_AllPlayers>();
							}
						}
						// The turret prefab must carry PLGroundTurret, because its targeting
						// component is assigned without a null check.
						component7.MyTargetingComponent = plgroundTurretTargeting;
						// Same TLI rule as the bots: the marker's parent TLI, falling back to the
						// current game's.
						PLTeleportationLocationInstance tli = transform.GetComponentInParent<PLTeleportationLocationInstance>();
						if (tli == null)
						{
							tli = PLNetworkManager.Instance.CurrentGame.GetComponent<PLTeleportationLocationInstance>();
						}
						// SetupTarget may set a ship TLI, but the assignment below then replaces
						// it with the TLI found above.
						PLPersistantEncounterInstance.SetupTarget(gameObject31, transform);
						PLCombatTarget component8 = gameObject31.GetComponent<PLCombatTarget>();
						if (component8 != null)
						{
							// Assigned after SetupTarget, so this TLI wins for turrets whose
							// marker sits inside a ship.
							component8.MyCurrentTLI = tli;
						}
					}
					else if (text == "GroundTurretFloor" && PhotonNetwork.isMasterClient)
					{
						// Floor turrets follow the same targeting and TLI rules as the
						// wall-mounted ground turret.
						GameObject gameObject32 = PhotonNetwork.Instantiate("NetworkPrefabs/GroundTurretFloor", transform.position, transform.rotation, 0, null);
						gameObject32.transform.parent = transform.parent;
						gameObject32.transform.position = transform.position;
						gameObject32.transform.rotation = transform.rotation;
						// Stays null when there is no PLSpawner or an unknown TargetingType, as
						// for the ground turret.
						PLGroundTurretTargeting plgroundTurretTargeting2 = null;
						PLGroundTurret component9 = gameObject32.GetComponent<PLGroundTurret>();
						if (component != null)
						{
							if (component.GetParameterValue("TargetingType") == "FactionGuardian")
							{
								PLGroundTurretTargeting_FactionGuardian plgroundTurretTargeting_FactionGuardian2 = gameObject32.AddComponent<PLGroundTurretTargeting_FactionGuardian>();
								plgroundTurretTargeting2 = plgroundTurretTargeting_FactionGuardian2;
								plgroundTurretTargeting_FactionGuardian2.FactionID = 0;
								plgroundTurretTargeting_FactionGuardian2.FactionIDMinValueForPeace = 0;
								int factionID2 = plgroundTurretTargeting_FactionGuardian2.FactionID;
								int factionIDMinValueForPeace2 = plgroundTurretTargeting_FactionGuardian2.FactionIDMinValueForPeace;
								if (int.TryParse(component.GetParameterValue("FactionID"), out factionID2))
								{
									plgroundTurretTargeting_FactionGuardian2.FactionID = factionID2;
								}
								if (int.TryParse(component.GetParameterValue("MinRepValueForPeace"), out factionIDMinValueForPeace2))
								{
									plgroundTurretTargeting_FactionGuardian2.FactionIDMinValueForPeace = factionIDMinValueForPeace2;
								}
							}
							else if (component.GetParameterValue("TargetingType") == "AllPlayers")
							{
								plgroundTurretTargeting2 = gameObject32.AddComponent<PLGroundTurretTargeting_AllPlayers>();
							}
						}
						component9.MyTargetingComponent = plgroundTurretTargeting2;
						PLTeleportationLocationInstance tli2 = transform.GetComponentInParent<PLTeleportationLocationInstance>();
						if (tli2 == null)
						{
							tli2 = PLNetworkManager.Instance.CurrentGame.GetComponent<PLTeleportationLocationInstance>();
						}
						PLPersistantEncounterInstance.SetupTarget(gameObject32, transform);
						PLCombatTarget component10 = gameObject32.GetComponent<PLCombatTarget>();
						if (component10 != null)
						{
							component10.MyCurrentTLI = tli2;
						}
					}
				}
			}
		}
		// Same gate as the spawn scan; it only sets its latch.
		if (this.PlayerInEncounter && this.GameInitWithHubID && this.TimePlayerInEncounter > 2f && !this.SpawnedCrystals && PLNetworkManager.Instance.CurrentGame != null)
		{
			this.SpawnedCrystals = true;
		}
	}

	/// <summary>
	/// Links a spawned creature to the ship that contains its spawn marker. Objects without
	/// PLCombatTarget are left untouched.
	/// </summary>
	public static void SetupTarget(GameObject newCreature, Transform spawnTransform)
	{
		PLCombatTarget component = newCreature.GetComponent<PLCombatTarget>();
		if (component != null)
		{
			// The ship is found through a PLShipConnection among the marker's parents.
			PLShipConnection componentInParent = spawnTransform.GetComponentInParent<PLShipConnection>();
			if (componentInParent == null)
			{
				// A marker outside any ship clears CurrentShip and leaves MyCurrentTLI unchanged.
				component.CurrentShip = null;
			}
			else
			{
				component.CurrentShip = componentInParent.MyShip;
				component.MyCurrentTLI = componentInParent.MyShip.MyTLI;
			}
		}
	}

	/// <summary>
	/// Runs only during a visit, on about one frame in ten (Range(0, 10) == 0), and never while the
	/// player ship is missing or in warp.
	/// </summary>
	public virtual void MusicUpdate()
	{
		// Checked before the local-player test, so a null player ship returns here before anything
		// reads it.
		if (!this.PlayerInEncounter || UnityEngine.Random.Range(0, 10) != 0 || PLEncounterManager.Instance.PlayerShip == null || PLEncounterManager.Instance.PlayerShip.InWarp)
		{
			return;
		}
		// A null local player takes the space branch below.
		if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.OnPlanet)
		{
			// Planet music keeps playing once started; a new track is picked only when nothing is
			// playing or the current track is not planet music.
			if (!(PLMusic.Instance.CurrentPlayingMusicEventString == string.Empty) && PLMusic.Instance.PlanetMusicPlaying)
			{
				return;
			}
			PLSectorInfo currentSector = PLServer.GetCurrentSector();
			if (currentSector != null)
			{
				// The sector's visual type selects the planet track. Types not listed leave the
				// music unchanged.
				switch (currentSector.VisualIndication)
				{
				case ESectorVisualIndication.CORNELIA_HUB:
					PLMusic.Instance.PlayMusic("mx_CorneliaStation", false, true);
					return;
				case ESectorVisualIndication.SANDY_RUINS:
				case ESectorVisualIndication.BANDIT_MISSION_1:
				case ESectorVisualIndication.BANDIT_BASE_1:
				case ESectorVisualIndication.ANT_COLONY_1:
				case ESectorVisualIndication.DESERT_PLANET:
				case ESectorVisualIndication.WASTE1:
					PLMusic.Instance.PlayMusic("mx_Desert", false, true);
					return;
				case ESectorVisualIndication.CAVE_PLANET:
					PLMusic.Instance.PlayMusic("mx_Caverns", false, true);
					return;
				case ESectorVisualIndication.ARTIFACT_PLANET:
				case ESectorVisualIndication.ARTIFACT_PLANET_2:
					PLMusic.Instance.PlayMusic("mx_AlienRuins", false, true);
					return;
				case ESectorVisualIndication.BARREN1:
				case ESectorVisualIndication.SNOWY_MOUNTAIN:
					PLMusic.Instance.PlayMusic("mx_Lost", false, true);
					return;
				case ESectorVisualIndication.CRASHED_SHIP:
					PLMusic.Instance.PlayMusic("mx_Disaster", false, true);
					return;
				case ESectorVisualIndication.COLONIAL_HUB:
					PLMusic.Instance.PlayMusic("mx_ThrivingStation", false, true);
					return;
				default:
					return;
				}
			}
		}
		else if (PLMusic.Instance.CurrentPlayingMusicEventString == string.Empty || (PLEncounterManager.Instance.PlayerShip.AlertLevel >= 1) != PLMusic.Instance.CombatMusicPlaying || PLMusic.Instance.PlanetMusicPlaying)
		{
			// Re-picking happens when nothing is playing, when combat state (AlertLevel of 1 or
			// more) differs from whether combat music plays, or when planet music is still playing
			// off-planet. Then one time in ten the player ship's own type picks the track.
			if (UnityEngine.Random.Range(0, 10) == 0)
			{
				this.PlayMusicBasedOnShipType(PLEncounterManager.Instance.PlayerShip.ShipTypeID, PLEncounterManager.Instance.PlayerShip.AlertLevel >= 1);
				return;
			}
			// Otherwise the track follows another ship in the sector, chosen as below.
			PLSectorInfo currentSector2 = PLServer.GetCurrentSector();
			if (currentSector2 != null)
			{
				using (List<PLPersistantShipInfo>.Enumerator enumerator = PLServer.Instance.AllPSIs.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						PLPersistantShipInfo plpersistantShipInfo = enumerator.Current;
						// Each live ship in the sector has a one-in-ten chance, and the first to
						// win picks the track. If none wins, nothing changes this frame and the
						// check repeats on a later frame.
						if (plpersistantShipInfo != null && plpersistantShipInfo.MyCurrentSector == currentSector2 && !plpersistantShipInfo.IsShipDestroyed && UnityEngine.Random.Range(0, 10) == 0)
						{
							this.PlayMusicBasedOnShipType(plpersistantShipInfo.Type, PLEncounterManager.Instance.PlayerShip.AlertLevel >= 1);
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Picks one track uniformly from a candidate list built from the ship type and combat state.
	/// </summary>
	public virtual void PlayMusicBasedOnShipType(EShipType inType, bool combat)
	{
		// Out of combat the list always holds three generic ambient tracks; in combat it holds
		// only type-specific tracks.
		List<string> list = new List<string>();
		if (!combat)
		{
			list.Add("mx_ambient_1");
			list.Add("mx_ambient_2");
			list.Add("mx_ambient_3_loop");
		}
		// A combat request for a ship type not listed below leaves the list empty, and no music is
		// played.
		if (combat)
		{
			switch (inType)
			{
			case EShipType.E_INTREPID:
			case EShipType.E_ROLAND:
				list.Add("mx_CUAttack");
				list.Add("mx_CUAttackAlt");
				break;
			case EShipType.E_WDDRONE1:
			case EShipType.E_WDDRONE2:
			case EShipType.E_WDDRONE3:
			case EShipType.E_PHASE_DRONE:
			case EShipType.E_DEATHSEEKER_DRONE:
			case EShipType.E_SHOCK_DRONE:
				list.Add("mx_drone_attack_01_lp");
				list.Add("mx_drone_attack_02_lp");
				break;
			case EShipType.E_WDCRUISER:
			case EShipType.E_DESTROYER:
				list.Add("mx_wd_attack_lp");
				break;
			case EShipType.E_CARRIER:
			case EShipType.E_STARGAZER:
				list.Add("mx_AllGent_Attack");
				list.Add("mx_AllGent_Heist");
				break;
			case EShipType.E_INFECTED_CARRIER:
				list.Add("mx_infected_attack");
				break;
			case EShipType.E_SWARM_CMDR:
				list.Add("mx_corrupteddrone_lp2");
				break;
			case EShipType.E_ALCHEMIST:
				list.Add("mx_AllGent_Commander");
				break;
			case EShipType.E_ALIEN_TENTACLE_EYE:
				list.Add("mx_infected_commander");
				break;
			case EShipType.E_FLUFFY_DELIVERY:
			case EShipType.E_FLUFFY_RIVAL1:
			case EShipType.E_FLUFFY_RIVAL2:
			case EShipType.E_FLUFFY_RIVAL3:
			case EShipType.E_FLUFFY_RIVAL4:
			case EShipType.E_FLUFFY_RIVAL5:
			case EShipType.E_FLUFFY_RIVAL6:
			case EShipType.E_FLUFFY_RIVAL_GENERIC:
				list.Add("mx_FluffyBiscuit_Ambient");
				list.Add("mx_FluffyBiscuitTheme_FullLength");
				break;
			}
		}
		else
		{
			switch (inType)
			{
			case EShipType.E_INTREPID:
			case EShipType.E_ROLAND:
				list.Add("mx_colunion_v4");
				list.Add("mx_CUExplore_lp");
				break;
			case EShipType.E_WDDRONE1:
			case EShipType.E_WDDRONE2:
			case EShipType.E_WDDRONE3:
				list.Add("mx_drone_ambient_01_lp");
				list.Add("mx_drone_ambient_02_lp");
				break;
			case EShipType.E_WDCRUISER:
			case EShipType.E_DESTROYER:
				list.Add("mx_wdce_explore_lp2");
				list.Add("mx_wd_corp_v3");
				break;
			case EShipType.E_CARRIER:
			case EShipType.E_STARGAZER:
			case EShipType.E_ALCHEMIST:
				list.Add("mx_AllGent_ExploreLP");
				list.Add("mx_AllGent_v4");
				break;
			case EShipType.E_INFECTED_CARRIER:
				list.Add("mx_infected_ambient");
				break;
			case EShipType.E_ALIEN_TENTACLE_EYE:
				list.Add("mx_infected_commander");
				break;
			case EShipType.E_FLUFFY_DELIVERY:
			case EShipType.E_FLUFFY_RIVAL1:
			case EShipType.E_FLUFFY_RIVAL2:
			case EShipType.E_FLUFFY_RIVAL3:
			case EShipType.E_FLUFFY_RIVAL4:
			case EShipType.E_FLUFFY_RIVAL5:
			case EShipType.E_FLUFFY_RIVAL6:
			case EShipType.E_FLUFFY_RIVAL_GENERIC:
				list.Add("mx_FluffyBiscuitTheme_FullLength");
				break;
			}
		}
		// Example: a non-combat E_WDCRUISER yields five candidates, each picked with chance 1/5.
		if (list.Count > 0)
		{
			// The combat flag goes through to PlayMusic; planet music in MusicUpdate passes false
			// and true instead.
			PLMusic.Instance.PlayMusic(list[UnityEngine.Random.Range(0, list.Count)], combat, false);
		}
	}

	/// <summary>
	/// Decides, from a hub-specific generator, whether this encounter has a scenario planet.
	/// </summary>
	public virtual void Setup(int inHubID)
	{
		// The seed mixes GalaxySeed and the hub ID differently from InitGame's seed and is
		// truncated to int.
		PLRand plrand = new PLRand((int)(PLServer.Instance.GalaxySeed % 5222L + (long)((ulong)PLServer.Instance.GalaxySeed / (ulong)((long)(3 + inHubID + inHubID % 14))) * (long)((ulong)(3 + PLServer.Instance.GalaxySeed % (31 + inHubID % 4)))));
		float num = (float)plrand.NextDouble();
		PLSectorInfo plsectorInfo = null;
		if (PLGlobal.Instance.Galaxy != null)
		{
			plsectorInfo = PLGlobal.Instance.Galaxy.AllSectorInfos[inHubID];
		}
		// An even draw creates a planet; an odd draw leaves none.
		if (plrand.Next() % 2 == 0)
		{
			this.ScenarioPlanetInfo = new PLPlanetInfo();
			// Both the planet type (below MaxPlanetType) and the planet's own seed come from the
			// same generator, so a sector always gets the same planet.
			this.ScenarioPlanetInfo.SetupPlanet(plrand.Next(this.ScenarioPlanetInfo.MaxPlanetType), plrand.Next());
		}
		else
		{
			this.ScenarioPlanetInfo = null;
		}
	}

	/// <summary>
	/// Maps the encounter's faction code to the enemy ship prefab set.
	/// </summary>
	public GameObject[] FactionShips()
	{
		string faction = this.MyEncounter.GetFaction();
		if (faction != null)
		{
			if (faction == "CU")
			{
				return PLEncounterManager.Instance.ColonialEnemyShipPrefabs;
			}
			if (faction == "GT")
			{
				return PLEncounterManager.Instance.GentlemenEnemyShipPrefabs;
			}
			if (faction == "FL")
			{
				return PLEncounterManager.Instance.FluffyEnemyShipPrefabs;
			}
		}
		// A null faction or any code other than "CU", "GT" or "FL" falls back to the WD prefab
		// set.
		return PLEncounterManager.Instance.WDEnemyShipPrefabs;
	}

	/// <summary>
	/// Seeds the sector's look and contents. It does nothing when no PLServer exists, and then
	/// GameInitWithHubID stays false, which keeps the spawn scan and DelayedSetup waiting.
	/// </summary>
	public virtual void InitGame(int inHubID)
	{
		if (PLServer.Instance != null)
		{
			this.GameInitWithHubID = true;
			// Example: GalaxySeed 1000 and hub 5 give 1000 + 5 × (179 + 10) + (5 × 1311) % 17985 =
			// 1000 + 945 + 6555 = 8500.
			PLRand plrand = new PLRand(PLServer.Instance.GalaxySeed + inHubID * (179 + PLServer.Instance.GalaxySeed % 99) + inHubID * 1311 % 17985);
			// One index selects both the skybox material and its matching fog colour, so
			// SkyboxColors must be at least as long as SkyboxMats.
			int num = plrand.Next(PLGlobal.Instance.SkyboxMats.Length);
			this.m_SkyboxMaterial = PLGlobal.Instance.SkyboxMats[num];
			this.m_FogColor = PLGlobal.Instance.SkyboxColors[num];
			// A draw of 0.5 gives 9 − 2.5 = 6.5, stored as a fog amount of 6.6.
			float num2 = 9f - 5f * plrand.NextFloat();
			this.m_FogAmt = num2 + 0.1f;
			// Cubing the draw keeps most sectors lightly fogged: a draw of 0.5 gives 0.01 + 0.4 ×
			// 0.125 = 0.06.
			this.m_FogMaxAmt = 0.01f + 0.4f * Mathf.Pow(plrand.NextFloat(), 3f);
			this.m_FogMultiplier = 1f;
			// Must follow the fog setup, because it reads m_FogColor and continues the same
			// generator; reordering would change every later draw.
			this.SetupExteriorLightRotation(plrand);
			// Planet and asteroids come last and use their own generators.
			this.CreatePlanet();
			this.CreateAsteroids(inHubID);
		}
	}

	/// <summary>
	/// Colours and rotates the current game's exterior light. Nothing changes when there is no
	/// current game or it has no exterior light.
	/// </summary>
	protected virtual void SetupExteriorLightRotation(PLRand rand)
	{
		if (PLNetworkManager.Instance.CurrentGame != null && PLNetworkManager.Instance.CurrentGame.DirectionalLight_Exterior != null)
		{
			// The light colour is the fog colour moved 20% toward white.
			PLNetworkManager.Instance.CurrentGame.DirectionalLight_ExteriorColor = Color.Lerp(this.m_FogColor, Color.white, 0.2f);
			// Each axis gets (draw − 0.5) × 720, that is between −360 and 360 degrees; a draw of
			// 0.75 gives 180.
			PLNetworkManager.Instance.CurrentGame.DirectionalLight_ExteriorRotation = Quaternion.Euler((rand.NextFloat() - 0.5f) * 720f, (rand.NextFloat() - 0.5f) * 720f, (rand.NextFloat() - 0.5f) * 720f);
		}
	}

	/// <summary>
	/// Maps a ship type to its Photon prefab name under NetworkPrefabs/.
	/// </summary>
	public static string GetPrefabNameForShipType(EShipType inShipType)
	{
		switch (inShipType)
		{
			case EShipType.E_BOARDING_DRONE:
				return "BoardingDrone";
			case EShipType.E_CORRUPTED_DRONE:
				return "CorruptedDrone";
			case EShipType.E_INTREPID:
				return "Intrepid";
			case EShipType.E_FLUFFY_RIVAL1:
			case EShipType.E_FLUFFY_RIVAL2:
			case EShipType.E_FLUFFY_RIVAL3:
			case EShipType.E_FLUFFY_RIVAL4:
			case EShipType.E_FLUFFY_RIVAL5:
			case EShipType.E_FLUFFY_RIVAL6:
			case EShipType.E_FLUFFY_RIVAL_GENERIC:
			case EShipType.E_FLUFFY_DELIVERY:
				return "FluffyShip_01";
			case EShipType.E_INTREPID_RACING:
			case EShipType.E_WDDRONE1:
				return "WD_SecurtyDrone_01";
			case EShipType.E_WDDRONE2:
				return "WD_SecurtyDrone_02";
			case EShipType.E_WDDRONE3:
				return "WD_SecurityDrone_03";
			case EShipType.E_WDCRUISER:
				return "WD_Cruiser";
			case EShipType.E_DESTROYER:
				return "WD_Destroyer";
			case EShipType.E_ABANDONED_SHIP_DESTROYER:
				return "AbandonedShips/WD_Destroyer_Abandoned";
			case EShipType.E_ABANDONED_SHIP_CARRIER:
				return "AbandonedShips/Carrier_Abandoned";
			case EShipType.E_ABANDONED_SHIP_INTREPID:
				return "AbandonedShips/Intrepid_Abandoned";
			case EShipType.E_INTREPID_SC:
				return "Intrepid_SC";
			case EShipType.E_OUTRIDER:
				return "Outrider";
			case EShipType.E_STARGAZER:
				return "Stargazer";
			case EShipType.E_SWARM_CMDR:
				return "SwarmCommander";
			case EShipType.E_SWARM_KEEPER:
				return "SwarmKeeper";
			case EShipType.E_MATRIX_DRONE:
				return "MatrixDrone";
			case EShipType.E_CIVILIAN_FUEL:
				return "CivilianShip_03";
			case EShipType.E_INFECTED_CARRIER:
				return "InfectedCarrier_01";
			case EShipType.E_ROLAND:
				return "Roland";
			case EShipType.E_CARRIER:
				return "Carrier";
			case EShipType.E_SHOCK_DRONE:
				return "ShockDrone";
			case EShipType.E_PHASE_DRONE:
				return "PhaseDrone";
			case EShipType.E_DEATHSEEKER_DRONE:
				return "DeathseekerDrone";
			case EShipType.E_ALIEN_TENTACLE_EYE:
				return "AlienTentacleCreature_Ship";
			case EShipType.E_ALCHEMIST:
				return "Alchemist";
			// Ship types not listed return an empty name.
			default:
				return string.Empty;
		}
	}

	/// <summary>
	/// Creates a live network ship for a ship type and, when given, its persistent record. It
	/// applies the record's team, component overrides, actor and name, and writes the generated
	/// actor and name back to the record.
	/// </summary>
	public virtual PLShipInfoBase SpawnEnemyShip(EShipType inEnemyShipType, PLPersistantShipInfo inPSI)
	{
		// The spawn point comes from GetEmptyLocationForEnemy, and the object is created through
		// Photon so all clients see it.
		UnityEngine.Object @object = PhotonNetwork.Instantiate("NetworkPrefabs/" + PLPersistantEncounterInstance.GetPrefabNameForShipType(inEnemyShipType), this.GetEmptyLocationForEnemy(), Quaternion.identity, 0, null);
		GameObject gameObject = @object as GameObject;
		PLShipInfoBase plshipInfoBase = gameObject.GetComponent<PLShipInfoBase>();
		if (plshipInfoBase != null && PLServer.Instance != null)
		{
			// Each ship takes the next value of the static ServerSpaceTargetIDCounter as its ID.
			plshipInfoBase.SetShipID(PLServer.ServerSpaceTargetIDCounter++);
			this.MyCreatedShipInfos.Add(plshipInfoBase);
			plshipInfoBase.PersistantShipInfo = inPSI;
			// Base stats are set up before the overrides, so the overrides act on the ship's stock
			// components.
			plshipInfoBase.SetupShipStats(false, false);
			// inPSI may be null, as from LoadNewEnemyShip; such a ship is crewed and on team 1.
			if (inPSI != null && inPSI.EnsureNoCrew)
			{
				// Ships with EnsureNoCrew are put on team −1 instead of the enemy team 1.
				plshipInfoBase.TeamID = -1;
			}
			else
			{
				plshipInfoBase.TeamID = 1;
			}
			plshipInfoBase.ShipTypeID = inEnemyShipType;
			plshipInfoBase.EnsureNoCrew = (inPSI != null && inPSI.EnsureNoCrew);
			if (inPSI != null)
			{
				plshipInfoBase.IsFlagged = inPSI.IsFlagged;
				inPSI.ShipInstance = plshipInfoBase;
				// Components to remove are gathered first and removed after the loop, so the lists
				// returned by GetComponentsOfType are not changed while they are read.
				List<PLShipComponent> list = new List<PLShipComponent>();
				foreach (ComponentOverrideData componentOverrideData in inPSI.CompOverrides)
				{
					if (componentOverrideData.ReplaceExistingComp)
					{
						List<PLShipComponent> componentsOfType = plshipInfoBase.MyStats.GetComponentsOfType((ESlotType)componentOverrideData.CompTypeToReplace, false);
						// A replacement targets a slot index when one is given and in range;
						// otherwise it targets the first component of that type whose SubType
						// matches.
						if (componentOverrideData.SlotNumberToReplace != -1 && componentsOfType.Count > componentOverrideData.SlotNumberToReplace)
						{
							list.Add(componentsOfType[componentOverrideData.SlotNumberToReplace]);
						}
						else
						{
							// If no component matches, nothing is removed, but the override's
							// component is still added below.
							foreach (PLShipComponent plshipComponent in componentsOfType)
							{
								if (plshipComponent.SubType == componentOverrideData.CompSubTypeToReplace)
								{
									list.Add(plshipComponent);
									break;
								}
							}
						}
					}
				}
				// The removal runs only after every override has chosen its target.
				using (List<PLShipComponent>.Enumerator enumerator2 = list.GetEnumerator())
				{
					while (enumerator2.MoveNext())
					{
						PLShipComponent toRemove = enumerator2.Current;
						plshipInfoBase.MyStats.RemoveShipComponent(toRemove);
					}
				}
				// The generator comes from the persistent record, so a given ship gets the same
				// chaos boosts every time it is spawned.
				PLRand shipDeterministicRand = PLShipInfoBase.GetShipDeterministicRand(inPSI, 300);
				foreach (ComponentOverrideData componentOverrideData2 in inPSI.CompOverrides)
				{
					// Every override adds a component, whether or not it replaced one. Its level
					// is CompLevel plus GetChaosBoost, and cargo overrides go into the cargo slot
					// with a different final hash argument.
					plshipInfoBase.MyStats.AddShipComponent(PLShipComponent.CreateShipComponentFromHash((int)PLShipComponent.createHashFromInfo(componentOverrideData2.CompType, componentOverrideData2.CompSubType, componentOverrideData2.CompLevel + PLShipInfoBase.GetChaosBoost(inPSI, shipDeterministicRand.Next() % 50), 0, (!componentOverrideData2.IsCargo) ? componentOverrideData2.CompType : 12)), -1, (!componentOverrideData2.IsCargo) ? ((ESlotType)componentOverrideData2.CompType) : ESlotType.E_COMP_CARGO);
				}
			}
			// Abandoned ships get no actor; others reuse the record's actor or pick one from the
			// ship type.
			if (!plshipInfoBase.IsAbandoned())
			{
				// A record's first spawn picks an actor and stores it, so later spawns keep the
				// same one.
				if (inPSI != null && inPSI.SelectedActorID == string.Empty)
				{
					inPSI.SelectedActorID = PLCampaignIO.Instance.GetRandomActorIDForShipType(plshipInfoBase.ShipTypeID);
				}
				plshipInfoBase.SelectedActorID = (inPSI != null) ? inPSI.SelectedActorID : PLCampaignIO.Instance.GetRandomActorIDForShipType(plshipInfoBase.ShipTypeID);
			}
			else
			{
				plshipInfoBase.SelectedActorID = string.Empty;
			}
			PLShipInfo plshipInfo = plshipInfoBase as PLShipInfo;
			if (plshipInfo != null)
			{
				if (inPSI != null && inPSI.ShipName != string.Empty)
				{
					plshipInfo.ShipName = inPSI.ShipName;
				}
				else
				{
					// A name already saved on the record wins. Otherwise E_INTREPID_SC gets a
					// fixed name, and any other ship still without a name gets one by faction.
					if (plshipInfo.ShipTypeID == EShipType.E_INTREPID_SC)
					{
						plshipInfo.ShipName = "Grim Cutlass";
					}
					if (plshipInfo.ShipName == string.Empty)
					{
						// Faction 0 gets "U.S.S. " and faction 1 gets "The ", both followed by a
						// name from CUShipNameGenerator seeded by GalaxySeed plus ship ID. Faction
						// 2 gets a numbered unit, and any other faction gets "N/A".
						int factionID = plshipInfo.FactionID;
						if (factionID != 0)
						{
							if (factionID != 1)
							{
								if (factionID != 2)
								{
									plshipInfo.ShipName = "N/A";
								}
								else
								{
									// Example: GalaxySeed 1000, ship ID 57 and hub 5 give "Unit
									// 57, Div #27", because 1057 % 100 = 57 and (1003 × 4 + 5 × 3)
									// % 40 = 4027 % 40 = 27.
									plshipInfo.ShipName = "Unit " + ((ulong)(PLServer.Instance.GalaxySeed + (long)plshipInfo.ShipID) % 100UL).ToString() + ", Div #" + ((ulong)(PLServer.Instance.GalaxySeed + 3L) * 4UL + (ulong)((long)PLServer.Instance.GetCurrentHubID()) * 3UL) % 40UL;
								}
							}
							else
							{
								plshipInfo.ShipName = "The " + PLServer.Instance.CUShipNameGenerator.GetName(PLServer.Instance.GalaxySeed + plshipInfo.ShipID);
							}
						}
						else
						{
							plshipInfo.ShipName = "U.S.S. " + PLServer.Instance.CUShipNameGenerator.GetName(PLServer.Instance.GalaxySeed + plshipInfo.ShipID);
						}
					}
					// Writing the name back makes it stick on later spawns of this record.
					if (inPSI != null)
					{
						inPSI.ShipName = plshipInfo.ShipName;
					}
				}
			}
			return plshipInfoBase;
		}
		// Returns null when the object has no PLShipInfoBase or there is no server; nothing is
		// then added to MyCreatedShipInfos.
		return null;
	}

	///<summary> Removes the persistent ships in a sector; rival ships are moved to a nearby empty sector instead </summary>
	public static void ClearPSIs(PLSectorInfo currentSector)
	{
		if (PLServer.Instance != null && currentSector != null)
		{
			// Matches are copied to a separate list first, because removing from AllPSIs while
			// enumerating it would make the List enumerator throw.
			List<PLPersistantShipInfo> list = new List<PLPersistantShipInfo>();
			using (List<PLPersistantShipInfo>.Enumerator enumerator = PLServer.Instance.AllPSIs.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PLPersistantShipInfo plpersistantShipInfo = enumerator.Current;
					if (plpersistantShipInfo != null && plpersistantShipInfo.MyCurrentSector == currentSector)
					{
						list.Add(plpersistantShipInfo);
					}
				}
			}
			// A sector with no records returns early.
			if (list.Count == 0)
			{
				return;
			}
			using (List<PLPersistantShipInfo>.Enumerator enumerator = list.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PLPersistantShipInfo psi = enumerator.Current;
					// Fluffy rivals are moved to the nearest suitable sector; every other record
					// in the sector is deleted.
					switch (psi.Type)
					{
					case EShipType.E_FLUFFY_RIVAL1:
					case EShipType.E_FLUFFY_RIVAL2:
					case EShipType.E_FLUFFY_RIVAL3:
					case EShipType.E_FLUFFY_RIVAL4:
					case EShipType.E_FLUFFY_RIVAL5:
					case EShipType.E_FLUFFY_RIVAL6:
					case EShipType.E_FLUFFY_RIVAL_GENERIC:
						PLPersistantEncounterInstance.MovePSIToEmptyNearbySector(currentSector, psi);
						break;
					default:
						PLServer.Instance.AllPSIs.Remove(psi);
						break;
					}
				}
				return;
			}
		}
	}

	/// <summary>
	/// A sector qualifies only if its visual type is NO_CHANGE and it holds no persistent ship. A
	/// faction-3 ship also needs the sector's faction to be 0, 1 or 3.
	/// </summary>
	private static bool IsSuitableForPSIToMoveInto(PLSectorInfo currentSector, PLPersistantShipInfo currentPSIMoving)
	{
		// Sectors with any other visual type are rejected before their ships are counted.
		if (currentSector.m_VisualIndication == ESectorVisualIndication.NO_CHANGE)
		{
			if (currentPSIMoving.FactionID == 3)
			{
				int faction = currentSector.MySPI.Faction;
				if (faction != 0 && faction != 1 && faction != 3)
				{
					return false;
				}
			}
			// The list is built only to test whether it comes out empty.
			List<PLPersistantShipInfo> list = new List<PLPersistantShipInfo>();
			foreach (PLPersistantShipInfo plpersistantShipInfo in PLServer.Instance.AllPSIs)
			{
				if (plpersistantShipInfo != null && plpersistantShipInfo.MyCurrentSector == currentSector)
				{
					list.Add(plpersistantShipInfo);
				}
			}
			return list.Count == 0;
		}
		return false;
	}

	/// <summary>
	/// Moves the record to the nearest qualifying sector, or deletes it when none exists.
	/// </summary>
	private static void MovePSIToEmptyNearbySector(PLSectorInfo currentSector, PLPersistantShipInfo psi)
	{
		// Starting at float.MaxValue lets the first qualifying sector always win the comparison.
		float d = float.MaxValue;
		PLSectorInfo newSector = null;
		foreach (PLSectorInfo plsectorInfo in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
		{
			if (plsectorInfo != null && plsectorInfo != currentSector && PLPersistantEncounterInstance.IsSuitableForPSIToMoveInto(plsectorInfo, psi))
			{
				// Squared distance gives the same order as distance without a square root; on
				// equal distances the first sector found is kept.
				float num = Vector3.SqrMagnitude(plsectorInfo.Position - currentSector.Position);
				if (num < d)
				{
					d = num;
					newSector = plsectorInfo;
				}
			}
		}
		// Only the record's sector changes; no live ship is moved here.
		if (newSector != null)
		{
			psi.MyCurrentSector = newSector;
			return;
		}
		// AllPSIs can be changed here because ClearPSIs iterates its own copied list.
		PLServer.Instance.AllPSIs.Remove(psi);
	}

	/// <summary>
	/// Builds a six-entry reputation array with 4 at the faction's index; faction 2 gives
	/// {0,0,4,0,0,0}. A faction outside 0 to 5 throws IndexOutOfRangeException.
	/// </summary>
	public static int[] CreateRepFromFaction(int inFactionID)
	{
		// Every faction other than the given one starts at zero reputation.
		int[] array = new int[6];
		array[inFactionID] += 4;
		return array;
	}

	/// <summary>
	/// Returns the index of the first highest value, so ties go to the lower index and {1,3,3}
	/// gives 1. It inverts CreateRepFromFaction.
	/// </summary>
	public static int CreateFactionFromRep(int[] rep)
	{
		// Starting the maximum at −1 with a strict comparison means values of −1 or below never
		// win; an empty array, or one with all values at or below −1, returns 0.
		int num = -1;
		int result = 0;
		int num2 = 0;
		foreach (int num3 in rep)
		{
			if (num3 > num)
			{
				num = num3;
				result = num2;
			}
			num2++;
		}
		return result;
	}

	/// <summary>
	/// Gives a drone at most one modifier, as a one-bit mask, with a chance that grows with the
	/// chaos level.
	/// </summary>
	private int GenerateRandomDroneModifiers(PLPersistantShipInfo psi, int offset)
	{
		// The chance is round(ChaosLevel) × 7 out of 120; a ChaosLevel of 2.6 gives 21/120, or
		// 17.5%.
		int num = Mathf.RoundToInt(PLServer.Instance.ChaosLevel) * 7;
		// The generator depends on the record and the offset, so each drone gets its own
		// repeatable result.
		PLRand shipDeterministicRand = PLShipInfoBase.GetShipDeterministicRand(psi, -2 + offset);
		if (shipDeterministicRand.Next(0, 120) < num)
		{
			// The remainder picks one of five modifiers; any result outside 0 to 4 also gives
			// ARMORED, through the default case.
			int num2 = shipDeterministicRand.Next() % 5;
			EShipModifierType eshipModifierType = EShipModifierType.SUBSPACE_COMMS;
			switch (num2)
			{
			case 0:
			default:
				eshipModifierType = EShipModifierType.ARMORED;
				break;
			case 1:
				eshipModifierType = EShipModifierType.SWIFT;
				break;
			case 2:
				eshipModifierType = EShipModifierType.BRUTAL;
				break;
			case 3:
				eshipModifierType = EShipModifierType.SILENT;
				break;
			case 4:
				eshipModifierType = EShipModifierType.ELITE;
				break;
			}
			// Returns a mask with only the chosen modifier's bit set, or 0 when the roll fails.
			return 1 << (int)eshipModifierType;
		}
		return 0;
	}

	/// <summary>
	/// The master client may turn the sector into a drone invasion, gives unmodified drones their
	/// modifiers and spawns every persistent ship in the sector. Every client then marks itself as
	/// in the encounter.
	/// </summary>
	public virtual void PlayerEnter(int inHubID)
	{
		PLSectorInfo sectorWithID = PLServer.GetSectorWithID(inHubID);
		if (sectorWithID != null)
		{
			// All ship and record changes happen only on the master; other clients receive the
			// ships through Photon.
			if (PhotonNetwork.isMasterClient && PLServer.Instance != null)
			{
				// Seeded by GalaxySeed plus hub ID, so the invasion rolls come out the same for a
				// sector at a given chaos level.
				PLRand plrand = new PLRand(PLServer.Instance.GalaxySeed + inHubID);
				int num = Mathf.RoundToInt(PLServer.Instance.ChaosLevel) * 7;
				// Invasions can only hit unvisited NO_CHANGE sectors of faction 1 with no mission
				// ID, and first need a roll under round(ChaosLevel) × 7 out of 120.
				if (sectorWithID.VisualIndication == ESectorVisualIndication.NO_CHANGE && sectorWithID.MySPI.Faction == 1 && !sectorWithID.Visited && plrand.Next(0, 120) < num && sectorWithID.MissionSpecificID == -1)
				{
					bool flag = PLServer.Instance.IsChaosEventActive(EChaosEvent.E_SHOCK_DRONE_INVASION);
					bool flag2 = PLServer.Instance.IsChaosEventActive(EChaosEvent.E_DEATHSEEKER_DRONE_INVASION);
					bool flag3 = PLServer.Instance.IsChaosEventActive(EChaosEvent.E_PHASE_DRONE_INVASION);
					// Tried in order: shock drones need the chaos value above 30 (18 during their
					// chaos event), and then a roll of 3 in 10 (3 in 7 during the event).
					if (num > ((!flag) ? 30 : 18) && plrand.Next(0, (!flag) ? 10 : 7) < 3)
					{
						PLPersistantEncounterInstance.ClearPSIs(sectorWithID);
						// Example: ChaosLevel 5 with a draw of 0.75 gives 1 + round(5 × 0.33 ×
						// 0.75) = 1 + round(1.24) = 2 shock drones.
						int num2 = (!flag) ? 1 : 2;
						int num3 = num2 + Mathf.RoundToInt(PLServer.Instance.ChaosLevel * 0.33f * plrand.Next(0.5f, 1f));
						for (int i = 0; i < num3; i++)
						{
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_SHOCK_DRONE, 6, sectorWithID, 0, false, false, false));
						}
					}
					else if (num > ((!flag2) ? 22 : 14) && plrand.Next(0, (!flag2) ? 10 : 7) < 3)
					{
						// Deathseekers need the chaos value above 22 (14 during their event); the
						// base count is 0, or 1 during the event, so ChaosLevel 3 with a draw of
						// 0.5 gives round(0.75) = 1.
						PLPersistantEncounterInstance.ClearPSIs(sectorWithID);
						int num4 = (!flag2) ? 0 : 1;
						int num5 = num4 + Mathf.RoundToInt(PLServer.Instance.ChaosLevel * 0.5f * plrand.Next(0.5f, 1f));
						for (int j = 0; j < num5; j++)
						{
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_DEATHSEEKER_DRONE, 6, sectorWithID, 0, false, false, false));
						}
					}
					else if (plrand.Next(0, (!flag3) ? 10 : 7) < 3)
					{
						// Phase drones need no chaos threshold, only the roll; the base count is
						// 1, or 3 during their event, plus round(ChaosLevel × 0.75 × draw).
						PLPersistantEncounterInstance.ClearPSIs(sectorWithID);
						int num6 = (!flag3) ? 1 : 3;
						int num7 = num6 + Mathf.RoundToInt(PLServer.Instance.ChaosLevel * 0.75f * plrand.Next(0.5f, 1f));
						for (int k = 0; k < num7; k++)
						{
							PLServer.Instance.AllPSIs.Add(new PLPersistantShipInfo(EShipType.E_PHASE_DRONE, 6, sectorWithID, 0, false, false, false));
						}
					}
				}
				// Modifiers are given only on a sector's first visit, and only to drones whose
				// Modifiers are still 0.
				if (!sectorWithID.Visited)
				{
					// The offset counts every entry of AllPSIs, including null entries and ships
					// in other sectors, so a drone's modifier depends on its position in the list.
					int num8 = 0;
					using (List<PLPersistantShipInfo>.Enumerator enumerator = PLServer.Instance.AllPSIs.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							PLPersistantShipInfo plpersistantShipInfo = enumerator.Current;
							// Records that already have modifiers, for example from an earlier
							// roll, keep them.
							if (plpersistantShipInfo != null && plpersistantShipInfo.MyCurrentSector == sectorWithID && plpersistantShipInfo.Modifiers == 0)
							{
								switch (plpersistantShipInfo.Type)
								{
								case EShipType.E_WDDRONE1:
								case EShipType.E_WDDRONE2:
								case EShipType.E_WDDRONE3:
								case EShipType.E_PHASE_DRONE:
								case EShipType.E_DEATHSEEKER_DRONE:
								case EShipType.E_SHOCK_DRONE:
								case EShipType.E_MATRIX_DRONE:
									plpersistantShipInfo.Modifiers = this.GenerateRandomDroneModifiers(plpersistantShipInfo, num8);
									break;
								}
							}
							num8++;
						}
					}
				}
				// Every record in the sector, including invasion drones just added, creates its
				// live ship through this encounter.
				using (List<PLPersistantShipInfo>.Enumerator enumerator = PLServer.Instance.AllPSIs.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						PLPersistantShipInfo plpersistantShipInfo2 = enumerator.Current;
						if (plpersistantShipInfo2 != null && plpersistantShipInfo2.MyCurrentSector == sectorWithID)
						{
							plpersistantShipInfo2.CreateShipInstance(this);
						}
					}
				}
			}
		}
		// Set even when the sector is unknown or this client is not the master.
		this.PlayerInEncounter = true;
	}

	public void LoadNewEnemyShip(EShipType inShipType)
	{
		// Passes a null persistent info, so the ship has no saved overrides, actor or name.
		this.SpawnEnemyShip(inShipType, null);
	}

	/// <summary>
	/// Waits until this encounter's game is live, then rebuilds the PLGameStatic registries from
	/// the scene and numbers the planet's pickups and interiors. PickupIDs are indices, so saved
	/// state in MyPersistantData matches them only if the scene yields objects in the same order.
	/// </summary>
	public IEnumerator DelayedSetup()
	{
		// Polls every 0.1 s until a current game exists, InitGame has run and the encounter
		// manager reports this instance as the current one.
		while (PLNetworkManager.Instance.CurrentGame == null || !this.GameInitWithHubID || PLEncounterManager.Instance.GetCPEI() != this)
		{
			yield return new WaitForSeconds(0.1f);
		}
		// An extra half-second wait after the conditions hold, before the scene is scanned.
		yield return new WaitForSeconds(0.5f);
		PLGamePlanet gamePlanet = PLNetworkManager.Instance.CurrentGame as PLGamePlanet;
		// Each registry is cleared before it is refilled, so registries from the previous sector
		// do not carry over.
		PLGameStatic.Instance.m_AcidRadius.Clear();
		PLAcidRadius[] acidRadiuses = UnityEngine.Object.FindObjectsOfType<PLAcidRadius>();
		foreach (PLAcidRadius acidRadius in acidRadiuses)
		{
			if (acidRadius != null)
			{
				PLGameStatic.Instance.m_AcidRadius.Add(acidRadius);
			}
		}
		int index = 0;
		PLGameStatic.Instance.m_NeuralRewriters.Clear();
		PLNeuralRewriter[] neuralRewriters = UnityEngine.Object.FindObjectsOfType<PLNeuralRewriter>();
		foreach (PLNeuralRewriter neuralRewriter in neuralRewriters)
		{
			if (neuralRewriter != null)
			{
				PLGameStatic.Instance.m_NeuralRewriters.Add(neuralRewriter);
			}
		}
		PLGameStatic.Instance.m_AppearanceStations.Clear();
		PLAppearanceStation[] appearanceStations = UnityEngine.Object.FindObjectsOfType<PLAppearanceStation>();
		foreach (PLAppearanceStation appearanceStation in appearanceStations)
		{
			if (appearanceStation != null)
			{
				PLGameStatic.Instance.m_AppearanceStations.Add(appearanceStation);
			}
		}
		PLGameStatic.Instance.m_AllProbePickups.Clear();
		// Unlike the planet lists below, probe pickups are found across the whole scene, including
		// on non-planet games.
		List<PLProbePickup> probePickups = new List<PLProbePickup>(UnityEngine.Object.FindObjectsOfType<PLProbePickup>());
		// Sorting by squared distance from the world origin makes probe IDs follow position rather
		// than FindObjectsOfType order.
		probePickups.Sort((PLProbePickup a, PLProbePickup b) => {
			if (a != null && b != null)
			{
				return a.transform.position.sqrMagnitude.CompareTo(b.transform.position.sqrMagnitude);
			}
			return -1; 
		});
		index = 0;
		foreach (PLProbePickup probe in probePickups)
		{
			// Probes already bound to an encounter are skipped and neither renumbered nor
			// registered.
			if (probe != null && probe.MyPEI == null)
			{
				probe.MyPEI = this;
				probe.PickupID = index++;
				PLGameStatic.Instance.m_AllProbePickups.Add(probe);
				// Saved probe state is restored when present; unlike the planet pickups, probe
				// state is not written back here.
				if (MyPersistantData.ProbePickupPersistantData.ContainsKey(probe.PickupID))
				{
					probe.PickedUp = MyPersistantData.ProbePickupPersistantData[probe.PickupID];
				}
				else
				{
					probe.PickedUp = false;
				}
			}
		}
		PLGameStatic.Instance.m_TempRadius.Clear();
		PLTempRadius[] tempRadiuses = UnityEngine.Object.FindObjectsOfType<PLTempRadius>();
		foreach (PLTempRadius tempRadius in tempRadiuses)
		{
			if (tempRadius != null)
			{
				PLGameStatic.Instance.m_TempRadius.Add(tempRadius);
			}
		}
		// Non-planet games stop here, after the scene-wide registries.
		if (gamePlanet == null)
		{
			yield break;
		}
		// Inactive children are included, so hidden pickups still get IDs and their numbering does
		// not depend on which objects are active.
		PLPickupRandomComponent[] randomComponents = gamePlanet.PlanetRoot.GetComponentsInChildren<PLPickupRandomComponent>(true);
		PLGameStatic.Instance.m_AllPickupRandomComponents.Clear();
		index = 0;
		foreach (PLPickupRandomComponent component in randomComponents)
		{
			if (component != null)
			{
				PLGameStatic.Instance.m_AllPickupRandomComponents.Add(component);
				// The ID is this object's position in the child list, which keys its saved state.
				component.PickupID = index++;
				if (MyPersistantData.PickupRandomComponentPersistantData.ContainsKey(component.PickupID))
				{
					component.PickedUp = MyPersistantData.PickupRandomComponentPersistantData[component.PickupID];
				}
				else
				{
					component.PickedUp = false;
				}
				// Writing the value back ensures the saved data has an entry for every index after
				// the first visit.
				MyPersistantData.PickupRandomComponentPersistantData[component.PickupID] = component.PickedUp;
				component.MyPEI = this;
				component.MyInterior = component.GetComponentInParent<PLInterior>();
				// Only the master rolls the random component's contents; clients ask for them by
				// RPC at the end.
				if (PhotonNetwork.isMasterClient)
				{
					component.SetupRandComp();
				}
			}
		}
		PLGameStatic.Instance.m_AllPickupComponents.Clear();
		PLPickupComponent[] components = gamePlanet.PlanetRoot.GetComponentsInChildren<PLPickupComponent>(true);
		index = 0;
		foreach (PLPickupComponent component2 in components)
		{
			if (component2 != null)
			{
				PLGameStatic.Instance.m_AllPickupComponents.Add(component2);
				// Plain pickup components are restored the same way and start not picked up when
				// there is no saved entry.
				component2.PickupID = index++;
				if (MyPersistantData.PickupComponentPersistantData.ContainsKey(component2.PickupID))
				{
					component2.PickedUp = MyPersistantData.PickupComponentPersistantData[component2.PickupID];
				}
				else
				{
					component2.PickedUp = false;
				}
				component2.MyPEI = this;
				component2.MyInterior = component2.GetComponentInParent<PLInterior>();
				MyPersistantData.PickupComponentPersistantData[component2.PickupID] = component2.PickedUp;
			}
		}
		PLGameStatic.Instance.m_AllPickupObjects.Clear();
		PLPickupObject[] objects = gamePlanet.PlanetRoot.GetComponentsInChildren<PLPickupObject>(true);
		index = 0;
		foreach (PLPickupObject plobject in objects)
		{
			if (plobject != null)
			{
				PLGameStatic.Instance.m_AllPickupObjects.Add(plobject);
				plobject.PickupID = index++;
				if (MyPersistantData.PickupObjectPersistantData.ContainsKey(plobject.PickupID))
				{
					plobject.PickedUp = MyPersistantData.PickupObjectPersistantData[plobject.PickupID];
				}
				else
				{
					// Pickup objects with no saved state start hidden (PickedUp true). On the
					// master they appear when a 0 to 1 roll is at most PercentChanceToAppear, so a
					// value of 0.3 shows about 30% of them.
					plobject.PickedUp = true;
					if (PhotonNetwork.isMasterClient && UnityEngine.Random.Range(0f, 1f) <= plobject.PercentChanceToAppear)
					{
						plobject.PickedUp = false;
					}
				}
				plobject.MyPEI = this;
				plobject.MyInterior = plobject.GetComponentInParent<PLInterior>();
				// The roll is saved, so the object keeps the same visibility on later visits.
				MyPersistantData.PickupObjectPersistantData[plobject.PickupID] = plobject.PickedUp;
			}
		}
		// Burrow arenas and giant robot heads only get a link back to this encounter.
		PLBurrowArena[] burrows = gamePlanet.PlanetRoot.GetComponentsInChildren<PLBurrowArena>(true);
		foreach (PLBurrowArena plburrowArena in burrows)
		{
			if (plburrowArena != null)
			{
				plburrowArena.MyPEI = this;
			}
		}
		PLGiantRobotHead[] heads = gamePlanet.PlanetRoot.GetComponentsInChildren<PLGiantRobotHead>(true);
		foreach (PLGiantRobotHead plgiantRobotHead in heads)
		{
			if (plgiantRobotHead != null)
			{
				plgiantRobotHead.MyPEI = this;
			}
		}
		PLRuinsLava[] lavas = gamePlanet.PlanetRoot.GetComponentsInChildren<PLRuinsLava>(true);
		foreach (PLRuinsLava pllava in lavas)
		{
			// Every lava object gets the same saved offset and moving flag. float.Parse and
			// bool.Parse throw on malformed saved text.
			if (MyPersistantData.MiscPersistantData.ContainsKey("RuinsLavaOffset"))
			{
				pllava.Offset = float.Parse(MyPersistantData.MiscPersistantData["RuinsLavaOffset"]);
			}
			if (MyPersistantData.MiscPersistantData.ContainsKey("RuinsLavaMoving"))
			{
				pllava.Moving = bool.Parse(MyPersistantData.MiscPersistantData["RuinsLavaMoving"]);
			}
			pllava.MyPEI = this;
		}
		PLTeleportationTargetInstance[] targets = gamePlanet.PlanetRoot.GetComponentsInChildren<PLTeleportationTargetInstance>(true);
		foreach (PLTeleportationTargetInstance pltarget in targets)
		{
			// Saved teleporter state is keyed by target name, and only the exact text "true"
			// unlocks it; with no saved entry Unlocked keeps its scene value.
			if (MyPersistantData.MiscPersistantData.ContainsKey(pltarget.TeleporterTargetName))
			{
				pltarget.Unlocked = (MyPersistantData.MiscPersistantData[pltarget.TeleporterTargetName] == "true");
			}
			pltarget.MyPEI = this;
		}
		// Interiors are numbered in child order, including inactive ones.
		PLGameStatic.Instance.m_Interiors.Clear();
		PLInterior[] interiors = gamePlanet.PlanetRoot.GetComponentsInChildren<PLInterior>(true);
		index = 0;
		foreach (PLInterior interior in interiors)
		{
			if (interior != null)
			{
				PLGameStatic.Instance.m_Interiors.Add(interior);
				interior.InteriorID = index++;
			}
		}
		// Non-master clients send their requests last, after their own lists and IDs exist, asking
		// the master for random component contents and pickup updates.
		if (!PhotonNetwork.isMasterClient)
		{
			PLServer.Instance.photonView.RPC("RequestRandomCompInfo", PhotonTargets.MasterClient, new object[0]);
			PLNetworkManager.Instance.LocalPlayer.photonView.RPC("TellServerIAmReadyForPickupObjectUpdates", PhotonTargets.MasterClient, new object[0]);
			PLNetworkManager.Instance.LocalPlayer.photonView.RPC("TellServerIAmReadyForPickupComponentUpdates", PhotonTargets.MasterClient, new object[0]);
			PLNetworkManager.Instance.LocalPlayer.photonView.RPC("TellServerIAmReadyForPickupRandomComponentUpdates", PhotonTargets.MasterClient, new object[0]);
			PLNetworkManager.Instance.LocalPlayer.photonView.RPC("TellServerIAmReadyForProbePickupUpdates", PhotonTargets.MasterClient, new object[0]);
		}
		yield break;
	}

	/// <summary>
	/// Finishes a warp: applies blind-jump effects if one was in progress, makes all players
	/// revivable and starts DelayedSetup.
	/// </summary>
	public virtual void OnEndWarp()
	{
		// int.MinValue marks that no blind warp is in progress, and resetting it below makes these
		// effects apply once per jump.
		if (PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.LastBeginBlindWarpServerTime != int.MinValue)
		{
			PLEncounterManager.Instance.PlayerShip.LastBeginBlindWarpServerTime = int.MinValue;
			if (PhotonNetwork.isMasterClient)
			{
				// Only the master deals 10 to 20 engineering damage and clamps health to the range
				// 0 to MaxHealth; for example, 15 health minus 18 becomes 0.
				PLEncounterManager.Instance.PlayerShip.EngineeringSystem.Health -= UnityEngine.Random.Range(10f, 20f);
				PLEncounterManager.Instance.PlayerShip.EngineeringSystem.Health = Mathf.Clamp(PLEncounterManager.Instance.PlayerShip.EngineeringSystem.Health, 0f, PLEncounterManager.Instance.PlayerShip.EngineeringSystem.MaxHealth);
			}
			PLGameProgressManager.Instance.OnBlindJumpCompleted();
			// Every client spins the ship with a random torque of magnitude 60000 and reports the
			// completed blind jump.
			PLEncounterManager.Instance.PlayerShip.ExteriorRigidbody.AddTorque(UnityEngine.Random.onUnitSphere * 60000f);
		}
		// Every existing player becomes revivable after any warp.
		if (PLServer.Instance != null)
		{
			using (List<PLPlayer>.Enumerator enumerator = PLServer.Instance.AllPlayers.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PLPlayer plplayer = enumerator.Current;
					if (plplayer != null)
					{
						plplayer.CanBeRevived = true;
					}
				}
			}
		}
		// The coroutine runs on the PLServer object.
		PLServer.Instance.StartCoroutine(DelayedSetup());
	}

	/// <summary>
	/// data0 is the hub ID passed on to InitGame; ship games then add their manual sensor objects.
	/// </summary>
	public virtual void InitGameCustomLoadFunction(int data0, int data1)
	{
		this.InitGame(data0);
		PLGameShip plgameShip = PLNetworkManager.Instance.CurrentGame as PLGameShip; 
		if (plgameShip != null)
		{
			// Objects are appended, so calling this again adds the same sensor objects a second
			// time.
			foreach (PLSensorObject item in plgameShip.ManualSensorObjects)
			{
				this.MySensorObjects.Add(item);
			}
		}
	}

	/// <summary>
	/// Finds a spot with no colliders within 100 units. It tries 80 points at 1000 to 2500 units
	/// from the origin, then 80 more at 700 to 2000 units, and returns the origin if every try
	/// fails.
	/// </summary>
	protected virtual Vector3 GetEmptyLocationForEnemy()
	{
		if (PLServer.Instance != null)
		{
			// The generator is re-seeded on each call, so calls try the same points in the same
			// order; a spot already taken by an earlier ship's colliders fails the overlap test
			// and the next point is used.
			PLRand plrand = new PLRand(PLServer.Instance.GalaxySeed + this.GetSectorID());
			for (int i = 0; i < 80; i++)
			{
				// The product of two draws raised to the power 1.4 biases the radius toward 1000:
				// draws of 0.5 and 0.5 give 1000 + 0.144 × 1500 ≈ 1215.
				Vector3 vector = plrand.OnUnitSphere() * (1000f + Mathf.Pow(plrand.Next(0f, 1f) * plrand.Next(0f, 1f), 1.4f) * 1500f);
				// Any collider, not just ships, within 100 units rejects the point.
				Collider[] array = Physics.OverlapSphere(vector, 100f);
				if (array.Length == 0)
				{
					return vector;
				}
			}
			// The second pass draws the radius uniformly, which reaches closer to the origin than
			// the first pass.
			for (int j = 0; j < 80; j++)
			{
				Vector3 vector2 = plrand.OnUnitSphere() * plrand.Next(700f, 2000f);
				Collider[] array2 = Physics.OverlapSphere(vector2, 100f);
				if (array2.Length == 0)
				{
					return vector2;
				}
			}
		}
		// Also returned when no PLServer exists.
		return Vector3.zero;
	}

	/// <summary>
	/// Empty hook for subclasses that spawn bots.
	/// </summary>
	protected virtual void SpawnEnemyBots()
	{
	}

	/// <summary>
	/// Ends a visit: resets the visit state, clears level objects and stops ambience. On the master
	/// it marks lost persistent ships and destroys non-player ships and foreign pawns; then it
	/// destroys the spawned bots.
	/// </summary>
	public virtual void PlayerLeave()
	{
		this.PlayerInEncounter = false;
		this.TimePlayerInEncounter = 0f;
		// Runs first on every client, so asteroids and the planet info go before any network
		// cleanup.
		this.ClearLevelObjects();
		// The stop event is posted only when an ambience name is set, and m_IsPlayingAmbience is
		// reset so the next visit posts play again.
		if (this.m_AmbienceSFXEvent != string.Empty)
		{
			PLMusic.PostEvent("stop_" + this.m_AmbienceSFXEvent, PLNetworkManager.Instance.gameObject);
			this.m_IsPlayingAmbience = false;
		}
		// Network objects are destroyed only by the master.
		if (PhotonNetwork.isMasterClient)
		{
			foreach (PLShipInfoBase plshipInfoBase in PLEncounterManager.Instance.AllShips.Values)
			{
				if (plshipInfoBase != null)
				{
					// This marking pass runs once for each live ship, so records are marked only
					// when AllShips holds at least one non-null ship.
					PLSectorInfo currentSector = PLServer.GetCurrentSector();
					if (currentSector != null)
					{
						foreach (PLPersistantShipInfo plpersistantShipInfo in PLServer.Instance.AllPSIs)
						{
							// A record in the sector counts as destroyed when it has no live ship
							// or its hull is at 0 or less; this is read before the ships are
							// destroyed below.
							if (plpersistantShipInfo != null && plpersistantShipInfo.MyCurrentSector == currentSector && (plpersistantShipInfo.ShipInstance == null || plpersistantShipInfo.ShipInstance.MyStats.HullCurrent <= 0f))
							{
								plpersistantShipInfo.IsShipDestroyed = true;
							}
						}
					}
					// The player's own ship is never destroyed here.
					if (!plshipInfoBase.GetIsPlayerShip())
					{
						plshipInfoBase.AboutToBeDestroyed();
						PhotonNetwork.Destroy(plshipInfoBase.ShipRoot);
					}
				}
			}
			// Pawns owned by this client are destroyed if they have no player, or if their
			// player's TLI belongs to a ship other than the player ship; a player with no TLI
			// keeps its pawn.
			foreach (PLPawnBase plpawnBase in PLGameStatic.Instance.AllPawnBases)
			{
				if (plpawnBase != null)
				{
					if (plpawnBase.MyPlayer == null || (plpawnBase.MyPlayer.MyCurrentTLI != null && plpawnBase.MyPlayer.MyCurrentTLI.MyShipInfo != PLEncounterManager.Instance.PlayerShip))
					{
						if (plpawnBase.photonView != null && plpawnBase.photonView.isMine)
						{
							PhotonNetwork.Destroy(plpawnBase.gameObject);
						}
					}
				}
			}
		}
		// Bots exist only after a scan, so their objects are destroyed only when the latch is set.
		if (this.SpawnedBandits)
		{
			foreach (GameObject gameObject in this.MyCreatedPlayers)
			{
				if (gameObject != null)
				{
					PhotonNetwork.Destroy(gameObject);
				}
			}
			// Resetting the latch lets the spawn scan run again on the next visit.
			this.SpawnedBandits = false;
		}
		// Only the list is cleared; the ships themselves were destroyed above through AllShips.
		this.MyCreatedShipInfos.Clear();
	}

	/// <summary>
	/// Returns the material InitGame picked, or null before InitGame has run.
	/// </summary>
	public virtual Material GetSkyboxMaterial()
	{
		return this.m_SkyboxMaterial;
	}

	public virtual bool ShouldOverrideExposureBoost()
	{
		return false;
	}

	public virtual float OverrideExposureBoost()
	{
		return 0f;
	}

	/// <summary>
	/// Late fog uses a fixed amount of 1; normal fog uses the amount InitGame drew.
	/// </summary>
	public virtual float GetFogAmt(bool isLateFog)
	{
		if (isLateFog)
		{
			return 1f;
		}
		return this.m_FogAmt;
	}

	/// <summary>
	/// Late fog is black; normal fog uses the sector's skybox colour.
	/// </summary>
	public virtual Color GetFogColor(bool isLateFog)
	{
		if (isLateFog)
		{
			return Color.black;
		}
		return this.m_FogColor;
	}

	public virtual bool ShouldOverrideShowLateFog()
	{
		return false;
	}

	public virtual bool OverrideShowLateFog()
	{
		return false;
	}

	/// <summary>
	/// Late fog is doubled; normal fog uses m_FogMultiplier, which InitGame sets to 1.
	/// </summary>
	public virtual float GetFogMultiplier(bool isLateFog)
	{
		if (isLateFog)
		{
			return 2f;
		}
		return this.m_FogMultiplier;
	}

	/// <summary>
	/// Directional fog is on for normal fog and off for late fog.
	/// </summary>
	public virtual bool GetIsDirFogEnabled(bool isLateFog)
	{
		return !isLateFog;
	}

	public virtual Color GetFogColor2(bool isLateFog)
	{
		return this.m_FogColor;
	}

	public virtual float GetDirFog1Scale(bool isLateFog)
	{
		return 1f;
	}

	public virtual float GetDirFog1Pow(bool isLateFog)
	{
		return 3f;
	}

	public virtual float GetDirFog2Scale(bool isLateFog)
	{
		return 0.6f;
	}

	public virtual float GetFogColor2DepthMin(bool isLateFog)
	{
		return 1f;
	}

	public virtual float GetFogColorAmbientBrightness(bool isLateFog)
	{
		return 1f;
	}

	/// <summary>
	/// For normal fog the direction follows the viewed pawn's situation; late fog, or no viewed
	/// pawn or player, gives Vector3.forward.
	/// </summary>
	public virtual Vector3 GetFogColorDir(bool isLateFog)
	{
		if (!isLateFog)
		{
			if (PLNetworkManager.Instance != null && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null)
			{
				// Off-planet the fog direction points back along the exterior light's forward
				// axis, toward the light, when that light is enabled.
				if (!PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet)
				{
					if (PLNetworkManager.Instance.CurrentGame.DirectionalLight_Exterior != null && PLNetworkManager.Instance.CurrentGame.DirectionalLight_Exterior.enabled)
					{
						// Negating forward gives the direction from the scene toward the light.
						return -PLNetworkManager.Instance.CurrentGame.DirectionalLight_Exterior.transform.forward;
					}
					return PLNetworkManager.Instance.CurrentGame.Alt_DirFog_Direction.normalized;
				}
				else
				{
					return PLNetworkManager.Instance.CurrentGame.Alt_DirFog_Direction.normalized;
				}
			}
		}
		// Fallback for late fog and for frames without a viewed pawn and player.
		return Vector3.forward;
	}

	/// <summary>
	/// Late fog has no maximum amount; normal fog uses the value InitGame drew.
	/// </summary>
	public virtual float GetFogMaxAmt(bool isLateFog)
	{
		if (isLateFog)
		{
			return 0f;
		}
		return this.m_FogMaxAmt;
	}

	public virtual void UpdateCameraSystemOverride(PLCameraSystem inSys)
	{
	}

	public virtual bool ShouldOverrideUpdateCameraSystem()
	{
		return false;
	}

	public virtual bool ShouldSortPlanetLayers()
	{
		return true;
	}

	/// <summary>
	/// Randomizes a spawned guard's look a quarter second after it is created, applying each change
	/// locally and then sending it to the other clients.
	/// </summary>
	private IEnumerator DelayedRandomizeAppearance_SimpleBotPlayer(PLPlayer newPlayer)
	{
		yield return new WaitForSeconds(0.25f);
		// Each change is made locally and then sent by RPC, so all clients show the same guard:
		// 50/50 gender and a race from 0 to 2.
		newPlayer.SetGender((UnityEngine.Random.Range(0, 100) < 50));
		newPlayer.photonView.RPC("SetGender", PhotonTargets.Others, new object[]
		{
			newPlayer.Gender_IsMale
		});
		newPlayer.SetRace(UnityEngine.Random.Range(0, 3));
		newPlayer.photonView.RPC("SetRace", PhotonTargets.Others, new object[]
		{
			newPlayer.RaceID
		});
		// Randomizes only the cosmetic slot that matches the guard's current pawn type.
		newPlayer.RandomizeCustomPawnData(newPlayer.GetPawn().CustomPawn, newPlayer.MyCustomPawnData[newPlayer.GetPawnCosmeticType()], false);
		// Every cosmetic slot is sent to the other players, not only the one randomized.
		for (int i = 0; i < newPlayer.MyCustomPawnData.Length; i++)
		{
			newPlayer.StartCoroutine(newPlayer.SendCustomPawnDataToOtherPlayers(newPlayer.MyCustomPawnData[i], i, false));
		}
		yield break;
	}
}
