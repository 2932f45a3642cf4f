/*
 * Loads encounter and level definitions from an XML resource, and on each sector change builds or
 * reuses one persistent encounter instance per sector, then loads that sector's scene
 * asynchronously. Start parses the resource and calls ResetGalaxy, which empties the galaxy state
 * and rebuilds the definition lists. OnNewSector starts a chain of coroutines. DelayedOnNewSector
 * waits for sector data and network readiness, then swaps the current persistent instance.
 * ASyncLoadLevel loads the scene, initialises the game at the hub and reports the loaded hub ID to
 * the master client. CreatePersistantEncounterInstanceOfID picks the instance class from sector 0,
 * the sector's faction or its visual indication, and otherwise falls back to an XML encounter
 * chosen by sector ID; Update ticks the current instance and switches ambience sound events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

using Photon;

/// <summary>
/// Instance is set in Awake and again in every Update, so it refers to the last component of this
/// type to run either. The class holds two kinds of data: parsed definitions that ResetGalaxy
/// rebuilds, and live per-sector and per-ship state.
/// </summary>
public class PLEncounterManager : PLLevelSync
{
	//----------------------------------------------------- ENCOUNTERS -----------------------------------------------------
	private XmlDocument encounterFile;
	/// <summary>
	/// Name passed to Resources.Load; the asset must be a TextAsset holding XML, or Start fails on
	/// a null reference.
	/// </summary>
	private string encounterFileName = "encounters";
	//----------------------------------------------------------------------------------------------------------------------

	public Dictionary<int, PLShipInfoBase> AllShips = new Dictionary<int, PLShipInfoBase>();
	public Dictionary<int, PLSpaceTarget> AllSpaceTargets = new Dictionary<int, PLSpaceTarget>();
	//------------------------------------------------------ GALAXY DATA ---------------------------------------------------
	private List<PLEncounter> AllEncounters = new List<PLEncounter>(); // All encounters the player can choose from
	private List<PLLevel> AllLevels = new List<PLLevel>(); // All levels
	//--------------------------------------------------------------------------------------------------------------------

	// all the persistant instances we have knowledge of
	public Dictionary<int, PLPersistantEncounterInstance> AllPersistantEncounterInstances = new Dictionary<int, PLPersistantEncounterInstance>();

	/// <summary>
	/// Assigned in Awake and reassigned every frame in Update.
	/// </summary>
	public static PLEncounterManager Instance;

	/// <summary>
	/// Replaced only when CreatePersistantEncounterInstanceOfID runs with isActive true, as
	/// DelayedOnNewSector calls it; if the sector is already cached that call returns early, so
	/// EncounterRand keeps the rand of the last sector that was built fresh.
	/// </summary>
	public PLRand EncounterRand;

	public GameObject[] ColonialEnemyShipPrefabs;
	public GameObject[] WDEnemyShipPrefabs;
	public GameObject[] GentlemenEnemyShipPrefabs;
	public GameObject[] FluffyEnemyShipPrefabs;
	public GameObject[] PolyTechEnemyShipPrefabs;

    private void Awake()
    {
		Instance = this;

    }


    override protected void Start()
    {
        base.Start();

		// Resources.Load returns null when no asset has this name; the as-cast then yields null
		// and reading .text throws, which stops Start before ResetGalaxy.
		TextAsset locationFile = Resources.Load(encounterFileName) as TextAsset;
		encounterFile = new XmlDocument();
		// LoadXml throws XmlException on malformed text, which also leaves the definition lists
		// empty.
		encounterFile.LoadXml( locationFile.text );

		// ResetGalaxy reads encounterFile, so it must come after the parse above.
		ResetGalaxy();
    }

	/// <summary>
	/// Returns the live dictionary, not a copy, so changes made by callers alter the per-sector
	/// cache that CreatePersistantEncounterInstanceOfID consults.
	/// </summary>
	public Dictionary<int, PLPersistantEncounterInstance> GetAllPersistantEncounterInstances()
	{
		return AllPersistantEncounterInstances;
	}

	//------------------------------------------ LOAD EVENTS & ENCOUNTERS ------------------------------------------
	public void ResetGalaxy()
	{
		// Clearing the per-sector cache means every sector's instance is rebuilt on its next
		// visit.
		AllEncounters.Clear();
		AllLevels.Clear();
		AllPersistantEncounterInstances.Clear();

		// Makes the next DelayedOnNewSector skip its 2-second wait and load with High background
		// priority.
		firstLevelLoad = true;
		CurrentPersistantEncounterInstance = null;

		CurrentEncounterInstance = null;
		PlayerShip = null;

		// The document's first child is taken as the root, and the root's first child as the
		// container; encounter and level elements are both read from that one container, and
		// elements with other names are ignored.
		XmlNode levelNode = encounterFile.FirstChild;
		XmlNode miscEventsNode = levelNode.FirstChild;

		XmlNode encounterNode = miscEventsNode.NextSibling;

		// Names compare case-insensitively through ToLower, so Encounter and ENCOUNTER both count;
		// list order follows document order.
		foreach (XmlNode node in miscEventsNode.ChildNodes)
		{
			if (node.Name.ToLower() == "encounter")
			{
				PLEncounter newEncounter = createEncounterFromNode(node);
				AllEncounters.Add(newEncounter);
			}
		}

		// A second pass over the same children collects level elements, so encounters and levels
		// may be interleaved in the XML without changing either list's order.
		foreach (XmlNode node in miscEventsNode.ChildNodes)
		{
			if (node.Name.ToLower() == "level")
			{
				PLLevel newLevel = createLevelFromNode(node);
				AllLevels.Add(newLevel);
			
			}
		}

	}
	/// <summary>
	/// Starts false and becomes true only in ResetGalaxy; DelayedOnNewSector reads and clears it,
	/// so only the first sector change after a reset counts as a first load.
	/// </summary>
	private bool firstLevelLoad = false;
	public void OnNewSector(int inHubID)
	{
		{
			// Each call starts an independent coroutine; earlier ones still running are not
			// stopped, so two quick calls both run to completion.
			StartCoroutine( DelayedOnNewSector(inHubID) );
		}
	}

	#region Coroutines

	// we wait until we have a startmap to continue since we have to have position in the right place to drop people off in
	IEnumerator DelayedOnNewSector(int inHubID)
	{
		// first load we have the star map download to wait for
		bool wasFirstLevelLoad = false;

		if (firstLevelLoad == false)
		{
			// Every sector change after the first load waits 2 seconds before doing anything.
			yield return new WaitForSeconds(2f);
		}
		else
		{
			wasFirstLevelLoad = true;
		}
		// Cleared before any further waiting, so a second OnNewSector issued while this coroutine
		// waits takes the 2-second path.
		firstLevelLoad = false;

		// wait for the instance to be initialized and sorted before adding objects!
		while (PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(inHubID) == false)
		{
			// Polled every 0.2 seconds with no timeout; CreatePersistantEncounterInstanceOfID
			// indexes AllSectorInfos[inHubID] directly and would throw without this wait.
			yield return new WaitForSeconds(0.2f);
		}
		
		// wait till we're in the network before initializing
		while (PLServer.Instance == null || (!PhotonNetwork.isMasterClient && !PLServer.Instance.ClientHasStarmap) )
		{
			// The master client proceeds as soon as PLServer exists, while other clients also need
			// ClientHasStarmap; there is no timeout here either.
			yield return new WaitForSeconds(0.2f);
		}


		// init any special events
		PLSpecialEncounterNetObject.OnNewEncounter();


		if (CurrentPersistantEncounterInstance != null)
		{
			// The outgoing instance is told the player left before the new one is fetched; it
			// stays in the cache, so its state persists for a return visit.
			CurrentPersistantEncounterInstance.PlayerLeave();
		}
		PLBottomRightMenu.ClearMenuItems();

		// create a new instance (so we get random events and the such). Create it FIRST, because we may have modified sector stuff based on mission completion, etc
		CurrentPersistantEncounterInstance = CreatePersistantEncounterInstanceOfID(inHubID, true);
		// PlayerEnter runs before the scene load below starts, so the previous scene is still
		// loaded when it runs.
		CurrentPersistantEncounterInstance.PlayerEnter(inHubID);

		// load the level
		if (CurrentPersistantEncounterInstance.MyEncounter != null)
		{
			// If the instance has an encounter definition, that definition's LevelID is used;
			// instances whose MyEncounter is null use their own LevelID.
			StartCoroutine(ASyncLoadLevel(CurrentPersistantEncounterInstance, CurrentPersistantEncounterInstance.MyEncounter.LevelID, inHubID, wasFirstLevelLoad));
		}
		else
		{
			StartCoroutine(ASyncLoadLevel(CurrentPersistantEncounterInstance, CurrentPersistantEncounterInstance.LevelID, inHubID, wasFirstLevelLoad));
		}

		// This code basically sets the DirectionalLightFlare to null, because it gets destroyed when we switch levels. This then causes an exception when updating.
		if (PLCameraSystem.Instance  != null)
		{
			PLCameraSystem.Instance.DirectionalLightFlare = null;
		}
	}

	// Load a level in the background
	IEnumerator ASyncLoadLevel(PLPersistantEncounterInstance inEncounterInstance, int inLevelID, int inHubID, bool wasFirstLevelLoad)
	{
		// First loads wait 0.5 seconds and raise Unity's background loading priority to High,
		// which favours loading speed over frame rate.
		if (wasFirstLevelLoad)
		{
			yield return new WaitForSeconds(0.5f);
			Application.backgroundLoadingPriority = ThreadPriority.High;
		}
		else
		{
			// Later loads wait 1 second; ARTIFACT_PLANET gets Normal priority and every other
			// level BelowNormal. The comparison shows that level IDs share the EEncounters
			// numbering.
			yield return new WaitForSeconds(1f);
			if (inLevelID == (int)EEncounters.ARTIFACT_PLANET)
			{
				Application.backgroundLoadingPriority = ThreadPriority.Normal;
			}
			else
			{
				Application.backgroundLoadingPriority = ThreadPriority.BelowNormal;
			}
		}


		// inLevelID is used as the scene's build index; yielding the AsyncOperation resumes this
		// coroutine only once loading has finished.
		AsyncOperation async = Application.LoadLevelAsync(inLevelID);
		yield return async;


		// after this is done, instantiate the custom stuff for the hub
		yield return new WaitForEndOfFrame();

		// Runs after the end of the frame that follows loading, so the new scene's objects exist
		// before the hub-specific setup; the second argument is always 0 here.
		inEncounterInstance.InitGameCustomLoadFunction(inHubID, 0);

		// wait for the non-asynchronous initialization to happen!
		int loops = 0;
		// Polls every 0.1 seconds; after 300 polls, about 30 seconds, it logs and gives up, and
		// then InitAtHubID is skipped while the steps after it still run.
		while (PLNetworkManager.Instance.CurrentGame == null)
		{
			yield return new WaitForSeconds(0.1f);
			loops++;
			if (loops > 300) // 30 seconds
			{
				UnityEngine.Debug.Log("ASyncLoadLevel: ERROR: Couldn't find CurrentGame!");
				break;
			}
		}

		if (PLNetworkManager.Instance.CurrentGame != null)
		{
			PLNetworkManager.Instance.CurrentGame.InitAtHubID(inHubID);
		}

		// Counted even when CurrentGame was not found; only the master client attempts a pickup
		// mission, and only once this count exceeds 1.
		PLNetworkManager.Instance.NumJumps++;

		// Turns Photon's dispatch of incoming messages back on; anything held while dispatch was
		// off is handled only now, after the scene and CurrentGame setup above.
		PhotonNetwork.isMessageQueueRunning = true;

		if (PhotonNetwork.isMasterClient && PLNetworkManager.Instance.NumJumps > 1)
		{
			PLServer.Instance.AttemptToAddPickupMission();
		}

		// sigh... need to wait until we have a local player or not to send our loaded hub id


		loops = 0;
		// The same bounded 30-second poll, this time for the local player; on timeout the hub ID
		// is neither recorded nor sent.
		while (PLNetworkManager.Instance.LocalPlayer == null)
		{
			yield return new WaitForSeconds(0.1f);
			loops++;
			if (loops > 300) // 30 seconds
			{
				UnityEngine.Debug.Log("ASyncLoadLevel: ERROR: Couldn't find LocalPlayer!");
				break;
			}
		}
		if (PLNetworkManager.Instance.LocalPlayer != null)
		{
			PLNetworkManager.Instance.LocalPlayer.LoadedHubID = inHubID;
			UnityEngine.Debug.Log(PLServer.Instance.GetEstimatedServerMs() + " - LoadedHubID: " + inHubID);

			// The master client only records the hub ID locally; every other client also sends it
			// to the master client by RPC.
			if (PhotonNetwork.isMasterClient == false)
			{
				PLNetworkManager.Instance.LocalPlayer.photonView.RPC("SendLoadedHubID", PhotonTargets.MasterClient, inHubID);
			}
		}
	}
	#endregion

	/// <summary>
	/// Reads only the id attribute; a missing id leaves PLLevel's default, and a non-integer id
	/// makes int.Parse throw FormatException, which aborts ResetGalaxy.
	/// </summary>
	private PLLevel createLevelFromNode(XmlNode enNode)
	{
		PLLevel NewLevel = new PLLevel();

		// Get ID //
		XmlNode idNode = enNode.Attributes.GetNamedItem("id");
		if (idNode != null)
		{
			NewLevel.ID = int.Parse(idNode.Value);
		}

		return NewLevel;
	}

	/// <summary>
	/// Builds one encounter from its attributes and children, recursing through createChoice
	/// because success and failure outcomes are encounter nodes in the same format. All four
	/// attributes are optional, but level and type must be integer text or int.Parse throws.
	/// </summary>
	private PLEncounter createEncounterFromNode(XmlNode enNode)
	{
		PLEncounter NewEncounter = new PLEncounter();

		// Get Faction //
		XmlNode factionNode = enNode.Attributes.GetNamedItem("faction");
		if( factionNode != null)
		{
			NewEncounter.SetFaction( factionNode.Value );
		}
		// Get Level //
		XmlNode levelNode = enNode.Attributes.GetNamedItem("level");
		if( levelNode != null)
		{
			NewEncounter.LevelID = int.Parse( levelNode.Value );
		}

		// Get Type //
		XmlNode typeNode = enNode.Attributes.GetNamedItem("type");
		if (typeNode != null)
		{
			NewEncounter.EncounterTypeID = int.Parse(typeNode.Value);
		}

		// Get Required Faction //
		XmlNode reqPlayerFactionNode = enNode.Attributes.GetNamedItem("reqPlayerFaction");
		if (reqPlayerFactionNode != null)
		{
			NewEncounter.SetRequiredPlayerFaction(reqPlayerFactionNode.Value);
		}

		// line children append their text in document order, choice children build choices, and
		// any other child is ignored.
		foreach (XmlNode childNode in enNode.ChildNodes)
		{
			if (childNode.Name.ToLower() == "line")
			{
				NewEncounter.AddLine( childNode.InnerText);
			}
			else if (childNode.Name.ToLower() == "choice")
			{
				createChoice(childNode, NewEncounter);
			}
		}

		// Runs after all XML children, so default choices come after the file's choices; this also
		// happens for every nested success and failure encounter.
		NewEncounter.AddDefaultChoices();

		return NewEncounter;
	}
	/// <summary>
	/// Returns nothing; the only link made here between the choice and its encounter is the
	/// PLChoice constructor argument.
	/// </summary>
	private void createChoice(XmlNode chNode, PLEncounter inEncounter)
	{
		PLChoice choice = new PLChoice(inEncounter);

		// if there is a 'type' we will set that on the choice, which is used to see if we have an enounter mission choice or not
		XmlNode chTypeNode = chNode.Attributes.GetNamedItem("type");
		if( chTypeNode != null)
		{
			choice.SetType( chTypeNode.Value );
		}

		// Each success or failure child is parsed by createEncounterFromNode, so outcomes can hold
		// their own lines and choices to any depth, and a choice may have several of each.
		foreach (XmlNode childNode in chNode.ChildNodes)
		{
			if (childNode.Name.ToLower() == "success")
			{
				choice.AddSuccess( createEncounterFromNode(childNode) );
			}
			else if (childNode.Name.ToLower() == "failure")
			{
				choice.AddFailure( createEncounterFromNode(childNode) );
			}

		}
	}
	// -----------------------------------------------------------------------//
	
	//-------------EVENT AND ENCOUNTER TICKING -----------------
	override protected void Update()
	{
        base.Update();

		// Reasserted every frame, so Instance tracks whichever manager updated last.
		Instance = this;

		if (CurrentPersistantEncounterInstance != null)
		{
			// Only the current sector's instance is ticked each frame; cached instances for other
			// sectors are not updated.
			CurrentPersistantEncounterInstance.Update();
		}

		// Ambience needs a local player, to know whether it is on a planet, and a current
		// instance; until both exist nothing is played.
		if (PLNetworkManager.Instance != null && PLNetworkManager.Instance.LocalPlayer != null && CurrentPersistantEncounterInstance != null)
		{
			bool inSpace = !PLNetworkManager.Instance.LocalPlayer.OnPlanet;
			// Acts only on a change: the player moving between space and a planet, or the current
			// instance's ambience name differing from the recorded one. Example: with a non-empty
			// name playing, the player lands (OnPlanet true), so the old name is stopped here, and
			// the else branch below posts the same stop again.
			if (inSpace != m_IsPlayingSpaceAmbience || m_SpaceAmbienceSFX != CurrentPersistantEncounterInstance.SpaceAmbienceSFX)
			{
				// The stop for the previously recorded name is posted only if ambience was playing
				// and the current instance's name is non-empty.
				if (m_IsPlayingSpaceAmbience && CurrentPersistantEncounterInstance.SpaceAmbienceSFX != string.Empty)
				{
					PLMusic.PostEvent("stop_" + m_SpaceAmbienceSFX, gameObject);
				}

				// Recorded before posting so the next frame sees no change and posts nothing more.
				m_IsPlayingSpaceAmbience = inSpace;
				m_SpaceAmbienceSFX = CurrentPersistantEncounterInstance.SpaceAmbienceSFX;

				if (inSpace)
				{
					// Event names are built as play_ or stop_ plus the ambience name and are
					// posted on this object.
					PLMusic.PostEvent("play_" + m_SpaceAmbienceSFX, gameObject);
				}
				else
				{
					PLMusic.PostEvent("stop_" + m_SpaceAmbienceSFX, gameObject);
				}
			}
		}
	}


	#region Spacial Sounds
	/// <summary>
	/// Starts false with an empty name, so the first frame in space counts as a change and posts
	/// play_ for the current name.
	/// </summary>
	private bool m_IsPlayingSpaceAmbience;
	private string m_SpaceAmbienceSFX = "";
	#endregion
	public PLEncounterInstance GetCurrentEncounterInstance()
	{
		return CurrentEncounterInstance;
	}
	public PLPersistantEncounterInstance GetCurrentPersistantEncounterInstance()
	{
		return CurrentPersistantEncounterInstance;
	}
	/// <summary>
	/// Same result as GetCurrentPersistantEncounterInstance.
	/// </summary>
	public PLPersistantEncounterInstance GetCPEI()
	{
		return CurrentPersistantEncounterInstance;
	}

	/// <summary>
	/// Null when the sector has no cached instance; CreatePersistantEncounterInstanceOfID uses this
	/// to decide whether to build one.
	/// </summary>
	public PLPersistantEncounterInstance GetPersistantEncounterInstanceAtID(int inID)
	{
		if (AllPersistantEncounterInstances.ContainsKey(inID) == true)
		{
			return AllPersistantEncounterInstances[inID];
		}
		return null;
	}
	/// <summary>
	/// Dropping the cached instance makes the next CreatePersistantEncounterInstanceOfID for this
	/// sector build a fresh one with the same seed; an unknown ID does nothing.
	/// </summary>
	public void ClearPersistantEncounterInstanceForSector(int inID)
	{
		if (AllPersistantEncounterInstances.ContainsKey(inID) == true)
		{
			AllPersistantEncounterInstances.Remove(inID);
		}

	}
	/// <summary>
	/// Returns the cached instance for a sector, otherwise builds one, caches it and calls Setup.
	/// Sector 0 always becomes the colonial hub. Otherwise a sector whose faction is PK becomes
	/// infected, then the visual indication selects a class, and any unmatched sector falls back to
	/// an XML encounter.
	/// </summary>
	public PLPersistantEncounterInstance CreatePersistantEncounterInstanceOfID(int inID, bool isActive = false)
	{
		// check our database
		if (GetPersistantEncounterInstanceAtID(inID) != null)
		{
			return AllPersistantEncounterInstances[inID];
		}

		// if we don't, seed the rand with the sectorID plus the galaxy seed, then pull out a random encounter
		PLRand rand = new PLRand(inID + PLServer.Instance.GalaxySeed);
		if (isActive)
		{
			EncounterRand = rand;
		}

		PLPersistantEncounterInstance newEncounter = null;

		// Sector 17 with 5 XML encounters picks index 2. This is computed before the special
		// cases, so AllEncounters must be non-empty even for sectors that never use it, or the
		// modulo throws DivideByZeroException.
		int encounterID = inID % AllEncounters.Count; // use this for random seeding

		// The indexer throws KeyNotFoundException for an unknown sector; DelayedOnNewSector waits
		// for the key first, but other callers must make sure it exists.
		PLSectorInfo sectorInfo = PLGlobal.Instance.Galaxy.AllSectorInfos[inID];

		// First we select on grounds of faction and the sector's visual indication


		if (inID == 0)
		{
			newEncounter = new PLColonialHubEncounter(null, inID);
		}
		// Empty branch: once sector 0 has its hub instance, the whole chain below is skipped.
		if (newEncounter != null)
		{
		}
		else if(sectorInfo.MySPI.Faction == (int)EPlayerFaction.PK)
		{
			// Faction is tested before visual indication, so a PK sector becomes infected even if
			// it has a shop, mission or planet indication.
			newEncounter = new PLInfectedEncounter(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.EXOTIC1)
		{
			newEncounter = new PLExoticShop1Encounter(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.EXOTIC2)
		{
			newEncounter = new PLExoticShop2Encounter(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.EXOTIC3)
		{
			newEncounter = new PLExoticShop3Encounter(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.ANCIENT_SENTRY)
		{
			newEncounter = new PLCorruptedDroneEncounter(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.INTREPID_SECTOR_CMDR)
		{
			newEncounter = new PLIntrepidCommanderEncounter(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.GENERAL_STORE)
		{
			newEncounter = new PLGeneralStoreEncounter(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.GENTLEMEN_START)
		{
			newEncounter = new PLGentlemenStartingLocation(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.WD_START)
		{
			newEncounter = new PLWDStartingLocation(null, inID);
		}
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.DESERT_PLANET)
        {
            // Some classes serve several indications with a different EEncounters value, such as
            // PLDesertPlanet01Encounter here and for DESERT_ALIEN_RUINS_01.
            newEncounter = new PLDesertPlanet01Encounter(null, inID, (int)EEncounters.DESERT_PLANET);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.CANYON)
        {
			newEncounter = new PLCanyonPlanetEncounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.TERRAFORMING_PLANET)
		{
			newEncounter = new PLTerraformingStationEncounter(null, inID);
		}
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.CAVE_PLANET)
        {
            newEncounter = new PLCavePlanetEncounter(null, inID, (int)EEncounters.CAVE_PLANET);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.SANDY_RUINS)
		{
			newEncounter = new PLSandyRuinsEncounter(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.STAR_SPECIAL)
		{
			newEncounter = new PLStarEncounter(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.SNOWY_MOUNTAIN)
		{
			newEncounter = new PLSnowyMountainEncounter(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.SNOWY_MOUNTAIN_TERRA)
		{
			newEncounter = new PLSnowyMountainTerraformingStation(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.WARP_NETWORK_STATION)
		{
			newEncounter = new PLWarpStationEncounter(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.MS_MEDICAL_SUPPLY_MISSION_CU)
		{
			newEncounter = new PLMedicalSuppliesMissionPlanetEncounter(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.BANDIT_MISSION_1)
		{
			newEncounter = new PLMission_BanditMission1Encounter(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.BANDIT_BASE_1)
		{
			newEncounter = new PLMissionBanditBase1(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.ANT_COLONY_1)
		{
			newEncounter = new PLMission_AntColony1Encounter(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.ARTIFACT_PLANET)
		{
			newEncounter = new PLMission_ArtifactPlanet1(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.ARTIFACT_PLANET_2)
		{
			newEncounter = new PLMission_ArtifactPlanet2(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.BANDIT_SHIP)
		{
			newEncounter = new PLBanditShipEncounter(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.CRASHED_SHIP)
		{
			newEncounter = new PLCrashedShipEncounter(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.CORNELIA_HUB)
		{
			newEncounter = new PLCorneliaStationHubEncounter(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.MISSION_FROZEN1)
		{
			newEncounter = new PLMissionFrozenPlanetEncounter(null, inID);
		}
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.TOXIC1)
        {
            newEncounter = new PLToxicPlanetEncounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.TOXIC2)
        {
            newEncounter = new PLToxicPlanet2Encounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.TOXIC3)
        {
            newEncounter = new PLToxicPlanet3Encounter(null, inID);
        }
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.CU_FARM)
		{
			newEncounter = new PLCUFarmPlanetEncounter(null, inID);
		}
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.STORMPLANET)
        {
			newEncounter = new PLStormPlanetEncounter(null, inID);
        }
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.ABANDONEDSHIP1)
		{
			newEncounter = new PLAbandonedShip1Encounter(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.ASTEROID_REFINERY)
		{
			newEncounter = new PLAsteroidRefineryEncounter(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.THE_HARBOR)
		{
			newEncounter = new PLHarborPlanetEncounter(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.SNOWY_TUNDRA_RUINS)
		{
			newEncounter = new PLSnowyTundraEncounter(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.CLIFFSIDE)
		{
			// Generic planet levels pass their EEncounters value plus a sound name string, which
			// is empty for most and an sx_ name for a few, such as LAVA_PLANET_03.
			newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.CLIFFSIDE, string.Empty);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.WD_BASE_1)
		{
			newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.WD_BASE_1, string.Empty);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.SNOWY_TUNDRA_2)
		{
			newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.SNOWY_TUNDRA_2, string.Empty);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.CRASHED_ROLAND)
		{
			newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.CRASHED_ROLAND, string.Empty);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.ICE_PLANES)
		{
			newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.ICE_PLANES, string.Empty);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.AOG_HIDEOUT_PLANET)
		{
			newEncounter = new PLAOGHideoutPlanetEncounter(null, inID);
		}
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.CUBECAVES)
        {
            newEncounter = new PLCubeCavePlanetEncounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.WASTE1)
        {
            newEncounter = new PLWastePlanetEncounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.WASTE2)
        {
			newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.WASTE2, string.Empty);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.SANDSHARK_STATION)
        {
			newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.SANDSHARK_STATION, string.Empty);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.LAVA1)
        {
            newEncounter = new PLLavaPlanetEncounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.BARREN1)
        {
            newEncounter = new PLBarrenPlanetEncounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.BLACKHOLE)
        {
            newEncounter = new PLBlackHoleEncounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.ASTEROID_FIELD)
        {
            newEncounter = new PLAsteroidFieldEncounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.MINE_FIELD)
        {
            newEncounter = new PLMinefieldEncounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.WHITEOUT)
        {
            newEncounter = new PLWhiteoutEncounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.NEBULA)
        {
            newEncounter = new PLNebulaEncounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.GREEN_NEBULA)
        {
            newEncounter = new PLGreenNebulaEncounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.ALIEN_PLAINS)
        {
            newEncounter = new PLAlienPlainsEncounter(null, inID, (int)EEncounters.ALIEN_PLAINS);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.ROCKY_PLAINS)
        {
            newEncounter = new PLRockyPlainsEncounter(null, inID, (int)EEncounters.ROCKY_PLAINS);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.DESERT_ALIEN_RUINS_01)
        {
            newEncounter = new PLDesertPlanet01Encounter(null, inID, (int)EEncounters.DESERT_ALIEN_RUINS_01);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.PLANET_CAVES_02)
        {
            newEncounter = new PLCavePlanetEncounter(null, inID, (int)EEncounters.PLANET_CAVES_02);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.PLANET_CAVES_03)
        {
            newEncounter = new PLCavePlanetEncounter(null, inID, (int)EEncounters.PLANET_CAVES_03);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.ARTIFACT_PLANET_4)
        {
            newEncounter = new PLMission_ArtifactPlanet4(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.GRAVEYARD)
        {
            newEncounter = new PLGraveyardEncounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.SPACE_CAVE)
        {
            newEncounter = new PLSpaceCaveEncounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.SPACE_CAVE_2)
        {
            newEncounter = new PLSpaceCave2Encounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.LAVA2)
        {
            newEncounter = new PLLavaPlanet2Encounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.MOLTEN_ASTEROID)
        {
            newEncounter = new PLMoltenAsteroidEncounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.INFECTED_SPACE_CAVE)
        {
            newEncounter = new PLInfectedCaveEncounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.ELDER_ORE_CAVE)
        {
            newEncounter = new PLElderOreCaveEncounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.TOO_CLOSE_TO_STAR)
        {
            newEncounter = new PLTooCloseToStarEncounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.SPACE_CAVE_BJ)
        {
			newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.SPACE_CAVE_BJ, string.Empty);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.TALLROCK)
        {
			newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.TALLROCK, string.Empty);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.WASTE3)
        {
			newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.WASTE3, string.Empty);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.AOG_HUB)
        {
			newEncounter = new PLAOGhubEncounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.PLANETCRASH2)
        {
			newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.PLANETCRASH2, string.Empty);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.ABANDONED_STATION_1)
        {
			newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.ABANDONED_STATION_1, string.Empty);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.STRANGE_OBJECT_RAD)
        {
			newEncounter = new PLStrangeObjectWithRadEncounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.CONTRABAND_STATION)
        {
			newEncounter = new PLCUContrabandStationEncounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.LAVA_PLANET_03)
        {
			newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.LAVA_PLANET_03, "sx_planet_lava_ambience");
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.CRYO_STATION_01)
        {
			newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.CRYO_STATION_01, "sx_station_cryostation_ambience");
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.POISON_STATION_01)
        {
			newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.POISON_STATION_01, "sx_planet_poison_ambience");
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.SWARM_CMDR)
        {
			newEncounter = new PLSwarmCommanderEncounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.SWARM_KEEPER)
        {
			newEncounter = new PLSwarmKeeperEncounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.SNOW_TRAIN)
        {
			newEncounter = new PLSnowTrainEncounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.GRASSY_PLAINS)
        {
			newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.GRASSY_PLAINS, "sx_planet_grassyplains_ambience");
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.TOXIC_CRATERS_1)
        {
			newEncounter = new PLToxicCratersEncounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.POISON_STATION_02)
        {
			newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.POISON_STATION_02, "sx_planet_poison_ambience");
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.CAVE_BASE)
        {
			newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.CAVE_BASE, string.Empty);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.GREY_PLAINS)
        {
        	newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.GREY_PLAINS, string.Empty);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.CRASH_03)
        {
        	newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.CRASH_03, string.Empty);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.CRASH_04)
        {
        	newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.CRASH_04, string.Empty);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.PURPLE_STORM_01)
        {
        	newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.PURPLE_STORM_01, string.Empty);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.DIMENSION_STATION)
        {
        	newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.DIMENSION_STATION, string.Empty);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.UNION_COLONY_01)
        {
        	newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.UNION_COLONY_01, string.Empty);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.SPACE_JELLIES)
        {
        	// Space levels use PLSpaceLevelEncounter and pass only the EEncounters value.
        	newEncounter = new PLSpaceLevelEncounter(null, inID, (int)EEncounters.SPACE_JELLIES);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.SPACE_ALIENPUZZLE)
        {
        	newEncounter = new PLSpaceLevelEncounter(null, inID, (int)EEncounters.SPACE_ALIENPUZZLE);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.WD_TOXIC_WASTE)
        {
        	newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.WD_TOXIC_WASTE, string.Empty);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.ALIEN_SPACE_CAVE)
        {
        	newEncounter = new PLAlienTentacleCreatureEncounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.ALCHEMIST)
        {
        	newEncounter = new PLAlchemistEncounter(null, inID);
        }
        else if (sectorInfo.VisualIndication == ESectorVisualIndication.DESERT_HUB)
        {
        	newEncounter = new PLDesertHubEncounter(null, inID);
        }
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.FLUFFY_FACTORY_01)
		{
			newEncounter = new PLFluffyFactoryEncounter_01(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.FLUFFY_FACTORY_02)
		{
			newEncounter = new PLFluffyFactoryEncounter_02(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.FLUFFY_FACTORY_03)
		{
			newEncounter = new PLFluffyFactoryEncounter_03(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.FLUFFY_FACTORY_ABANDONED)
		{
			newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.FLUFFY_FACTORY_ABANDONED, string.Empty);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.ICEBALL_CRATER)
		{
			newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.ICEBALL_CRATER, string.Empty);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.FB_DELIVERY_02)
		{
			newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.FB_DELIVERY_02, string.Empty);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.MANOR_STATION)
		{
			newEncounter = new PLPlanetLevelEncounter(null, inID, (int)EEncounters.MANOR_STATION, string.Empty);
		}
		else if(sectorInfo.VisualIndication == ESectorVisualIndication.RACING_SECTOR) {
			newEncounter = new PLRacingTestEncounter(null, inID);
		}
		else if (sectorInfo.VisualIndication == ESectorVisualIndication.WD_INFECTEDFLAGSHIP)
		{
			newEncounter = new PLInfectedFlagshipEncounter(null, inID);
		}

		// Only indications without a branch reach here; the XML encounter picked by encounterID is
		// the same for a sector ID for as long as the encounter list keeps its order.
		if (newEncounter == null)
		{

			// otherwise, base it on our general rand
			newEncounter = CreateInstanceOfID(encounterID, inID);


		}

		// add the new encounter, so that we don't create another instance of the same encounter for the purposes
		// of only ever having one instance per sector (aka everything remains persistant)
		AllPersistantEncounterInstances.Add(inID, newEncounter);

		// Setup runs after caching, so GetPersistantEncounterInstanceAtID already returns this
		// instance for the sector while Setup is running.
		newEncounter.Setup(inID);
		return newEncounter;
	}

	/// <summary>
	/// Maps the XML encounter's EncounterTypeID to a class: 0 gives PLStrangeObjectEncounter, and
	/// every other value the base PLPersistantEncounterInstance. Both receive the encounter
	/// definition, whereas the special classes above receive null.
	/// </summary>
	private PLPersistantEncounterInstance CreateInstanceOfID(int inEncounderID, int inID)
	{
		PLPersistantEncounterInstance outInstance;

		switch( AllEncounters[inEncounderID].EncounterTypeID )
		{
			case 0:
				outInstance = new PLStrangeObjectEncounter(AllEncounters[inEncounderID], inID);
				break;
			default:
				outInstance = new PLPersistantEncounterInstance(AllEncounters[inEncounderID], inID);
				break;
		}

		return outInstance;
	}


	/// <summary>
	/// CurrentEncounterInstance is set to null by ResetGalaxy, so this returns null after a reset
	/// and whenever no instance is current.
	/// </summary>
	public PLEncounter GetCurrentEncounter()
	{
		if (CurrentEncounterInstance != null)
		{
			return CurrentEncounterInstance.MyEncounter;
		}
		return null;

	}

	/// <summary>
	/// Writes into both registries under the same ID: a new ID is added to each, and a known ID has
	/// both entries replaced by the new info.
	/// </summary>
	public void RegisterShipInfo(int inShipID, PLShipInfoBase inShipInfo)
	{
		if (!AllShips.ContainsKey(inShipID))
		{
			AllShips.Add(inShipID, inShipInfo);
			AllSpaceTargets.Add(inShipID, inShipInfo);
		}
		else
		{
			AllShips[inShipID] = inShipInfo;
			AllSpaceTargets[inShipID] = inShipInfo;
		}
	}

	/// <summary>
	/// Returns null for unregistered IDs instead of throwing.
	/// </summary>
	public PLShipInfoBase GetShipFromID(int inID)
	{
		if (AllShips.ContainsKey(inID) == true)
		{
			return AllShips[inID];
		}
		return null;
	}
	/// <summary>
	/// The same null-on-miss lookup, against AllSpaceTargets.
	/// </summary>
	public PLSpaceTarget GetSpaceTargetFromID(int inID)
	{
		if (AllSpaceTargets.ContainsKey(inID) == true)
		{
			return AllSpaceTargets[inID];
		}
		return null;
	}
}
