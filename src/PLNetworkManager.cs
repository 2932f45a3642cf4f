/*
 * Runs the networked session for one game client. Awake and the rest of the class set up the
 * Photon peer. The per-frame loop watches connection health, handles chat typing and chat
 * commands, and routes the menu keys. Coroutines bring a host or a joining client into a game. The
 * host path is OnServerCreatedRoom or OnServerCreatedRoomFromSaveInfo, which start
 * ServerWaitForHubIDAndLoadLevel to build or restore the server state. The client path is
 * OnJoinedRoom, which starts ClientWaitForHubIDAndLoadLevel to ask the master client over RPC for
 * hub, starmap and warp data before entering the game. Every exit goes through OnLeaveGame into
 * GameOver, which tears down ships, network views and galaxy state. Other systems, and this
 * class's own coroutines, reach the object through the static Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using ExitGames.Client.Photon;
using Pathfinding;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.XR;

/// <summary>
/// Unity calls Awake, Start, Update, LateUpdate, OnGUI and OnApplicationQuit on this component. PUN
/// calls the On... handlers further down by their method names, so renaming them stops those
/// callbacks from arriving. Most shared state sits in the public fields at the bottom of the class.
/// </summary>
public class PLNetworkManager : MonoBehaviour
{
	/// <summary>
	/// Backed by m_IsShuttingDown. OnApplicationQuit is the only place in this class that sets it,
	/// and nothing here sets it back to false.
	/// </summary>
	public bool IsShuttingDown
	{
		get
		{
			return this.m_IsShuttingDown;
		}
		set
		{
			this.m_IsShuttingDown = value;
		}
	}

	private void Awake()
	{
		// Instance is set here and again at the top of every Update, so whichever manager ran most
		// recently is the one the rest of the game reaches.
		PLNetworkManager.Instance = this;
		// Only editor runs whose version lacks "i" and "rc" get the suffix. Worked example: "1.0"
		// becomes "1.0 (Non-live)". Because "Non-live" itself contains an "i", Start and the
		// periodic check in Update then both set IsInternalBuild to true for that editor run.
		if (Application.isEditor && !this.VersionString.Contains("i") && !this.VersionString.Contains("rc"))
		{
			this.VersionString += " (Non-live)";
		}
		// PUN rates are per second: up to 50 outgoing packages, but observed views are serialized
		// only once per second. State sent through OnPhotonSerializeView therefore refreshes once
		// a second.
		PhotonNetwork.sendRate = 50;
		PhotonNetwork.sendRateOnSerialize = 1;
		// A reliable command may be resent up to 50 times before the peer disconnects. With CRC
		// checks on, corrupted packets are dropped and counted in PacketLossByCrc, which
		// OnConnectionFail and OnDisconnectedFromPhoton print.
		PhotonNetwork.MaxResendsBeforeDisconnect = 50;
		PhotonNetwork.CrcCheckEnabled = true;
	}

	/// <summary>
	/// Returns the first AllVCSs entry whose regionName matches exactly, with case counted, or
	/// null. Unlike GetOrCreateVCSForRegion it never adds an entry.
	/// </summary>
	public VoiceChatServer GetVCSForRegion(string inRegion)
	{
		foreach (VoiceChatServer voiceChatServer in this.AllVCSs)
		{
			if (voiceChatServer.regionName == inRegion)
			{
				return voiceChatServer;
			}
		}
		return null;
	}

	/// <summary>
	/// Called by WaitForUpdatesRequest for each "vs" node. A new entry starts with RestartCount -1,
	/// which tells the caller that no restart ID has been seen yet for that region. The first ID
	/// read is then stored without flagging a restart.
	/// </summary>
	private VoiceChatServer GetOrCreateVCSForRegion(string inRegion)
	{
		foreach (VoiceChatServer voiceChatServer in this.AllVCSs)
		{
			if (voiceChatServer.regionName == inRegion)
			{
				return voiceChatServer;
			}
		}
		VoiceChatServer voiceChatServer2 = new VoiceChatServer();
		voiceChatServer2.regionName = inRegion;
		voiceChatServer2.RestartCount = -1;
		this.AllVCSs.Add(voiceChatServer2);
		return voiceChatServer2;
	}

	/// <summary>
	/// Reads a timestamp, not the live menu stack. Update stamps LastActiveMenuOpenTime on every
	/// frame a menu is open, so this stays true for 0.1 s after the last menu closes. Example: a
	/// menu closes at Time.time 12.00; a call at 12.05 returns true, and a call at 12.11 returns
	/// false.
	/// </summary>
	public static bool IsActiveMenuOpen()
	{
		return PLNetworkManager.Instance != null && Time.time - PLNetworkManager.Instance.LastActiveMenuOpenTime < 0.1f;
	}

	/// <summary>
	/// Live check, used by Update to refresh the timestamp. It is false when either Instance or
	/// MainMenu is missing.
	/// </summary>
	private static bool IsActiveMenuOpenNow()
	{
		return PLNetworkManager.Instance != null && PLNetworkManager.Instance.MainMenu != null && PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() > 0;
	}

	/// <summary>
	/// Runs as a coroutine. OnConnectionFail and OnMasterClientSwitched start it right after
	/// OnLeaveGame, so the error menu appears one second after the leave rather than in the same
	/// frame.
	/// </summary>
	public IEnumerator AddErrorMsgMenu(string inMsg, float inDelay = 1f)
	{
		yield return new WaitForSeconds(inDelay);
		PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLErrorMessageMenu(inMsg));
		yield break;
	}

	public IEnumerator WaitForNetworkDestroy(GameObject go, float inSeconds)
	{
		yield return new WaitForSeconds(inSeconds);
		// The object may be destroyed elsewhere during the wait. Unity's overloaded null check
		// catches that, so PhotonNetwork.Destroy is only called on a live object.
		if (go != null)
		{
			PhotonNetwork.Destroy(go);
		}
		yield break;
	}

	/// <summary>
	/// Scans AllPawnInventories in order and returns the first inventory with a matching
	/// InventoryID. -1 means no inventory and returns null without scanning. GameOver clears the
	/// list, so IDs from an earlier session are not found afterwards.
	/// </summary>
	public PLPawnInventoryBase GetInvAtID(int inInvID)
	{
		if (inInvID != -1)
		{
			using (List<PLPawnInventoryBase>.Enumerator enumerator = this.AllPawnInventories.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PLPawnInventoryBase plpawnInventoryBase = enumerator.Current;
					if (plpawnInventoryBase != null && plpawnInventoryBase.InventoryID == inInvID)
					{
						return plpawnInventoryBase;
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Sends a warp to a randomly probed sector owned by the given faction. Like the other
	/// WarpToRandom helpers, it guesses dictionary keys instead of listing them. A match can
	/// therefore be missed even when one exists, and then no warp is sent.
	/// </summary>
	private void WarpToRandomofFaction(int inFactionID)
	{
		if (PLGlobal.Instance.Galaxy != null && PLServer.Instance != null)
		{
			int num = -1;
			// The probe budget is eight times the sector count, and keys are drawn from 0 up to
			// twice the count minus one (int Random.Range excludes its upper bound). Example: 50
			// sectors give 400 guesses among keys 0-99, and guesses that are not keys are skipped.
			for (int i = 0; i < PLGlobal.Instance.Galaxy.AllSectorInfos.Count * 8; i++)
			{
				int index = UnityEngine.Random.Range(0, PLGlobal.Instance.Galaxy.AllSectorInfos.Count * 2);
				if (PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(index))
				{
					PLSectorInfo plsectorInfo = PLGlobal.Instance.Galaxy.AllSectorInfos[index];
					// The current hub is excluded, so the ship is never sent to where it already
					// is.
					if (plsectorInfo != null && plsectorInfo.MySPI.Faction == inFactionID && plsectorInfo.ID != PLServer.Instance.GetCurrentHubID())
					{
						num = index;
						break;
					}
				}
			}
			if (num != -1)
			{
				// NetworkBeginWarp goes to All, including this client. It carries the player ship
				// ID, the target sector key and the estimated server time in ms; every warp in
				// this class sends the same three arguments.
				PLServer.Instance.photonView.RPC("NetworkBeginWarp", PhotonTargets.All, new object[]
				{
					PLEncounterManager.Instance.PlayerShip.ShipID,
					num,
					PLServer.Instance.GetEstimatedServerMs()
				});
			}
		}
	}

	/// <summary>
	/// Builds a new list on each call, so callers may change it. -1 returns all four groups
	/// together, 16 types. 0 to 3 return one group each. Any other value returns an empty list, and
	/// then WarpToRandomSectorWithBoardableShip finds nothing.
	/// </summary>
	public static List<EShipType> GetBoardableShipTypesForFactionID(int faction = -1)
	{
		List<EShipType> list = new List<EShipType>();
		if (faction == -1 || faction == 0)
		{
			list.Add(EShipType.E_INTREPID);
			list.Add(EShipType.E_INTREPID_SC);
			list.Add(EShipType.E_OUTRIDER);
		}
		if (faction == -1 || faction == 1)
		{
			list.Add(EShipType.E_CARRIER);
			list.Add(EShipType.E_ALCHEMIST);
			list.Add(EShipType.E_STARGAZER);
		}
		if (faction == -1 || faction == 2)
		{
			list.Add(EShipType.E_WDCRUISER);
			list.Add(EShipType.E_DESTROYER);
		}
		if (faction == -1 || faction == 3)
		{
			list.Add(EShipType.E_FLUFFY_RIVAL1);
			list.Add(EShipType.E_FLUFFY_RIVAL2);
			list.Add(EShipType.E_FLUFFY_RIVAL3);
			list.Add(EShipType.E_FLUFFY_RIVAL4);
			list.Add(EShipType.E_FLUFFY_RIVAL5);
			list.Add(EShipType.E_FLUFFY_RIVAL6);
			list.Add(EShipType.E_FLUFFY_RIVAL_GENERIC);
			list.Add(EShipType.E_FLUFFY_DELIVERY);
		}
		return list;
	}

	/// <summary>
	/// Uses the same random probing as WarpToRandomofFaction. A sector qualifies when some
	/// PLServer.AllPSIs entry is in it and has a type from
	/// GetBoardableShipTypesForFactionID(faction).
	/// </summary>
	public void WarpToRandomSectorWithBoardableShip(int faction = -1)
	{
		if (PLGlobal.Instance.Galaxy != null && PLServer.Instance != null)
		{
			List<EShipType> boardableShipTypesForFactionID = PLNetworkManager.GetBoardableShipTypesForFactionID(faction);
			int num = -1;
			for (int i = 0; i < PLGlobal.Instance.Galaxy.AllSectorInfos.Count * 8; i++)
			{
				int index = UnityEngine.Random.Range(0, PLGlobal.Instance.Galaxy.AllSectorInfos.Count * 2);
				if (PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(index))
				{
					PLSectorInfo plsectorInfo = PLGlobal.Instance.Galaxy.AllSectorInfos[index];
					if (plsectorInfo != null && plsectorInfo.ID != PLServer.Instance.GetCurrentHubID())
					{
						bool flag = false;
						if (plsectorInfo != null)
						{
							foreach (PLPersistantShipInfo plpersistantShipInfo in PLServer.Instance.AllPSIs)
							{
								// MyCurrentSector is compared by reference with the probed
								// PLSectorInfo, so only the dictionary's own instance matches.
								if (plpersistantShipInfo != null && plpersistantShipInfo.MyCurrentSector == plsectorInfo && boardableShipTypesForFactionID.Contains(plpersistantShipInfo.Type))
								{
									flag = true;
									break;
								}
							}
						}
						if (flag)
						{
							num = index;
							break;
						}
					}
				}
			}
			if (num != -1)
			{
				PLServer.Instance.photonView.RPC("NetworkBeginWarp", PhotonTargets.All, new object[]
				{
					PLEncounterManager.Instance.PlayerShip.ShipID,
					num,
					PLServer.Instance.GetEstimatedServerMs()
				});
			}
		}
	}

	/// <summary>
	/// The plainest variant: the first probed key that exists and is not the current hub wins. It
	/// also requires a player ship, because the RPC reads its ShipID. EndlessRandomWarp,
	/// TimedDebugFBContest and "/warpto randomall" all come here.
	/// </summary>
	public void WarpToRandomSector()
	{
		if (PLGlobal.Instance.Galaxy != null && PLServer.Instance != null && PLEncounterManager.Instance.PlayerShip != null)
		{
			int num = -1;
			for (int i = 0; i < PLGlobal.Instance.Galaxy.AllSectorInfos.Count * 8; i++)
			{
				int index = UnityEngine.Random.Range(0, PLGlobal.Instance.Galaxy.AllSectorInfos.Count * 2);
				if (PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(index))
				{
					PLSectorInfo plsectorInfo = PLGlobal.Instance.Galaxy.AllSectorInfos[index];
					if (plsectorInfo != null && plsectorInfo.ID != PLServer.Instance.GetCurrentHubID())
					{
						num = index;
						break;
					}
				}
			}
			if (num != -1)
			{
				PLServer.Instance.photonView.RPC("NetworkBeginWarp", PhotonTargets.All, new object[]
				{
					PLEncounterManager.Instance.PlayerShip.ShipID,
					num,
					PLServer.Instance.GetEstimatedServerMs()
				});
			}
		}
	}

	/// <summary>
	/// Not random despite its name: it takes the first sector of the requested visual type in
	/// dictionary enumeration order. The first pass looks for one not yet visited. Only if none
	/// exists does a second pass accept visited sectors, and if both find nothing no warp is sent.
	/// </summary>
	public void WarpToRandomofSectorType(ESectorVisualIndication inType)
	{
		if (PLGlobal.Instance.Galaxy != null && PLServer.Instance != null && PLEncounterManager.Instance.PlayerShip != null)
		{
			int num = -1;
			using (Dictionary<int, PLSectorInfo>.ValueCollection.Enumerator enumerator = PLGlobal.Instance.Galaxy.AllSectorInfos.Values.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PLSectorInfo plsectorInfo = enumerator.Current;
					int id = plsectorInfo.ID;
					// Skipping visited sectors in this pass makes repeated calls move on to new
					// sectors of the type while any remain.
					if (plsectorInfo != null && plsectorInfo.VisualIndication == inType && plsectorInfo.ID != PLServer.Instance.GetCurrentHubID() && !plsectorInfo.Visited)
					{
						num = id;
						break;
					}
				}
			}
			if (num != -1)
			{
				PLServer.Instance.photonView.RPC("NetworkBeginWarp", PhotonTargets.All, new object[]
				{
					PLEncounterManager.Instance.PlayerShip.ShipID,
					num,
					PLServer.Instance.GetEstimatedServerMs()
				});
			}
			else
			{
				// Fallback pass: the same filter without the Visited test.
				using (Dictionary<int, PLSectorInfo>.ValueCollection.Enumerator enumerator2 = PLGlobal.Instance.Galaxy.AllSectorInfos.Values.GetEnumerator())
				{
					while (enumerator2.MoveNext())
					{
						PLSectorInfo plsectorInfo2 = enumerator2.Current;
						int id2 = plsectorInfo2.ID;
						if (plsectorInfo2 != null && plsectorInfo2.VisualIndication == inType && plsectorInfo2.ID != PLServer.Instance.GetCurrentHubID())
						{
							num = id2;
							break;
						}
					}
				}
				if (num != -1)
				{
					PLServer.Instance.photonView.RPC("NetworkBeginWarp", PhotonTargets.All, new object[]
					{
						PLEncounterManager.Instance.PlayerShip.ShipID,
						num,
						PLServer.Instance.GetEstimatedServerMs()
					});
				}
			}
		}
	}

	/// <summary>
	/// Endless test loop started by "/repeatwarptorandom". It warps, waits for the warp to end or
	/// forces it to end, logs how long the cycle took, and repeats while the application plays. It
	/// has no stop condition of its own.
	/// </summary>
	private IEnumerator EndlessRandomWarp()
	{
		float lastWarpStartTime = Time.time;
		float maxWarpTime = 0f;
		while (Application.isPlaying)
		{
			this.WarpToRandomSector();
			// The first 5 s pass before any polling starts.
			yield return new WaitForSeconds(5f);
			bool keepWaiting = true;
			while (keepWaiting)
			{
				yield return new WaitForSeconds(1f);
				// Once every player has loaded and more than 8000 ms of estimated server time have
				// passed since the ship's LastBeginWarpServerTime, the warp is skipped on all
				// clients. Until then it checks again every second. If PLServer or the ship
				// disappears, it keeps waiting with no limit.
				if (PLServer.Instance != null && PLServer.Instance.AllPlayersLoaded() && PLEncounterManager.Instance.PlayerShip != null && Mathf.Abs(PLServer.Instance.GetEstimatedServerMs() - (long)PLEncounterManager.Instance.PlayerShip.LastBeginWarpServerTime) > 8000f)
				{
					PLEncounterManager.Instance.PlayerShip.photonView.RPC("SkipWarp", PhotonTargets.All, new object[0]);
					keepWaiting = false;
				}
			}
			// warpTime includes the fixed pauses. The first reading is at least 6 s (5 s plus one
			// 1 s poll), and later ones are at least 8 s, since the 2 s pause after the reset also
			// counts.
			float warpTime = Time.time - lastWarpStartTime;
			if (warpTime > maxWarpTime)
			{
				maxWarpTime = warpTime;
			}
			Debug.Log("WarpTime: " + warpTime.ToString("0.0"));
			Debug.Log("MaxWarpTime: " + maxWarpTime.ToString("0.0"));
			lastWarpStartTime = Time.time;
			yield return new WaitForSeconds(2f);
		}
		yield break;
	}

	/// <summary>
	/// Timing exercise for PLRand, run by "/plrandcheck". Each round seeds a new generator from
	/// 0-4,999,999, draws 150,000 values and then yields until the end of the frame, so count
	/// rounds take at least count frames. A progress line goes to ConsoleText every 100 rounds,
	/// starting at round 0.
	/// </summary>
	private IEnumerator RandCheck(int count)
	{
		int loops = 0;
		while (loops < count)
		{
			PLRand plrand = new PLRand(UnityEngine.Random.Range(0, 5000000));
			for (int i = 0; i < 150000; i++)
			{
				plrand.Next();
			}
			if (loops % 100 == 0)
			{
				this.ConsoleText.Insert(0, loops.ToString() + " / " + count.ToString());
			}
			loops++;
			yield return new WaitForEndOfFrame();
		}
		yield break;
	}

	/// <summary>
	/// Debug driver for "/debugfbcontest". Every 4 s it warps somewhere random, adds 0.05 chaos and
	/// adds amtToSell to the crew's biscuits sold, until PLServer reports BiscuitContestIsOver.
	/// Example: with the default of 100 and a contest lasting 60 s, about 15 rounds add 1500
	/// biscuits and 0.75 chaos.
	/// </summary>
	private IEnumerator TimedDebugFBContest(int amtToSell)
	{
		yield return new WaitForEndOfFrame();
		while (Application.isPlaying && !PLServer.Instance.BiscuitContestIsOver)
		{
			this.WarpToRandomSector();
			PLServer.Instance.ChaosLevel += 0.05f;
			PLServer.Instance.PlayerCrew_BiscuitsSold += amtToSell;
			yield return new WaitForSeconds(4f);
		}
		yield break;
	}

    public void SendStatEvent(string name, string data = "", bool isAsync = true)
    {
    }

	private void OnApplicationQuit()
	{
		this.IsShuttingDown = true;
	}

	/// <summary>
	/// Applies the VR choice from the command line after startup. It waits three frames and 4 s,
	/// then for each recognised flag loads the named XR device and sets XRSettings.enabled again at
	/// 1, 5 and 13 s after the load. Several flags are handled in command-line order, each taking
	/// about 13 s, and the last one decides the final state.
	/// </summary>
	private IEnumerator HandleVRArguments_Late()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(4f);
		string[] commandLineArgs = Environment.GetCommandLineArgs();
		foreach (string commandLineArg in commandLineArgs)
		{
			if (commandLineArg == "-force-open-vr")
			{
				// The OpenVR path also switches SteamVR.enabled, at the load and again at the 5 s
				// mark.
				XRSettings.LoadDeviceByName("OpenVR");
				SteamVR.enabled = true;
				yield return new WaitForSeconds(1f);
				XRSettings.enabled = true;
				yield return new WaitForSeconds(4f);
				XRSettings.enabled = true;
				SteamVR.enabled = true;
				yield return new WaitForSeconds(8f);
				XRSettings.enabled = true;
			}
			else if (commandLineArg == "-force-oculus-vr")
			{
				XRSettings.LoadDeviceByName("Oculus");
				yield return new WaitForSeconds(1f);
				XRSettings.enabled = true;
				yield return new WaitForSeconds(4f);
				XRSettings.enabled = true;
				yield return new WaitForSeconds(8f);
				XRSettings.enabled = true;
			}
			else if (commandLineArg == "-force-no-vr")
			{
				// "None" loads no XR device, and the repeated writes keep XRSettings.enabled
				// false.
				XRSettings.LoadDeviceByName("None");
				yield return new WaitForSeconds(1f);
				XRSettings.enabled = false;
				yield return new WaitForSeconds(4f);
				XRSettings.enabled = false;
				yield return new WaitForSeconds(8f);
				XRSettings.enabled = false;
			}
		}
		yield break;
	}

	/// <summary>
	/// One-time setup after Awake. DontDestroyOnLoad keeps this manager and its running coroutines
	/// alive across the level loads done by LoadLevel and GameOver.
	/// </summary>
	private void Start()
	{
		// Five vote slots. Nothing in this class assigns the array again.
		this.DialogueVotes = new int[5];
		UnityEngine.Object.DontDestroyOnLoad(this);
		this.NumJumps = 0;
		this.NumEnemiesDestroyed = 0;
		string[] commandLineArgs = Environment.GetCommandLineArgs();
		foreach (string commandLineArg in commandLineArgs)
		{
			// "-netdbg" anywhere on the command line turns on full PUN logging. The match is exact
			// and case-sensitive.
			if (commandLineArg == "-netdbg")
			{
				Debug.Log("netdbg ENABLED");
				PhotonNetwork.logLevel = PhotonLogLevel.Full;
			}
		}
		base.StartCoroutine(this.HandleVRArguments_Late());
		// Lets Unity Color values travel in RPC arguments and serialized streams as custom type
		// code 67. Every client runs this same Start, so both ends agree on the code. Changing it
		// on one side, or registering another type under 67, would break decoding between clients.
		PhotonPeer.RegisterType(typeof(Color), 67, new SerializeMethod(PLNetworkManager.SerializeColor), new DeserializeMethod(PLNetworkManager.DeserializeColor));
		// Delegate.Combine appends to any handler already set. When a combined delegate runs, .NET
		// returns the value of the last one in the chain, so this lambda decides the outcome. A
		// certificate for System.Net requests is accepted only when sslPolicyErrors is None.
		ServicePointManager.ServerCertificateValidationCallback = (RemoteCertificateValidationCallback)Delegate.Combine(ServicePointManager.ServerCertificateValidationCallback, new RemoteCertificateValidationCallback((object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None));
		Debug.Log("PULSAR Version: " + this.VersionString);
		// The same substring test runs again now and then in Update, so IsInternalBuild follows
		// VersionString if it changes at runtime.
		this.IsInternalBuild = this.VersionString.Contains("i");
	}

	/// <summary>
	/// Four 4-byte floats, written r, g, b, a in that order, fill the 16-byte buffer exactly.
	/// DeserializeColor must read them back in the same order.
	/// </summary>
	private static byte[] SerializeColor(object customobject)
	{
		Color color = (Color)customobject;
		byte[] array = new byte[16];
		int index = 0;
		Protocol.Serialize(color.r, array, ref index);
		Protocol.Serialize(color.g, array, ref index);
		Protocol.Serialize(color.b, array, ref index);
		Protocol.Serialize(color.a, array, ref index);
		return array;
	}

	/// <summary>
	/// Mirror of SerializeColor: offset moves 4 bytes per channel, through 0, 4, 8 and 12.
	/// </summary>
	private static object DeserializeColor(byte[] bytes)
	{
		Color color = default(Color);
		int offset = 0;
		Protocol.Deserialize(out color.r, bytes, ref offset);
		Protocol.Deserialize(out color.g, bytes, ref offset);
		Protocol.Deserialize(out color.b, bytes, ref offset);
		Protocol.Deserialize(out color.a, bytes, ref offset);
		return color;
	}

	/// <summary>
	/// Calls SendStatEvent("StatUpdate") every 120 s and has no exit condition.
	/// </summary>
	private IEnumerator SendStatUpdateEvents()
	{
		while (true)
		{
			yield return new WaitForSeconds(120f);
			this.SendStatEvent("StatUpdate", string.Empty, true);
		}
	}

	/// <summary>
	/// Handles the update feed fetched by Update. Yielding the WWW suspends the coroutine until the
	/// download finishes. On success it fills MainMenu's next-update date and name, rebuilds its
	/// list of updates and refreshes the voice server entries. In every case it clears
	/// sentForUpdates at the end, so Update can fetch again.
	/// </summary>
	private IEnumerator WaitForUpdatesRequest(WWW inWWW)
	{
		yield return inWWW;
		if (inWWW != null && inWWW.error == null)
		{
			XmlDocument xmlDocument = new XmlDocument();
			// With no resolver, LoadXml does not fetch DTDs or external entities that the document
			// refers to.
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml(inWWW.text);
			if (xmlDocument.DocumentElement != null)
			{
				XmlAttribute nextUpdateAttribute = xmlDocument.DocumentElement.GetAttributeNode("nextUpdate");
				XmlAttribute nextUpdateNameAttribute = xmlDocument.DocumentElement.GetAttributeNode("nextUpdateName");
				if (nextUpdateAttribute != null)
				{
					DateTime nextUpdate;
					if (DateTime.TryParse(nextUpdateAttribute.Value, out nextUpdate))
					{
						// Stored with 20 hours added. Example: a feed value of noon on some day
						// becomes 08:00 the next day.
						this.MainMenu.NextUpdateDateTime = nextUpdate.AddHours(20.0);
					}
					else
					{
						// A date that cannot be parsed becomes DateTime.MinValue. A missing
						// attribute leaves the earlier value in place.
						this.MainMenu.NextUpdateDateTime = DateTime.MinValue;
					}
				}
				if (nextUpdateNameAttribute != null)
				{
					this.MainMenu.NextUpdateName = nextUpdateNameAttribute.Value;
				}
				else
				{
					this.MainMenu.NextUpdateName = "next update";
				}
			}
			// Cleared before adding again, so fetching every minute does not duplicate entries.
			// AddUpdate may return null, and then that update's children are skipped.
			this.MainMenu.ClearUpdates();
			foreach (XmlNode xmlNode in xmlDocument.DocumentElement.ChildNodes)
			{
				if (xmlNode.Name == "update")
				{
					// An update element without an id attribute is ignored together with its
					// children.
					XmlNode idNode = xmlNode.Attributes.GetNamedItem("id");
					if (idNode != null)
					{
						UpdateData updateData = this.MainMenu.AddUpdate(idNode.Value);
						if (updateData != null)
						{
							// Feature and fix lines collect in document order. For youtube and
							// releaseNotesUrl, only the last occurrence is kept.
							foreach (XmlNode childNode in xmlNode.ChildNodes)
							{
								if (childNode.Name == "feature")
								{
									updateData.Features.Add(childNode.InnerText);
								}
								else if (childNode.Name == "fix")
								{
									updateData.Fixes.Add(childNode.InnerText);
								}
								else if (childNode.Name == "youtube")
								{
									updateData.YouTubeURL = childNode.InnerText;
								}
								else if (childNode.Name == "releaseNotesUrl")
								{
									updateData.ReleaseNotesURL = childNode.InnerText;
								}
							}
						}
					}
				}
				else if (xmlNode.Name == "vs")
				{
					XmlNode regionNode = xmlNode.Attributes.GetNamedItem("region");
					XmlNode ipNode = xmlNode.Attributes.GetNamedItem("ip");
					XmlNode resIDNode = xmlNode.Attributes.GetNamedItem("resID");
					// All three attributes must be present, or the node is ignored.
					if (regionNode != null && ipNode != null && resIDNode != null)
					{
						VoiceChatServer voiceChatServer = this.GetOrCreateVCSForRegion(regionNode.InnerText);
						voiceChatServer.IP = ipNode.InnerText;
						// The first ID seen for a region is only stored. After that, a larger ID
						// sets NeedsRestart. Example: stored 3 and feed 4 sets NeedsRestart and
						// stores 4; feed 4 again changes nothing. A smaller ID is stored without
						// flagging, and NeedsRestart is never cleared here.
						int restartCount = int.Parse(resIDNode.InnerText);
						if (voiceChatServer.RestartCount == -1)
						{
							voiceChatServer.RestartCount = restartCount;
						}
						if (voiceChatServer.RestartCount < restartCount)
						{
							voiceChatServer.NeedsRestart = true;
						}
						voiceChatServer.RestartCount = restartCount;
					}
				}
			}
		}
		// Also reached on error, so a failed fetch is retried 60 s after it was sent, as timed by
		// LastTimeSentForUpdates.
		this.sentForUpdates = false;
		yield break;
	}

    /// <summary>
    /// Per-frame hub. It refreshes connection statistics, schedules the update-feed fetch, opens
    /// the death and reconnect menus, handles chat typing and commands, and routes the menu keys.
    /// Order matters in places: Instability is zeroed before it is recomputed, and this frame's
    /// chat input is processed before the menu key can cancel typing.
    /// </summary>
    private void Update()
	{
		PLNetworkManager.Instance = this;
		// Zeroed every frame and recomputed only when online with a positive sent count. It reads
		// 0 offline or before any reliable command has been sampled.
		this.Instability = 0f;
		this.TimeSincePlayerJoinedGame += Time.deltaTime;
		if (PLNetworkManager.IsActiveMenuOpenNow())
		{
			this.LastActiveMenuOpenTime = Time.time;
		}
		// About one frame in a hundred re-derives IsInternalBuild: Random.Range(0, 100) returns
		// 0-99, and only 2 matches.
		if (UnityEngine.Random.Range(0, 100) == 2)
		{
			this.IsInternalBuild = this.VersionString.Contains("i");
		}
		if (PhotonNetwork.networkingPeer != null)
		{
			// These peer settings are applied again on every frame the peer exists, so any other
			// change to them is undone on the next Update. DisconnectTimeout is in milliseconds,
			// so 60000 is one minute.
			PhotonNetwork.networkingPeer.QuickResendAttempts = 4;
			PhotonNetwork.networkingPeer.DisconnectTimeout = 60000;
			PhotonNetwork.networkingPeer.SentCountAllowance = 50;
			PhotonNetwork.networkingPeer.TrafficStatsEnabled = true;
			// Running maxima for the whole process, never reset here. OnConnectionFail and
			// OnDisconnectedFromPhoton print them.
			this.LongestDeltaBetweenDispatching = Mathf.Max(this.LongestDeltaBetweenDispatching, PhotonNetwork.networkingPeer.TrafficStatsGameLevel.LongestDeltaBetweenDispatching);
			this.LongestDeltaBetweenSending = Mathf.Max(this.LongestDeltaBetweenSending, PhotonNetwork.networkingPeer.TrafficStatsGameLevel.LongestDeltaBetweenSending);
			this.LongestOpResponseCallback = Mathf.Max(this.LongestOpResponseCallback, PhotonNetwork.networkingPeer.TrafficStatsGameLevel.LongestOpResponseCallback);
			// Opcode 0 is skipped, so the last nonzero opcode seen is kept.
			if (PhotonNetwork.networkingPeer.TrafficStatsGameLevel.LongestOpResponseCallbackOpCode != 0)
			{
				this.LongestOpResponseCallbackOpCode = PhotonNetwork.networkingPeer.TrafficStatsGameLevel.LongestOpResponseCallbackOpCode;
			}
			// The reliable-command counters are sampled again at most once every 10 s. Between
			// samples the stored values, and so Instability, stay the same.
			if (Time.time - this.LastResentReliableCommandsCheckTime > 10f)
			{
				this.LastResentReliableCommandsCheckTime = Time.time;
				this.LastResentReliableCommands = PhotonNetwork.networkingPeer.ResentReliableCommands - this.LastResentReliableCommands;
				this.LastSentReliableCommands = PhotonNetwork.networkingPeer.TrafficStatsOutgoing.ReliableCommandCount - this.LastSentReliableCommands;
			}
			if (!PhotonNetwork.offlineMode)
			{
				float num = Time.time - PLNetworkManager.Instance.Stats_GameStartTime;
				if (this.LastSentReliableCommands > 0)
				{
					// Instability is resent divided by sent from the last sample. Example: 12
					// resent against 300 sent gives 0.04. It is skipped when the sent figure is
					// not positive, which leaves the 0 set above.
					this.Instability = this.LastResentReliableCommands / (float)this.LastSentReliableCommands;
				}
			}
		}
		// Fetches the update feed about once a minute. sentForUpdates blocks a new request while
		// one is still running. LastTimeSentForUpdates starts at float.MinValue, so the first
		// frame already qualifies.
		if (!this.sentForUpdates && Time.time - this.LastTimeSentForUpdates > 60f)
		{
			this.LastTimeSentForUpdates = Time.time;
			this.sentForUpdates = true;
			// The "UpdatesURL" option (settings.xml) points the request at another server; without
			// it the request goes to the game's own address.
			string updatesURL = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("UpdatesURL");
			WWW inWWW = new WWW((updatesURL != string.Empty) ? updatesURL : "updatedata.example/updates.xml");
			// Passing the WWW to a coroutine keeps Update from waiting on the download.
			base.StartCoroutine(this.WaitForUpdatesRequest(inWWW));
		}
		// Opens the death menu once per death. The local player must have a class, must have
		// spawned a start pawn and must have no living pawn, and neither the death menu nor the
		// class-selection visuals may already be showing.
		if (this.LocalPlayer != null && this.LocalPlayer.GetClassID() != -1 && this.LocalPlayer.SpawnedStartPawn && (this.MyLocalPawn == null || this.MyLocalPawn.IsDead) && !this.MainMenu.ContainsActiveMenuOfType(typeof(PLPlayerDiedMenu)) && !PLUIClassSelectionMenu.Instance.Visuals.activeSelf)
		{
			this.MainMenu.AddActiveMenu(new PLPlayerDiedMenu());
		}
		// Dead pawn references are dropped after the check above, so later frames see null, which
		// still meets the death-menu condition.
		if (this.MyLocalPawn != null && this.MyLocalPawn.IsDead)
		{
			this.MyLocalPawn = null;
		}
		if (this.LocalPlayer != null && this.LocalPlayer.GetPawn() != null && this.LocalPlayer.GetPawn().IsDead)
		{
			this.LocalPlayer.SetPawn(null);
		}
		// Internal-build debug key J, ignored while typing. It adds 250 biscuits sold and 120 beam
		// damage to the player ship, then writes the ship's and every player's state to the log.
		if (this.IsInternalBuild && !this.IsTyping && Input.GetKeyDown(KeyCode.J))
		{
			if (PLEncounterManager.Instance.PlayerShip != null)
			{
				PLServer.Instance.PlayerCrew_BiscuitsSold += 250;
				PLEncounterManager.Instance.PlayerShip.TakeDamage(120f, false, EDamageType.E_BEAM, 0f, -1, null, -1);
			}
			if (PLServer.Instance != null)
			{
				Debug.Log("ALL PLAYERS Environment\nPlayerShip valid: " + (PLEncounterManager.Instance.PlayerShip != null).ToString());
				if (PLEncounterManager.Instance.PlayerShip != null)
				{
					Debug.Log("PlayerShip Name: " + PLEncounterManager.Instance.PlayerShip.ShipName);
					if (PLEncounterManager.Instance.PlayerShip.MyTLI != null)
					{
						Debug.Log("PlayerShip TLI SubHubID: " + PLEncounterManager.Instance.PlayerShip.MyTLI.SubHubID);
					}
				}
				Debug.Log("--- ALL PLAYERS --- ");
				foreach (PLPlayer plplayer in PLServer.Instance.AllPlayers)
				{
					if (plplayer != null)
					{
						Debug.Log(string.Concat(new object[]
						{
							"Name: ",
							plplayer.GetPlayerName(false),
							"\nID: ",
							plplayer.GetPlayerID(),
							"\nAIData valid: ",
							(plplayer.GetAIData() != null).ToString(),
							"\nMyPGE valid: ",
							(plplayer.MyPGE != null).ToString(),
							"TLI valid: ",
							(plplayer.MyCurrentTLI != null).ToString()
						}));
						if (plplayer.MyCurrentTLI != null)
						{
							Debug.Log("TLI INFO\nSubHubID: " + plplayer.MyCurrentTLI.SubHubID);
							if (plplayer.MyCurrentTLI.MyShipInfo != null)
							{
								Debug.Log(string.Concat(new object[]
								{
									"MyShipInfo.ShipID: ",
									plplayer.MyCurrentTLI.MyShipInfo.ShipID,
									"\nMyShipInfo.ShipName: ",
									plplayer.MyCurrentTLI.MyShipInfo.ShipName
								}));
							}
						}
						if (plplayer.GetPawn() != null)
						{
							Debug.Log(string.Concat(new object[]
							{
								"Pawn.ID: ",
								plplayer.GetPawn().CombatTargetID,
								"\nPawn.layer: ",
								plplayer.GetPawn().gameObject.layer
							}));
							if (plplayer.GetPawn().MyRoomArea != null)
							{
								Debug.Log(string.Concat(new object[]
								{
									"Pawn.MyRoomArea.Name: ",
									plplayer.GetPawn().MyRoomArea.RoomName,
									"\nPawn.MyRoomArea.IsVisible: ",
									plplayer.GetPawn().MyRoomArea.IsVisible()
								}));
							}
						}
					}
				}
			}
		}
		// Reconnect prompt. After more than 5 s without a ready connection, and not before 8 s
		// since launch, the reconnect menu opens once. ShouldShowReconnectMessageOnDisconnect then
		// stays false until the connection is ready again, so a long outage shows one prompt, not
		// one every 5 s.
		if (!PhotonNetwork.connectedAndReady)
		{
			this.TimeDisconnected += Time.deltaTime;
			if (Time.time > 8f && this.TimeDisconnected > 5f && this.ShouldShowReconnectMessageOnDisconnect && !this.MainMenu.ContainsActiveMenuOfType(typeof(PLPhotonReconnectMenu)))
			{
				this.TimeDisconnected = 0f;
				this.ShouldShowReconnectMessageOnDisconnect = false;
				this.MainMenu.AddActiveMenu(new PLPhotonReconnectMenu());
			}
		}
		else
		{
			this.TimeDisconnected = 0f;
		}
		if (PhotonNetwork.connectedAndReady)
		{
			this.ShouldShowReconnectMessageOnDisconnect = true;
		}
		// Input.inputString holds the characters typed this frame, and they are handled one at a
		// time. Backspace removes the last character, a carriage return or newline can submit, and
		// other characters are added.
		if (this.IsTyping)
		{
			foreach (char c in Input.inputString)
			{
				if (c == "\b"[0])
				{
					if (this.CurrentChatText.Length != 0)
					{
						this.CurrentChatText = this.CurrentChatText.Substring(0, this.CurrentChatText.Length - 1);
					}
				}
				else
				{
					// A line break submits only when more than 0.3 s have passed since typing
					// began, so a Return that arrives within 0.3 s of opening the box does not
					// submit it. Example: the box opens at 10.00; Return at 10.02 is not a submit,
					// and Return at 10.50 submits.
					bool flag = c == Environment.NewLine[0] || c == "\r"[0];
					if (flag && Time.time - this.FirstFrameTypingTime > 0.3f)
					{
						this.IsTyping = false;
						PLInGameUI.Instance.ForceChatTextAsDirty = true;
						if (this.CurrentChatText != string.Empty)
						{
							if (this.CurrentChatText != Environment.NewLine)
							{
								// Commands are matched on a copy with line breaks removed and
								// letters lowercased, so "/WarpTo" works. A plain chat message
								// sends the unchanged CurrentChatText. Every command branch also
								// requires IsInternalBuild, so on other builds all input falls
								// through to the team message at the end.
								string text = this.CurrentChatText.Replace(Environment.NewLine, string.Empty).Replace("\r", string.Empty).ToLower();
								// Matching uses StartsWith in this fixed order, so the first
								// prefix that fits wins, and trailing text is ignored unless the
								// branch parses it. This chain compares against its own string
								// literals, not the command constants at the bottom of the class,
								// so both must change together.
								if (this.IsInternalBuild && text.StartsWith("/unflag"))
								{
									PLEncounterManager.Instance.PlayerShip.IsFlagged = false;
								}
								else if (this.IsInternalBuild && text.StartsWith("/skipwave"))
								{
									PLBurrowArena plburrowArena = UnityEngine.Object.FindObjectOfType<PLBurrowArena>();
									if (plburrowArena != null)
									{
										plburrowArena.NextWave();
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/skiparena"))
								{
									PLBurrowArena plburrowArena2 = UnityEngine.Object.FindObjectOfType<PLBurrowArena>();
									if (plburrowArena2 != null)
									{
										plburrowArena2.CompleteArena();
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/spawnmatrix"))
								{
									// "/spawnmatrix" creates a persistent E_MATRIX_DRONE ship
									// record in the current sector, adds it to AllPSIs and creates
									// its instance in the current encounter.
									PLPersistantShipInfo plpersistantShipInfo = new PLPersistantShipInfo(EShipType.E_MATRIX_DRONE, 6, PLServer.GetCurrentSector(), 0, false, false, false);
									PLServer.Instance.AllPSIs.Add(plpersistantShipInfo);
									plpersistantShipInfo.CreateShipInstance(PLEncounterManager.Instance.GetCPEI());
								}
								else if (this.IsInternalBuild && text.StartsWith("/killkeeper"))
								{
									// "/killkeeper" marks only the first living E_SWARM_KEEPER
									// record as destroyed, then stops.
									foreach (PLPersistantShipInfo plpersistantShipInfo2 in PLServer.Instance.AllPSIs)
									{
										if (plpersistantShipInfo2.Type == EShipType.E_SWARM_KEEPER && !plpersistantShipInfo2.IsShipDestroyed)
										{
											plpersistantShipInfo2.IsShipDestroyed = true;
											break;
										}
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/giverep"))
								{
									// Several commands parse their argument this way: the text
									// after the command word and one separator character is parsed
									// as an integer. Example: "/giverep 2" gives "2", and entry 2
									// of RepLevels rises by 3 when this client is master and 2
									// lies within the array.
									string s = text.Substring("/giverep".Length + 1);
									int num = -1;
									if (PhotonNetwork.isMasterClient && PLServer.Instance != null && int.TryParse(s, out num) && num >= 0 && num < PLServer.Instance.RepLevels.Length)
									{
										PLServer.Instance.RepLevels[num] += 3;
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/investigator"))
								{
									if (PLEncounterManager.Instance.PlayerShip != null)
									{
										// Spawns at the first teleport target of the player ship's
										// TLI and ties the drone to that ship and TLI.
										GameObject gameObject = PhotonNetwork.Instantiate("NetworkPrefabs/Investigator", PLEncounterManager.Instance.PlayerShip.MyTLI.AllTTIs[0].transform.position, PLEncounterManager.Instance.PlayerShip.MyTLI.AllTTIs[0].transform.rotation, 0);
										PLCUInvestigatorDrone component = gameObject.GetComponent<PLCUInvestigatorDrone>();
										if (component != null)
										{
											component.MyCurrentTLI = PLEncounterManager.Instance.PlayerShip.MyTLI;
											component.CurrentShip = PLEncounterManager.Instance.PlayerShip;
										}
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/contrabandtest"))
								{
									if (PLEncounterManager.Instance.PlayerShip != null)
									{
										// Adds five PLMissionShipComponent entries, with first
										// constructor arguments 3 to 7, into cargo.
										PLEncounterManager.Instance.PlayerShip.MyStats.AddShipComponent(new PLMissionShipComponent(3, 0), -1, ESlotType.E_COMP_CARGO);
										PLEncounterManager.Instance.PlayerShip.MyStats.AddShipComponent(new PLMissionShipComponent(4, 0), -1, ESlotType.E_COMP_CARGO);
										PLEncounterManager.Instance.PlayerShip.MyStats.AddShipComponent(new PLMissionShipComponent(5, 0), -1, ESlotType.E_COMP_CARGO);
										PLEncounterManager.Instance.PlayerShip.MyStats.AddShipComponent(new PLMissionShipComponent(6, 0), -1, ESlotType.E_COMP_CARGO);
										PLEncounterManager.Instance.PlayerShip.MyStats.AddShipComponent(new PLMissionShipComponent(7, 0), -1, ESlotType.E_COMP_CARGO);
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/tsunittest"))
								{
									base.StartCoroutine(this.RunTeamSpeakUnitTest());
								}
								else if (this.IsInternalBuild && text.StartsWith("/allbots"))
								{
									PLTabMenu.Instance.showEnemyBots = !PLTabMenu.Instance.showEnemyBots;
								}
								else if (this.IsInternalBuild && text.StartsWith("/loadlevel"))
								{
									string s2 = text.Substring("/loadlevel".Length + 1);
									int num2 = -1;
									// "/loadlevel N", master only. It builds a temporary sector
									// with a random key in 20000-4999999 and a random position on
									// the unit sphere, attaches a planet encounter whose LevelID
									// is N, registers both, and warps there.
									if (PhotonNetwork.isMasterClient && PLServer.Instance != null && int.TryParse(s2, out num2) && num2 >= 0)
									{
										int num3 = UnityEngine.Random.Range(20000, 5000000);
										PLSectorInfo plsectorInfo = new PLSectorInfo();
										plsectorInfo.Position = UnityEngine.Random.onUnitSphere;
										plsectorInfo.ID = num3;
										plsectorInfo.MySPI = SectorProceduralInfo.Create(PLGlobal.Instance.Galaxy, ref plsectorInfo, 0);
										PLGlobal.Instance.Galaxy.AllSectorInfos.Add(num3, plsectorInfo);
										PLPersistantEncounterInstance plpersistantEncounterInstance = new PLPersistantPlanetEncounterInstance(null, num3);
										plpersistantEncounterInstance.LevelID = num2;
										PLEncounterManager.Instance.AllPersistantEncounterInstances.Add(num3, plpersistantEncounterInstance);
										plpersistantEncounterInstance.Setup(num3);
										PLServer.Instance.photonView.RPC("NetworkBeginWarp", PhotonTargets.All, new object[]
										{
											PLEncounterManager.Instance.PlayerShip.ShipID,
											num3,
											PLServer.Instance.GetEstimatedServerMs()
										});
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/repeatwarptorandom"))
								{
									// Each use starts another EndlessRandomWarp; earlier ones are
									// not stopped.
									base.StartCoroutine(this.EndlessRandomWarp());
								}
								else if (this.IsInternalBuild && text.StartsWith("/atapm"))
								{
									if (PhotonNetwork.isMasterClient)
									{
										PLServer.Instance.AttemptToAddPickupMission();
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/toggleui"))
								{
									if (PLInGameUI.Instance != null)
									{
										// Switches ShowInGameHUD: "0" becomes "1", and any other
										// value, empty included, becomes "0". It runs only while
										// PLInGameUI exists.
										PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("ShowInGameHUD", (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("ShowInGameHUD") == "0") ? "1" : "0");
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/togglecam"))
								{
									// Switches between the scripted camera and the local-pawn
									// camera. Any mode other than scripted changes to scripted.
									bool flag2 = PLCameraSystem.Instance.CurrentCameraMode != null && PLCameraSystem.Instance.CurrentCameraMode.GetType() == typeof(PLCameraMode_Scripted);
									if (flag2)
									{
										PLCameraSystem.Instance.ChangeCameraMode(new PLCameraMode_LocalPawn());
									}
									else
									{
										PLCameraSystem.Instance.ChangeCameraMode(new PLCameraMode_Scripted());
									}
								}
								else if (this.IsInternalBuild && text.StartsWith(".cornelia"))
								{
									// Uses a dot prefix, unlike the others. Only a local player
									// with class 0 sends the WarpToCorneliaStation request to the
									// master client.
									if (Instance.LocalPlayer != null && Instance.LocalPlayer.GetClassID() == 0 && PLServer.Instance != null)
									{
										PLServer.Instance.photonView.RPC("WarpToCorneliaStation", PhotonTargets.MasterClient, new object[0]);
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/givedrinks"))
								{
									if (this.LocalPlayer != null)
									{
										// "/givedrinks" adds six items. Each takes the current
										// PawnInvItemIDCounter as its ID and then raises the
										// counter, so IDs never repeat. Example: counter 40 gives
										// items 40-45 and leaves the counter at 46.
										PLPawnInventory myInventory2 = this.LocalPlayer.MyInventory;
										int pawnInvItemIDCounter = PLServer.Instance.PawnInvItemIDCounter;
										PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter + 1;
										myInventory2.UpdateItem(pawnInvItemIDCounter, 5, 17, 0, -1);
										PLPawnInventory myInventory4 = this.LocalPlayer.MyInventory;
										int pawnInvItemIDCounter2 = PLServer.Instance.PawnInvItemIDCounter;
										PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter2 + 1;
										myInventory4.UpdateItem(pawnInvItemIDCounter2, 5, 17, 0, -1);
										PLPawnInventory myInventory6 = this.LocalPlayer.MyInventory;
										int pawnInvItemIDCounter3 = PLServer.Instance.PawnInvItemIDCounter;
										PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter3 + 1;
										myInventory6.UpdateItem(pawnInvItemIDCounter3, 5, 17, 0, -1);
										PLPawnInventory myInventory8 = this.LocalPlayer.MyInventory;
										int pawnInvItemIDCounter4 = PLServer.Instance.PawnInvItemIDCounter;
										PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter4 + 1;
										myInventory8.UpdateItem(pawnInvItemIDCounter4, 5, 15, 0, -1);
										PLPawnInventory myInventory10 = this.LocalPlayer.MyInventory;
										int pawnInvItemIDCounter5 = PLServer.Instance.PawnInvItemIDCounter;
										PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter5 + 1;
										myInventory10.UpdateItem(pawnInvItemIDCounter5, 5, 15, 0, -1);
										PLPawnInventory myInventory12 = this.LocalPlayer.MyInventory;
										int pawnInvItemIDCounter6 = PLServer.Instance.PawnInvItemIDCounter;
										PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter6 + 1;
										myInventory12.UpdateItem(pawnInvItemIDCounter6, 5, 15, 0, -1);
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/resetsales"))
								{
									foreach (PLPlayer plplayer2 in PLServer.Instance.AllPlayers)
									{
										if (plplayer2 != null)
										{
											// Gives every player five sale attempts again.
											plplayer2.FBSellAttemptsLeft = 5;
										}
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/debugfbcontest"))
								{
									// The amount is optional. With no amount, or one that is not a
									// number, each round adds 100.
									int num4 = 100;
									if (text.Length > "/debugfbcontest".Length)
									{
										string s3 = text.Substring("/debugfbcontest".Length + 1);
										int num5;
										if (int.TryParse(s3, out num5))
										{
											num4 = num5;
										}
									}
									base.StartCoroutine(this.TimedDebugFBContest(num4));
								}
								else if (this.IsInternalBuild && text.StartsWith("/givebiscuits"))
								{
									if (this.LocalPlayer != null)
									{
										// Same ID-counter pattern as "/givedrinks", with six
										// items.
										PLPawnInventory myInventory14 = this.LocalPlayer.MyInventory;
										int pawnInvItemIDCounter7 = PLServer.Instance.PawnInvItemIDCounter;
										PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter7 + 1;
										myInventory14.UpdateItem(pawnInvItemIDCounter7, 5, 32, 0, -1);
										PLPawnInventory myInventory16 = this.LocalPlayer.MyInventory;
										int pawnInvItemIDCounter8 = PLServer.Instance.PawnInvItemIDCounter;
										PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter8 + 1;
										myInventory16.UpdateItem(pawnInvItemIDCounter8, 5, 28, 0, -1);
										PLPawnInventory myInventory18 = this.LocalPlayer.MyInventory;
										int pawnInvItemIDCounter9 = PLServer.Instance.PawnInvItemIDCounter;
										PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter9 + 1;
										myInventory18.UpdateItem(pawnInvItemIDCounter9, 5, 31, 0, -1);
										PLPawnInventory myInventory20 = this.LocalPlayer.MyInventory;
										int pawnInvItemIDCounter10 = PLServer.Instance.PawnInvItemIDCounter;
										PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter10 + 1;
										myInventory20.UpdateItem(pawnInvItemIDCounter10, 5, 27, 0, -1);
										PLPawnInventory myInventory22 = this.LocalPlayer.MyInventory;
										int pawnInvItemIDCounter11 = PLServer.Instance.PawnInvItemIDCounter;
										PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter11 + 1;
										myInventory22.UpdateItem(pawnInvItemIDCounter11, 5, 33, 0, -1);
										PLPawnInventory myInventory24 = this.LocalPlayer.MyInventory;
										int pawnInvItemIDCounter12 = PLServer.Instance.PawnInvItemIDCounter;
										PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter12 + 1;
										myInventory24.UpdateItem(pawnInvItemIDCounter12, 5, 26, 0, -1);
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/giveguns"))
								{
									if (this.LocalPlayer != null)
									{
										// Eight items of different types, with consecutive IDs.
										// Each gets 3 in the fourth UpdateItem argument, the
										// position where SafeAddAtomizerContents passes an item's
										// Level.
										PLPawnInventory myInventory26 = this.LocalPlayer.MyInventory;
										int pawnInvItemIDCounter13 = PLServer.Instance.PawnInvItemIDCounter;
										PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter13 + 1;
										myInventory26.UpdateItem(pawnInvItemIDCounter13, 9, 0, 3, -1);
										PLPawnInventory myInventory28 = this.LocalPlayer.MyInventory;
										int pawnInvItemIDCounter14 = PLServer.Instance.PawnInvItemIDCounter;
										PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter14 + 1;
										myInventory28.UpdateItem(pawnInvItemIDCounter14, 2, 0, 3, -1);
										PLPawnInventory myInventory30 = this.LocalPlayer.MyInventory;
										int pawnInvItemIDCounter15 = PLServer.Instance.PawnInvItemIDCounter;
										PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter15 + 1;
										myInventory30.UpdateItem(pawnInvItemIDCounter15, 7, 0, 3, -1);
										PLPawnInventory myInventory32 = this.LocalPlayer.MyInventory;
										int pawnInvItemIDCounter16 = PLServer.Instance.PawnInvItemIDCounter;
										PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter16 + 1;
										myInventory32.UpdateItem(pawnInvItemIDCounter16, 10, 0, 3, -1);
										PLPawnInventory myInventory34 = this.LocalPlayer.MyInventory;
										int pawnInvItemIDCounter17 = PLServer.Instance.PawnInvItemIDCounter;
										PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter17 + 1;
										myInventory34.UpdateItem(pawnInvItemIDCounter17, 11, 0, 3, -1);
										PLPawnInventory myInventory36 = this.LocalPlayer.MyInventory;
										int pawnInvItemIDCounter18 = PLServer.Instance.PawnInvItemIDCounter;
										PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter18 + 1;
										myInventory36.UpdateItem(pawnInvItemIDCounter18, 12, 0, 3, -1);
										PLPawnInventory myInventory38 = this.LocalPlayer.MyInventory;
										int pawnInvItemIDCounter19 = PLServer.Instance.PawnInvItemIDCounter;
										PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter19 + 1;
										myInventory38.UpdateItem(pawnInvItemIDCounter19, 19, 0, 3, -1);
										PLPawnInventory myInventory40 = this.LocalPlayer.MyInventory;
										int pawnInvItemIDCounter20 = PLServer.Instance.PawnInvItemIDCounter;
										PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter20 + 1;
										myInventory40.UpdateItem(pawnInvItemIDCounter20, 20, 0, 3, -1);
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/unlockalltalents"))
								{
									// The same field is restored from save data in
									// LateSetupServerResearchSettings.
									PLServer.Instance.TalentLockedStatus = 0L;
								}
								else if (this.IsInternalBuild && text.StartsWith("/givemats"))
								{
									// "/givemats" adds 2 to each of the six research materials,
									// then 19 inventory items of type 17 with subtypes 0-18.
									PLServer.Instance.ResearchMaterials[0] += 2;
									PLServer.Instance.ResearchMaterials[1] += 2;
									PLServer.Instance.ResearchMaterials[2] += 2;
									PLServer.Instance.ResearchMaterials[3] += 2;
									PLServer.Instance.ResearchMaterials[4] += 2;
									PLServer.Instance.ResearchMaterials[5] += 2;
									for (int k = 0; k < 19; k++)
									{
										PLPawnInventory myInventory42 = this.LocalPlayer.MyInventory;
										int pawnInvItemIDCounter21 = PLServer.Instance.PawnInvItemIDCounter;
										PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter21 + 1;
										myInventory42.UpdateItem(pawnInvItemIDCounter21, 17, k, 0, -1);
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/crawler"))
								{
									if (PLEncounterManager.Instance.PlayerShip != null)
									{
										// "/crawler" picks a random node on the ship's path
										// network and casts a ray straight up for up to 15 units.
										// The creature spawns 0.1 units above whatever surface the
										// ray hits; if it hits nothing, nothing spawns.
										PLPathNode randomNode = PLEncounterManager.Instance.PlayerShip.ShipPathNetwork.GetRandomNode();
										Ray ray = new Ray(randomNode.transform.position, Vector3.up);
										RaycastHit inRayCast = default(RaycastHit);
										if (Physics.Raycast(ray, out inRayCast, 15f))
										{
											GameObject gameObject2 = PhotonNetwork.Instantiate("NetworkPrefabs/Infected_Spider_01", inRayCast.point + Vector3.up * 0.1f, Quaternion.identity, 0, null);
											PLInfectedSpider component2 = gameObject2.GetComponent<PLInfectedSpider>();
											if (component2 != null)
											{
												component2.MyCurrentTLI = PLEncounterManager.Instance.PlayerShip.MyTLI;
											}
										}
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/plrandcheck"))
								{
									string s4 = text.Substring("/plrandcheck".Length + 1);
									int num6 = -1;
									if (int.TryParse(s4, out num6) && num6 >= 0)
									{
										// The round count must be a non-negative integer.
										base.StartCoroutine(this.RandCheck(num6));
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/upgradeship"))
								{
									if (PLEncounterManager.Instance.PlayerShip != null)
									{
										foreach (PLShipComponent plshipComponent in PLEncounterManager.Instance.PlayerShip.MyStats.AllComponents)
										{
											if (plshipComponent != null)
											{
												// Every non-null component on the player ship gains
												// four levels, and repeated use adds more.
												plshipComponent.Level += 4;
											}
										}
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/startmission"))
								{
									string s5 = text.Substring("/startmission".Length + 1);
									int iD = -1;
									if (int.TryParse(s5, out iD) && iD >= 0)
									{
										// "/startmission N" and "/endmission N" need a
										// non-negative integer and only send a request that the
										// master client runs.
										PLServer.Instance.photonView.RPC("AttemptStartMissionOfTypeID", PhotonTargets.MasterClient, new object[]
										{
											iD,
											false
										});
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/endmission"))
								{
									string s6 = text.Substring("/endmission".Length + 1);
									int inID = -1;
									if (int.TryParse(s6, out inID) && inID >= 0)
									{
										PLServer.Instance.photonView.RPC("AttemptForceEndMissionOfTypeID", PhotonTargets.MasterClient, new object[]
										{
											inID
										});
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/boostfaction"))
								{
									string s7 = text.Substring("/boostfaction".Length + 1);
									int num7 = -1;
									// The faction index must be below the galaxy's faction count.
									// That faction's strength level gains 3500.
									if (int.TryParse(s7, out num7) && num7 >= 0 && num7 < PLGlobal.Instance.Galaxy.AllFactions.Count)
									{
										PLServer.Instance.FactionStrengthLevels[num7] += 3500f;
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/givenuke"))
								{
									if (PLEncounterManager.Instance.PlayerShip != null)
									{
										// Uses the nuclear device slot when the ship has one with
										// capacity, otherwise the biscuit bomb slot. Ships with
										// neither get nothing.
										PLSlot slot = PLEncounterManager.Instance.PlayerShip.MyStats.GetSlot(ESlotType.E_COMP_NUCLEARDEVICE);
										PLSlot slot2 = PLEncounterManager.Instance.PlayerShip.MyStats.GetSlot(ESlotType.E_COMP_BISCUIT_BOMB);
										if (slot != null && slot.MaxItems > 0)
										{
											PLEncounterManager.Instance.PlayerShip.MyStats.AddShipComponent(new PLNuclearDevice(ENuclearDeviceType.CU_ENFORCER, 0), -1, ESlotType.E_COMP_NONE);
										}
										else if (slot2 != null && slot2.MaxItems > 0)
										{
											PLEncounterManager.Instance.PlayerShip.MyStats.AddShipComponent(new PLBiscuitBombComponent(BiscuitBombType.NORMAL, 0), -1, ESlotType.E_COMP_NONE);
										}
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/respawn"))
								{
									if (this.MyLocalPawn != null)
									{
										// Sets the local pawn's health to zero instead of calling
										// a respawn routine directly.
										this.MyLocalPawn.Health = 0f;
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/killall"))
								{
									foreach (PLPersistantShipInfo plpersistantShipInfo3 in PLServer.Instance.AllPSIs)
									{
										// Only ships with a live instance in the current sector
										// are hit, each taking 9999999 energy damage credited to
										// the ship itself.
										if (plpersistantShipInfo3 != null && plpersistantShipInfo3.ShipInstance != null && plpersistantShipInfo3.MyCurrentSector == PLServer.GetCurrentSector())
										{
											plpersistantShipInfo3.ShipInstance.TakeDamage(9999999f, false, EDamageType.E_ENERGY, 1f, 0, plpersistantShipInfo3.ShipInstance, -1);
										}
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/creditsup"))
								{
									if (PhotonNetwork.isMasterClient)
									{
										// This and the following economy and cheat commands change
										// server values only on the master client; on other
										// clients they do nothing.
										PLServer.Instance.CurrentCrewCredits += 500000;
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/chaosup"))
								{
									if (PhotonNetwork.isMasterClient)
									{
										PLServer.Instance.ChaosLevel += 2f;
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/smallchaosup"))
								{
									if (PhotonNetwork.isMasterClient)
									{
										PLServer.Instance.ChaosLevel += 0.1f;
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/levelup"))
								{
									if (PhotonNetwork.isMasterClient)
									{
										// Adds single crew XP points while l < CurrentCrewLevel +
										// 1, and the bound is read again on each pass. A level
										// gained mid-loop therefore lengthens the loop. Example:
										// starting at level 3, at least four points are added.
										for (int l = 0; l < PLServer.Instance.CurrentCrewLevel + 1; l++)
										{
											PLServer.Instance.AddOneCrewXP();
										}
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/dogmode"))
								{
									if (PhotonNetwork.isMasterClient)
									{
										if (PLEncounterManager.Instance.PlayerShip != null)
										{
											// Switches each flag rather than setting it. The ship
											// and each team-0 player flip separately, so a player
											// already in god mode leaves it.
											PLEncounterManager.Instance.PlayerShip.IsGodModeActive = !PLEncounterManager.Instance.PlayerShip.IsGodModeActive;
										}
										if (PLServer.Instance != null)
										{
											foreach (PLPlayer plplayer3 in PLServer.Instance.AllPlayers)
											{
												if (plplayer3 != null && plplayer3.TeamID == 0)
												{
													plplayer3.IsGodModeActive = !plplayer3.IsGodModeActive;
												}
											}
										}
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/reseed"))
								{
									if (PhotonNetwork.isMasterClient)
									{
										// "/reseed [N]", master only. With no number, a random
										// seed in 0-49,999,999 is chosen. A value that is not a
										// number prints a warning and also gets a random seed, as
										// does -1. The seed is printed, then sent to All with
										// SetGalaxySeed.
										int num8 = -1;
										if (text.Length > "/reseed".Length)
										{
											string s8 = text.Substring("/reseed".Length + 1);
											if (!int.TryParse(s8, out num8))
											{
												this.ConsoleText.Insert(0, "Invalid Seed! Generating random seed...");
												num8 = -1;
											}
										}
										if (num8 == -1)
										{
											num8 = UnityEngine.Random.Range(0, 50000000);
										}
										this.ConsoleText.Insert(0, "Galaxy has been reseeded: " + num8.ToString());
										PLServer.Instance.photonView.RPC("SetGalaxySeed", PhotonTargets.All, new object[]
										{
											num8
										});
									}
									else
									{
										this.ConsoleText.Insert(0, "Could not run command! You are not the host!");
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/chaosevent"))
								{
									string s9 = text.Substring("/chaosevent".Length + 1);
									int num9 = -1;
									// Accepts event numbers 0-10 inclusive. It marks the event
									// active and also runs its activation handler on this client.
									if (int.TryParse(s9, out num9) && num9 >= 0 && num9 <= 10)
									{
										PLServer.Instance.SetChaosEventAsActive(num9);
										PLServer.Instance.OnChaosEventActivate((EChaosEvent)num9);
									}
								}
								else if (this.IsInternalBuild && text.StartsWith("/warpto"))
								{
									// "/warpto", master only. A number that is an existing sector
									// key warps straight there. Otherwise the word picks a sector
									// type, a faction or a random mode, and anything unknown
									// prints "Invalid Warp ID!". Example: "/warpto 7" with no key
									// 7 goes through the word list and ends as invalid.
									string text2 = text.Substring("/warpto".Length + 1).ToLower();
									int num10 = -1;
									if (PhotonNetwork.isMasterClient && PLServer.Instance != null)
									{
										if (int.TryParse(text2, out num10) && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(num10) && num10 >= 0)
										{
											PLServer.Instance.photonView.RPC("NetworkBeginWarp", PhotonTargets.All, new object[]
											{
												PLEncounterManager.Instance.PlayerShip.ShipID,
												num10,
												PLServer.Instance.GetEstimatedServerMs()
											});
										}
										else if (text2 == "desertplanet")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.DESERT_PLANET);
										}
										else if (text2 == "canyon")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.CANYON);
										}
										else if (text2 == "alchemist")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.ALCHEMIST);
										}
										else if (text2 == "burrow" || text2 == "deserthub")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.DESERT_HUB);
										}
										else if (text2 == "terraplanet")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.TERRAFORMING_PLANET);
										}
										else if (text2 == "caveplanet")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.CAVE_PLANET);
										}
										else if (text2 == "reddunes")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.SANDY_RUINS);
										}
										else if (text2 == "snowplanet")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.SNOWY_MOUNTAIN);
										}
										else if (text2 == "keeper")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.SWARM_KEEPER);
										}
										else if (text2 == "swarm")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.SWARM_CMDR);
										}
										else if (text2 == "star")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.STAR_SPECIAL);
										}
										else if (text2 == "snowterra")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.SNOWY_MOUNTAIN_TERRA);
										}
										else if (text2 == "medicalmission")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.MS_MEDICAL_SUPPLY_MISSION_CU);
										}
										else if (text2 == "banditcaves")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.BANDIT_MISSION_1);
										}
										else if (text2 == "banditbase1")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.BANDIT_BASE_1);
										}
										else if (text2 == "wasteplanet")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.WASTE1);
										}
										else if (text2 == "estate")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.AOG_HUB);
										}
										else if (text2 == "wasteplanet2")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.WASTE2);
										}
										else if (text2 == "artifactplanet")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.ARTIFACT_PLANET);
										}
										else if (text2 == "ancientsentry")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.ANCIENT_SENTRY);
										}
										else if (text2 == "grimcutlass")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.INTREPID_SECTOR_CMDR);
										}
										else if (text2 == "artifactplanet2")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.ARTIFACT_PLANET_2);
										}
										else if (text2 == "antcolony")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.ANT_COLONY_1);
										}
										else if (text2 == "crashedship")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.CRASHED_SHIP);
										}
										else if (text2 == "banditship")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.BANDIT_SHIP);
										}
										else if (text2 == "toxic1")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.TOXIC1);
										}
										else if (text2 == "toxic2")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.TOXIC2);
										}
										else if (text2 == "toxic3")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.TOXIC3);
										}
										else if (text2 == "cufarm")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.CU_FARM);
										}
										else if (text2 == "stormplanet")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.STORMPLANET);
										}
										else if (text2 == "cliffside")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.CLIFFSIDE);
										}
										else if (text2 == "wdbase1")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.WD_BASE_1);
										}
										else if (text2 == "snowytundra2")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.SNOWY_TUNDRA_2);
										}
										else if (text2 == "sandsharkstation")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.SANDSHARK_STATION);
										}
										else if (text2 == "crashedroland")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.CRASHED_ROLAND);
										}
										else if (text2 == "iceplanes")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.ICE_PLANES);
										}
										else if (text2 == "spacejellies")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.SPACE_JELLIES);
										}
										else if (text2 == "spacealienpuzzle")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.SPACE_ALIENPUZZLE);
										}
										else if (text2 == "abandonedship1")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.ABANDONEDSHIP1);
										}
										else if (text2 == "tallrock")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.TALLROCK);
										}
										else if (text2 == "wasteplanet3")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.WASTE3);
										}
										else if (text2 == "crash2" || text2 == "planetcrash2")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.PLANETCRASH2);
										}
										else if (text2 == "crash3")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.CRASH_03);
										}
										else if (text2 == "crash4")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.CRASH_04);
										}
										else if (text2 == "dimensionstation")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.DIMENSION_STATION);
										}
										else if (text2 == "alienspacecave")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.ALIEN_SPACE_CAVE);
										}
										else if (text2 == "refinery")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.ASTEROID_REFINERY);
										}
										else if (text2 == "theharbor")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.THE_HARBOR);
										}
										else if (text2 == "snowytundra")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.SNOWY_TUNDRA_RUINS);
										}
										else if (text2 == "aoghideout")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.AOG_HIDEOUT_PLANET);
										}
										else if (text2 == "cubecaves")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.CUBECAVES);
										}
										else if (text2 == "lava1")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.LAVA1);
										}
										else if (text2 == "contrabandstation")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.CONTRABAND_STATION);
										}
										else if (text2 == "cornelia")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.CORNELIA_HUB);
										}
										else if (text2 == "missionfrozen1")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.MISSION_FROZEN1);
										}
										else if (text2 == "barren1")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.BARREN1);
										}
										else if (text2 == "blackhole")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.BLACKHOLE);
										}
										else if (text2 == "asteroidfield")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.ASTEROID_FIELD);
										}
										else if (text2 == "minefield")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.MINE_FIELD);
										}
										else if (text2 == "whiteout")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.WHITEOUT);
										}
										else if (text2 == "nebula")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.NEBULA);
										}
										else if (text2 == "graveyard")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.GRAVEYARD);
										}
										else if (text2 == "spacecave")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.SPACE_CAVE);
										}
										else if (text2 == "spacecave2")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.SPACE_CAVE_2);
										}
										else if (text2 == "elderorecave")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.ELDER_ORE_CAVE);
										}
										else if (text2 == "moltenasteroid")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.MOLTEN_ASTEROID);
										}
										else if (text2 == "lava2")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.LAVA2);
										}
										else if (text2 == "poisonstation")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.POISON_STATION_01);
										}
										else if (text2 == "poisonstation2")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.POISON_STATION_02);
										}
										else if (text2 == "lavaplanet3")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.LAVA_PLANET_03);
										}
										else if (text2 == "cryostation")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.CRYO_STATION_01);
										}
										else if (text2 == "infectedcave")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.INFECTED_SPACE_CAVE);
										}
										else if (text2 == "alienplains")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.ALIEN_PLAINS);
										}
										else if (text2 == "snowtrain")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.SNOW_TRAIN);
										}
										else if (text2 == "grassyplains")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.GRASSY_PLAINS);
										}
										else if (text2 == "greyplains")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.GREY_PLAINS);
										}
										else if (text2 == "toxiccraters")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.TOXIC_CRATERS_1);
										}
										else if (text2 == "cavebase")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.CAVE_BASE);
										}
										else if (text2 == "rockyplains")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.ROCKY_PLAINS);
										}
										else if (text2 == "desertalienruins")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.DESERT_ALIEN_RUINS_01);
										}
										else if (text2 == "caves2")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.PLANET_CAVES_02);
										}
										else if (text2 == "caves3")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.PLANET_CAVES_03);
										}
										else if (text2 == "artifactplanet4")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.ARTIFACT_PLANET_4);
										}
										else if (text2 == "wdstart")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.WD_START);
										}
										else if (text2 == "aogstart")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.GENTLEMEN_START);
										}
										else if (text2 == "exotic1")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.EXOTIC1);
										}
										else if (text2 == "exotic2")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.EXOTIC2);
										}
										else if (text2 == "exotic3")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.EXOTIC3);
										}
										else if (text2 == "shop")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.GENERAL_STORE);
										}
										else if (text2 == "racing")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.RACING_SECTOR);
										}
										else if (text2 == "infectedflagship")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.WD_INFECTEDFLAGSHIP);
										}
										else if (text2 == "fbfactory")
										{
											// Picks one of three factories. Random.value below
											// 0.33 gives the first, below 0.66 the second, and
											// anything else the third. Example: 0.5 gives the
											// second.
											float value = UnityEngine.Random.value;
											if (value < 0.33f)
											{
												this.WarpToRandomofSectorType(ESectorVisualIndication.FLUFFY_FACTORY_01);
											}
											else if (value < 0.66f)
											{
												this.WarpToRandomofSectorType(ESectorVisualIndication.FLUFFY_FACTORY_02);
											}
											else
											{
												this.WarpToRandomofSectorType(ESectorVisualIndication.FLUFFY_FACTORY_03);
											}
										}
										else if (text2 == "fbfactory1")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.FLUFFY_FACTORY_01);
										}
										else if (text2 == "fbfactory2")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.FLUFFY_FACTORY_02);
										}
										else if (text2 == "fbfactory3")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.FLUFFY_FACTORY_03);
										}
										else if (text2 == "manorstation")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.MANOR_STATION);
										}
										else if (text2 == "fbfactory4")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.FLUFFY_FACTORY_ABANDONED);
										}
										else if (text2 == "iceballcrater")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.ICEBALL_CRATER);
										}
										else if (text2 == "delivery02")
										{
											this.WarpToRandomofSectorType(ESectorVisualIndication.FB_DELIVERY_02);
										}
										else if (text2 == "cu")
										{
											// Faction words pass faction IDs 0-4 to
											// WarpToRandomofFaction. The words ending in "crew"
											// pass 0-3, or -1 for all factions, to
											// WarpToRandomSectorWithBoardableShip.
											this.WarpToRandomofFaction(0);
										}
										else if (text2 == "aog")
										{
											this.WarpToRandomofFaction(1);
										}
										else if (text2 == "wd")
										{
											this.WarpToRandomofFaction(2);
										}
										else if (text2 == "fb")
										{
											this.WarpToRandomofFaction(3);
										}
										else if (text2 == "infected")
										{
											this.WarpToRandomofFaction(4);
										}
										else if (text2 == "randomall")
										{
											this.WarpToRandomSector();
										}
										else if (text2 == "crew")
										{
											this.WarpToRandomSectorWithBoardableShip(-1);
										}
										else if (text2 == "cucrew")
										{
											this.WarpToRandomSectorWithBoardableShip(0);
										}
										else if (text2 == "aogcrew")
										{
											this.WarpToRandomSectorWithBoardableShip(1);
										}
										else if (text2 == "wdcrew")
										{
											this.WarpToRandomSectorWithBoardableShip(2);
										}
										else if (text2 == "fbcrew")
										{
											this.WarpToRandomSectorWithBoardableShip(3);
										}
										else if (text2 == "random")
										{
											// "random" passes NONE, so it takes the first sector
											// whose VisualIndication is NONE, preferring unvisited
											// ones, rather than a random sector. "randomall" is
											// the random choice.
											this.WarpToRandomofSectorType(ESectorVisualIndication.NONE);
										}
										else
										{
											this.ConsoleText.Insert(0, "Invalid Warp ID!");
										}
									}
									else
									{
										this.ConsoleText.Insert(0, "Could not run command! You are not the host!");
									}
								}
								else
								{
									// Anything that is not an internal command goes to every
									// client as a team message. It carries the text as typed, with
									// line breaks and case kept, and the local player ID.
									PLServer.Instance.photonView.RPC("TeamMessage", PhotonTargets.All, new object[]
									{
										this.CurrentChatText,
										this.LocalPlayerID
									});
								}
							}
							// Cleared after every submit, whether it was a command or chat.
							this.CurrentChatText = string.Empty;
						}
						continue;
					}
					// Characters equal to the first character of Environment.NewLine are never
					// added to the draft.
					if (c != Environment.NewLine[0])
					{
						this.CurrentChatText += c;
					}
				}
			}
		}
		else if (Input.GetKeyDown(KeyCode.Return) && !this.IsTyping && !PLEncounterManager.Instance.IsInPreGame)
		{
			this.IsTyping = true;
			this.RecentlyTyping = true;
			this.FirstFrameTypingTime = Time.time;
			this.lastEventCode = KeyCode.None;
			Event.current = null;
		}
		// In the pre-game lobby with a refresh pending, the first non-empty legacy master server
		// host list is stored and refreshing stops.
		if (this.MyEncounterManager.IsInPreGame && this.isRefreshing && MasterServer.PollHostList().Length > 0)
		{
			this.isRefreshing = false;
			this.hostData = MasterServer.PollHostList();
		}
		// PauseMenuActive is reset whenever the main menu is closed in game, so the next menu
		// press can open a pause menu again.
		if (PLEncounterManager.Instance != null && !PLEncounterManager.Instance.IsInPreGame && !this.MainMenu.IsActive())
		{
			this.PauseMenuActive = false;
		}
		// Menu key order: cancel typing and discard the draft, else close the top menu if the user
		// may close it, else hide the tab menu, else open a pause menu in game. Each press does
		// only one of these.
		if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.menu))
		{
			if (this.IsTyping)
			{
				this.IsTyping = false;
				PLInGameUI.Instance.ForceChatTextAsDirty = true;
				this.CurrentChatText = string.Empty;
			}
			else if (this.MainMenu.GetActiveMenuCount() > 0 && this.MainMenu.GetTopActiveMenu().UserCanClose())
			{
				this.MainMenu.CloseActiveMenu();
			}
			else if (PLTabMenu.Instance != null && PLTabMenu.Instance.TabMenuActive)
			{
				PLTabMenu.Instance.TabMenuActive = false;
			}
			else if (!PLEncounterManager.Instance.IsInPreGame && !this.PauseMenuActive)
			{
				this.MainMenu.AddActiveMenu(new PLPauseMenu());
				this.PauseMenuActive = true;
			}
		}
		else if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.prev_menu))
		{
			if (PLTabMenu.Instance != null && PLTabMenu.Instance.TabMenuActive)
			{
				if (PLTabMenu.Instance.CurrentTabIndex == 0)
				{
					PLTabMenu.Instance.SetCrewPage(0);
				}
			}
			else if (PLStarmap.Instance.IsActive)
			{
				PLStarmap.Instance.IsActive = false;
			}
			else if (this.MainMenu.GetActiveMenuCount() > 0 && this.MainMenu.GetTopActiveMenu().UserCanClose())
			{
				this.MainMenu.CloseActiveMenu();
			}
		}
	}

	/// <summary>
	/// Keeps RecentlyTyping true for two LateUpdate frames after typing stops: the counter reaches
	/// 1 on the first and 2 on the second, when the flag clears. Any frame with typing active, or
	/// with the flag already clear, resets the counter to 0.
	/// </summary>
	private void LateUpdate()
	{
		if (!this.IsTyping && this.RecentlyTyping)
		{
			this.lateInputFrameCount++;
			if (this.lateInputFrameCount > 1)
			{
				this.RecentlyTyping = false;
			}
		}
		else
		{
			this.lateInputFrameCount = 0;
		}
	}

	private void DrawChat()
	{
	}

	private void OnGUI()
	{
		this.DrawChat();
	}

	public void JoinRoom(RoomInfo room)
	{
		this.JoinRoomByName(room.name);
	}

	/// <summary>
	/// IsInPreGame is cleared as soon as the join is requested, before Photon confirms it.
	/// OnPhotonJoinRoomFailed sets it back if the join fails.
	/// </summary>
	public void JoinRoomByName(string inName)
	{
		PhotonNetwork.JoinRoom(inName);
		this.MyEncounterManager.IsInPreGame = false;
	}

	/// <summary>
	/// Level 0 is ignored. The coroutine turns the Photon message queue back on about one second
	/// after the load is requested.
	/// </summary>
	public void LoadLevel(int scenarioID)
	{
		if (scenarioID != 0)
		{
			PhotonNetwork.LoadLevel(scenarioID);
			base.StartCoroutine(this.ReEnableMessageQueueAfterLoad());
		}
	}

	/// <summary>
	/// Waits three frames, 0.5 s, one frame, 0.5 s and one more frame, about one second plus five
	/// frames in all, then lets PUN dispatch incoming messages again.
	/// </summary>
	private IEnumerator ReEnableMessageQueueAfterLoad()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(0.5f);
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(0.5f);
		yield return new WaitForEndOfFrame();
		PhotonNetwork.isMessageQueueRunning = true;
		yield break;
	}

	/// <summary>
	/// Among sectors of the given visual type, it picks the one with the highest inner-loop count,
	/// based on a squared-distance threshold of 0.065 (about 0.255 units). The comparison is
	/// strict, so the first sector wins a tie. If no candidate counts above zero, the result is
	/// sector key 0.
	/// </summary>
	public int GetStartingPointForFaction(int inFactionID, ESectorVisualIndication inSectorType)
	{
		int result = -1;
		int num = 0;
		foreach (PLSectorInfo plsectorInfo in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
		{
			if (plsectorInfo != null && plsectorInfo.VisualIndication == inSectorType)
			{
				int num2 = 0;
				foreach (PLSectorInfo plsectorInfo2 in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
				{
					if (plsectorInfo != null && plsectorInfo.MySPI.Faction == inFactionID && Vector3.SqrMagnitude(plsectorInfo.Position - plsectorInfo2.Position) < 0.065f)
					{
						num2++;
					}
				}
				if (num2 > num)
				{
					result = plsectorInfo.ID;
					num = num2;
				}
			}
		}
		if (result != -1)
		{
			return result;
		}
		return 0;
	}

	/// <summary>
	/// Chooses the starting sector from the ship type. Types 1 and 5 search WD_START sectors for
	/// faction 2, types 2 and 6 search AOG_HUB for faction 1, and type 8 searches the first fluffy
	/// factory for faction 3. Every other value returns sector 0.
	/// </summary>
	public int MasterClientPickStartingSpotFromShipType(int inShipType)
	{
		switch (inShipType)
		{
		case 0:
		case 3:
		case 4:
		case 7:
		default:
			return 0;
		case 1:
		case 5:
			return this.GetStartingPointForFaction(2, ESectorVisualIndication.WD_START);
		case 2:
		case 6:
			return this.GetStartingPointForFaction(1, ESectorVisualIndication.AOG_HUB);
		case 8:
			return this.GetStartingPointForFaction(3, ESectorVisualIndication.FLUFFY_FACTORY_01);
		}
	}

	/// <summary>
	/// Checks each frame until the research locker inventory exists, then adds each saved atomizer
	/// item with a new ID from PawnInvItemIDCounter. If the locker never appears, the coroutine
	/// waits forever.
	/// </summary>
	private IEnumerator SafeAddAtomizerContents(SaveGameData inData)
	{
		while (PLServer.Instance.ResearchLockerInventory == null)
		{
			yield return new WaitForEndOfFrame();
		}
		foreach (PawnItemDataBlock pawnItemDataBlock in inData.AtomizerItems)
		{
			PLPawnInventoryBase researchLockerInventory = PLServer.Instance.ResearchLockerInventory;
			int pawnInvItemIDCounter = PLServer.Instance.PawnInvItemIDCounter;
			PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter + 1;
			researchLockerInventory.UpdateItem(pawnInvItemIDCounter, (int)pawnItemDataBlock.ItemType, pawnItemDataBlock.SubType, pawnItemDataBlock.Level, -1);
		}
		yield break;
	}

	/// <summary>
	/// Restores saved faction AI spread settings once the galaxy, its sectors and its factions all
	/// exist, checking each frame. Every saved entry whose ID matches a faction is applied, so with
	/// duplicate IDs the last one wins.
	/// </summary>
	private IEnumerator LateSetupFactionData(SaveGameData inData)
	{
		while (PLGlobal.Instance.Galaxy == null)
		{
			yield return new WaitForEndOfFrame();
		}
		while (PLGlobal.Instance.Galaxy.AllSectorInfos.Count == 0)
		{
			yield return new WaitForEndOfFrame();
		}
		while (PLGlobal.Instance.Galaxy.AllFactions.Count == 0)
		{
			yield return new WaitForEndOfFrame();
		}
		foreach (PLFactionInfo plfactionInfo in PLGlobal.Instance.Galaxy.AllFactions)
		{
			if (plfactionInfo != null)
			{
				int num = 0;
				while (num < inData.FactionData.Length)
				{
					if (inData.FactionData[num].ID == plfactionInfo.FactionID)
					{
						plfactionInfo.FactionAI_Continuous_GalaxySpreadFactor = inData.FactionData[num].Continuous_GalaxySpreadFactor;
						plfactionInfo.FactionAI_Continuous_GalaxySpreadLimit = inData.FactionData[num].Continuous_GalaxySpreadLimit;
					}
					num++;
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Waits two frames, then copies saved talent and research state into PLServer. The six
	/// material slots are copied by index, so the save must hold at least six.
	/// </summary>
	private IEnumerator LateSetupServerResearchSettings(SaveGameData inData)
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		PLServer.Instance.TalentLockedStatus = inData.TalentLockedStatus;
		PLServer.Instance.JumpsNeededToResearchTalent = inData.JumpsNeededToResearchTalent;
		PLServer.Instance.TalentToResearch = inData.TalentToResearch;
		PLServer.Instance.ResearchMaterials[0] = inData.ResearchMaterials[0];
		PLServer.Instance.ResearchMaterials[1] = inData.ResearchMaterials[1];
		PLServer.Instance.ResearchMaterials[2] = inData.ResearchMaterials[2];
		PLServer.Instance.ResearchMaterials[3] = inData.ResearchMaterials[3];
		PLServer.Instance.ResearchMaterials[4] = inData.ResearchMaterials[4];
		PLServer.Instance.ResearchMaterials[5] = inData.ResearchMaterials[5];
		yield break;
	}

	/// <summary>
	/// Lists the views GameOver leaves enabled: the server's, each class info's, and each player
	/// that has picked a class or is not a bot. The list is empty when PLServer is missing.
	/// </summary>
	private List<PhotonView> GetPhotonViewsToKeepEnabledDuringReset()
	{
		List<PhotonView> list = new List<PhotonView>();
		if (PLServer.Instance != null)
		{
			list.Add(PLServer.Instance.photonView);
			foreach (PLServerClassInfo plserverClassInfo in PLServer.Instance.ClassInfos)
			{
				if (plserverClassInfo != null)
				{
					list.Add(plserverClassInfo.photonView);
				}
			}
			foreach (PLPlayer plplayer in PLServer.Instance.AllPlayers)
			{
				if (plplayer != null && (plplayer.GetClassID() != -1 || !plplayer.IsBot))
				{
					list.Add(plplayer.photonView);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Host-side startup. It creates or reuses the server objects, seeds the galaxy from scratch or
	/// from inData, picks the starting hub and spawns the player ship. It then waits until the
	/// local player has loaded that hub before ending the warp and entering the game, checking once
	/// a second for up to 45 rounds while connected. inData is null for a new game (notFromSaveFile
	/// true) and must be set otherwise.
	/// </summary>
	public IEnumerator ServerWaitForHubIDAndLoadLevel(bool isReset, bool notFromSaveFile, SaveGameData inData, bool ironmanMode)
	{
		PLLoader.Instance.IsWaitingOnNetwork = true;
		yield return new WaitForSeconds(0.6f);
		int loops = 0;
		int maxLoops = 45;
		bool startedAsyncLevelLoad = false;
		Debug.Log("ServerWaitForHubIDAndLoadLevel");
		while (loops < maxLoops && PhotonNetwork.connected)
		{
			PLLoader.Instance.IsWaitingOnNetwork = true;
			if (PhotonNetwork.isMasterClient)
			{
				// This block runs once. Later rounds only wait for the local load to finish.
				if (!startedAsyncLevelLoad)
				{
					startedAsyncLevelLoad = true;
					// On a reset the existing PLServer and class infos stay. Otherwise the server
					// and one class info for each class ID 0-4 are created over the network and
					// kept across level loads.
					if (!isReset)
					{
						GameObject gameObject = PhotonNetwork.Instantiate("NetworkPrefabs/PLServer", Vector3.zero, Quaternion.identity, 0, null);
						PLServer.Instance = gameObject.GetComponent<PLServer>();
						UnityEngine.Object.DontDestroyOnLoad(PLServer.Instance.gameObject);
						for (int i = 0; i < 5; i++)
						{
							GameObject gameObject2 = PhotonNetwork.Instantiate("NetworkPrefabs/ServerClassInfo", Vector3.zero, Quaternion.identity, 0, null);
							PLServerClassInfo component = gameObject2.GetComponent<PLServerClassInfo>();
							component.ClassID = i;
							PLServer.Instance.ClassInfos.Add(component);
							UnityEngine.Object.DontDestroyOnLoad(component.gameObject);
						}
					}
					PLServer.Instance.IronmanModeIsActive = ironmanMode;
					PLServer.Instance.AllPDAs.Clear();
					// New game: a fresh random seed in 0-49,999,999, and the five stored AI
					// priorities are cleared. From a save: the seed, crew economy, chaos and ship
					// ID counter are restored here, before the galaxy is built from them.
					if (notFromSaveFile)
					{
						PLGlobal.Instance.LastLoadedFromMainSaveFileAIData = null;
						PLServer.Instance.GalaxySeed = UnityEngine.Random.Range(0, 50000000);
						for (int j = 0; j < 5; j++)
						{
							PLServer.Instance.PreviouslySetupAIPriorities[j] = null;
						}
					}
					else
					{
						PLGlobal.Instance.LastLoadedFromMainSaveFileAIData = inData.AIData;
						PLServer.Instance.GalaxySeed = inData.GalaxySeed;
						PLServer.Instance.CurrentCrewCredits = inData.CrewCredits;
						PLServer.Instance.CurrentCrewLevel = inData.CrewLevel;
						PLServer.Instance.CurrentCrewXP = inData.CrewXP;
						PLServer.Instance.ChaosLevel = inData.ChaosLevel;
						PLServer.Instance.ActiveChaosEvents = inData.ActiveChaosEvents;
						PLServer.Instance.SetProcessedChaosLevel(inData.ChaosLevel);
						PLServer.ServerSpaceTargetIDCounter = inData.ServerShipIDCounter;
						PLServer.Instance.AlreadyAttemptedToStartPickupMissionID.Clear();
						PLServer.Instance.AlreadyAttemptedToStartPickupMissionID.AddRange(inData.AlreadyAttemptedToStartPickupMissionID);
						foreach (PDADataBlock pdadataBlock in inData.PDAs)
						{
							PLPersistantDialogueActor plpersistantDialogueActor = null;
							PLPersistantDialogueActorNPC plpersistantDialogueActorNPC = null;
							PLPersistantDialogueActorShip plpersistantDialogueActorShip = null;
							// Saved dialogue actor types: 0 becomes an NPC actor and 1 a ship
							// actor. Any other type is skipped.
							switch (pdadataBlock.Type)
							{
							case 0:
								plpersistantDialogueActorNPC = new PLPersistantDialogueActorNPC();
								plpersistantDialogueActor = plpersistantDialogueActorNPC;
								plpersistantDialogueActorNPC.DialogueActorID = pdadataBlock.ActorID;
								plpersistantDialogueActorNPC.NPCName = pdadataBlock.NPCName;
								break;
							case 1:
								plpersistantDialogueActorShip = new PLPersistantDialogueActorShip();
								plpersistantDialogueActor = plpersistantDialogueActorShip;
								plpersistantDialogueActorShip.DialogueActorID = pdadataBlock.ActorID;
								plpersistantDialogueActorShip.ShipName = pdadataBlock.ShipName;
								plpersistantDialogueActorShip.SpecialActionCompleted = pdadataBlock.SpecialActionCompleted;
								plpersistantDialogueActorShip.LinesToShowPercent.Clear();
								plpersistantDialogueActorShip.LinesToShowPercent.AddRange(pdadataBlock.LinesToShowPercent);
								break;
							}
							if (plpersistantDialogueActor != null)
							{
								plpersistantDialogueActor.Hostile = pdadataBlock.Hostile;
								plpersistantDialogueActor.LinesAleradyDisplayed.Clear();
								plpersistantDialogueActor.LinesAleradyDisplayed.AddRange(pdadataBlock.LinesAlreadyDisplayed);
								PLServer.Instance.AllPDAs.Add(plpersistantDialogueActor);
							}
						}
						// Research settings, faction data and atomizer contents are applied later
						// by coroutines that wait a few frames or until their targets exist.
						base.StartCoroutine(this.LateSetupServerResearchSettings(inData));
						base.StartCoroutine(this.LateSetupFactionData(inData));
						base.StartCoroutine(this.SafeAddAtomizerContents(inData));
						// Class lockers are filled only for class indices that have a class info.
						// Each is marked with SetCreatedStartingItems(true) before its saved items
						// are added with new IDs.
						for (int k = 0; k < 5; k++)
						{
							if (PLServer.Instance.ClassInfos.Count > k)
							{
								PLServer.Instance.ClassInfos[k].SetCreatedStartingItems(true);
								foreach (PawnItemDataBlock pawnItemDataBlock in inData.LockerInventories[k])
								{
									PLPawnInventoryBase classLockerInventory = PLServer.Instance.ClassInfos[k].ClassLockerInventory;
									int pawnInvItemIDCounter = PLServer.Instance.PawnInvItemIDCounter;
									PLServer.Instance.PawnInvItemIDCounter = pawnInvItemIDCounter + 1;
									classLockerInventory.UpdateItem(pawnInvItemIDCounter, (int)pawnItemDataBlock.ItemType, pawnItemDataBlock.SubType, pawnItemDataBlock.Level, -1);
								}
							}
						}
						// Each saved mission becomes a pickup or basic mission, created over the
						// network and kept across loads. For a pickup mission still open, its
						// long-range dialogue is recreated when a matching definition exists.
						foreach (MissionDataBlock missionDataBlock in inData.MissionDataBlocks)
						{
							GameObject gameObject3;
							if (missionDataBlock.IsPickupMission)
							{
								gameObject3 = PhotonNetwork.Instantiate("NetworkPrefabs/Missions/PickupMission", Vector3.zero, Quaternion.identity, 0, null);
								foreach (PickupMissionData pickupMissionData in PLCampaignIO.Instance.GetAllPickupMissionData())
								{
									if (pickupMissionData.MissionID == missionDataBlock.MissionID && !missionDataBlock.Ended && !missionDataBlock.Abandoned)
									{
										PLServer.CreatePickupMissionDialogueIfNecessary(pickupMissionData.LongRangeDialogueActorID, pickupMissionData.MissionID);
										break;
									}
								}
								PLPickupMissionBase component2 = gameObject3.GetComponent<PLPickupMissionBase>();
								component2.RanStartRewards = missionDataBlock.RanStartRewards;
							}
							else
							{
								gameObject3 = PhotonNetwork.Instantiate("NetworkPrefabs/Missions/BasicMission", Vector3.zero, Quaternion.identity, 0, null);
							}
							PLMissionBase component3 = gameObject3.GetComponent<PLMissionBase>();
							component3.MissionTypeID = missionDataBlock.MissionID;
							component3.Abandoned = missionDataBlock.Abandoned;
							component3.Ended = missionDataBlock.Ended;
							// Objectives count as completed exactly when the mission had ended.
							component3.m_ObjectivesAreCompleted = missionDataBlock.Ended;
							component3.MyData = missionDataBlock;
							UnityEngine.Object.DontDestroyOnLoad(gameObject3);
						}
					}
					PLServer.Instance.LatestSaveGameData = inData;
					// The seed is applied on this client first, then sent to the rest, because the
					// RPC target Others leaves out this client.
					PLServer.Instance.SetGalaxySeed(PLServer.Instance.GalaxySeed, null);
					PLServer.Instance.photonView.RPC("SetGalaxySeed", PhotonTargets.Others, new object[]
					{
						PLServer.Instance.GalaxySeed
					});
					PLServer.Instance.ServerSetGalaxyFromFile(PLServer.Instance.GalaxySeed, inData);
					int newHubID = -1;
					// A save resumes at its stored sector. A new game asks
					// MasterClientPickStartingSpotFromShipType.
					if (inData != null)
					{
						newHubID = inData.CurrentSectorID;
					}
					else
					{
						newHubID = this.MasterClientPickStartingSpotFromShipType(Instance.SelectedShipTypeID);
					}
					if (PLSaveGameIO.Instance != null)
					{
						PLSaveGameIO.Instance.OnNewGameStarted();
					}
					PLServer.Instance.SetCurrentHubID(newHubID);
					PLEncounterManager.Instance.OnNewSector(newHubID);
					// One second passes between entering the hub and spawning the ship.
					yield return new WaitForSeconds(1f);
					if (notFromSaveFile)
					{
						PLServer.Instance.SpawnPlayerShip();
					}
					else
					{
						PLServer.Instance.SpawnPlayerShipFromSaveData(inData);
					}
					if (PLEncounterManager.Instance.PlayerShip != null)
					{
						// Each team-0 player records the new ship as StartingShip.
						foreach (PLPlayer plplayer in PLServer.Instance.AllPlayers)
						{
							if (plplayer != null && plplayer.TeamID == 0)
							{
								plplayer.StartingShip = PLEncounterManager.Instance.PlayerShip;
							}
						}
					}
					if (!isReset)
					{
						PLServer.Instance.photonView.RPC("LoginMessage", PhotonTargets.All, new object[]
						{
							PhotonNetwork.player,
							PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("PlayerName")
						});
					}
				}
				// Finish condition: the local player reports it has loaded the current hub and an
				// encounter instance exists. The warp then ends, the loader is released and the
				// game is entered.
				if (startedAsyncLevelLoad && Instance.LocalPlayer != null && Instance.LocalPlayer.LoadedHubID == PLServer.Instance.GetCurrentHubID() && PLEncounterManager.Instance.GetCPEI() != null)
				{
					PLEncounterManager.Instance.GetCPEI().OnEndWarp();
					PLLoader.Instance.IsWaitingOnNetwork = false;
					PLGlobal.Instance.EnterNewGame();
					break;
				}
			}
			else
			{
				// Rounds spent as a non-master client log which connection condition is missing.
				if (!PhotonNetwork.isMasterClient)
				{
					Debug.Log("890fV: Not masterclient!");
				}
				if (!PhotonNetwork.connectedAndReady)
				{
					Debug.Log("890fV: Not connectedAndReady!");
				}
				if (!PhotonNetwork.inRoom)
				{
					Debug.Log("890fV: Not inRoom!");
				}
				loops++;
			}
			yield return new WaitForSeconds(1f);
			loops++;
		}
		// Running out of rounds while still in a room forces a leave. Losing the connection ends
		// the loop without this.
		if (loops == maxLoops && PhotonNetwork.inRoom)
		{
			this.OnLeaveGame(true);
		}
		yield break;
	}

	/// <summary>
	/// Checks every 0.5 s for up to 10 rounds (5 s). It stops early once this client is master and
	/// the loader has not finished loading, and in either case clears IsWaitingOnNetwork.
	/// </summary>
	public IEnumerator ServerWaitForNetwork()
	{
		int num;
		for (int i = 0; i < 10; i = num + 1)
		{
			yield return new WaitForSeconds(0.5f);
			if (PhotonNetwork.isMasterClient && !PLLoader.Instance.IsLoaded)
			{
				break;
			}
			num = i;
		}
		PLLoader.Instance.IsWaitingOnNetwork = false;
		yield break;
	}

	/// <summary>
	/// PUN callback for a failed join. It reports the failure and puts the client back in the
	/// pre-game lobby, undoing what JoinRoomByName set.
	/// </summary>
	private void OnPhotonJoinRoomFailed()
	{
		PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLErrorMessageMenu("Failed to join crew! It cannot be found or is currently full!"));
		PLEncounterManager.Instance.IsInPreGame = true;
	}

	/// <summary>
	/// Logs the cause, then shows the reconnect menu unless offline or already showing it.
	/// </summary>
	private void OnFailedToConnectToPhoton(DisconnectCause cause)
	{
		Debug.Log("OnFailedToConnectToPhoton: " + cause.ToString());
		if (!PhotonNetwork.offlineMode && !PLNetworkManager.Instance.MainMenu.ContainsActiveMenuOfType(typeof(PLPhotonReconnectMenu)))
		{
			PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLPhotonReconnectMenu());
		}
	}

	/// <summary>
	/// Same handling as a failed join, with a message about the crew name.
	/// </summary>
	private void OnPhotonCreateRoomFailed()
	{
		PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLErrorMessageMenu("Failed to create crew! Name was probably already taken!"));
		PLEncounterManager.Instance.IsInPreGame = true;
	}

	/// <summary>
	/// True when at least five other team-0 players have a lower player ID than the local player,
	/// so the local player would be sixth or later in ID order. Example: team-0 IDs 1, 2, 3, 5 and
	/// 6 with local ID 8 give 5, so true. False with no local player; with no PLServer the count
	/// stays 0.
	/// </summary>
	private bool ShouldDisconnectDueToFullGame()
	{
		if (PLNetworkManager.Instance.LocalPlayer != null)
		{
			int num = 0;
			if (PLServer.Instance != null)
			{
				using (List<PLPlayer>.Enumerator enumerator = PLServer.Instance.AllPlayers.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						PLPlayer plplayer = enumerator.Current;
						if (plplayer != null && plplayer != PLNetworkManager.Instance.LocalPlayer && plplayer.TeamID == 0 && plplayer.GetPlayerID() < PLNetworkManager.Instance.LocalPlayer.GetPlayerID())
						{
							num++;
						}
					}
				}
			}
			if (num >= 5)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Client-side join handshake with the master client, checked every 0.1 s for up to 750 rounds
	/// (about 75 s). Each step runs once, in order: ask for the current hub; when hub, seed, ship
	/// and stats are known, send the login message; when the ship's components have updated, ask
	/// for the starmap; when the starmap has arrived and the galaxy exists, ask for the warp
	/// destination; when the local player reports a loaded hub, finish.
	/// </summary>
	public IEnumerator ClientWaitForHubIDAndLoadLevel(bool isReset)
	{
		int loops = 0;
		int maxLoops = 750;
		bool askedForCurrentHubID = false;
		bool sentLoginMessage = false;
		bool sentStarmapRequest = false;
		bool startedToASyncLoadLevel = false;
		while (loops < maxLoops)
		{
			PLLoader.Instance.IsWaitingOnNetwork = true;
			if (PLServer.Instance != null)
			{
				if (!askedForCurrentHubID)
				{
					askedForCurrentHubID = true;
					// The hub is set to -1 before asking, so the checks below wait until the
					// master's reply changes it from -1.
					PLServer.Instance.SetCurrentHubID(-1);
					PLServer.Instance.photonView.RPC("ServerSendClientCurrentSectorID", PhotonTargets.MasterClient, new object[0]);
				}
				if (PLServer.Instance.GetCurrentHubID() != -1 && PLServer.Instance.GalaxySeed != -1 && PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.MyStats != null)
				{
					if (!sentLoginMessage)
					{
						sentLoginMessage = true;
						if (!isReset)
						{
							PLServer.Instance.photonView.RPC("LoginMessage", PhotonTargets.All, new object[]
							{
								PhotonNetwork.player,
								PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("PlayerName")
							});
						}
					}
					if (PLEncounterManager.Instance.PlayerShip.MyStats.HasUpdatedComponents)
					{
						if (!sentStarmapRequest)
						{
							sentStarmapRequest = true;
							PLServer.Instance.photonView.RPC("ServerSendClientStarmap", PhotonTargets.MasterClient, new object[0]);
						}
						if (!startedToASyncLoadLevel && PLServer.Instance.ClientHasStarmap && PLGlobal.Instance.Galaxy != null && PLServer.Instance.GetCurrentHubID() != -1)
						{
							startedToASyncLoadLevel = true;
							PLServer.Instance.photonView.RPC("ServerSendClientWarpDestination", PhotonTargets.MasterClient, new object[0]);
						}
						if (startedToASyncLoadLevel && Instance.LocalPlayer != null && Instance.LocalPlayer.LoadedHubID != -1)
						{
							if (PLEncounterManager.Instance.GetCPEI() != null)
							{
								// If the ship is still warping, the client asks the master to
								// resend its warp status and leaves the loop without entering the
								// game itself. Otherwise it ends the warp and enters the game.
								if (PLEncounterManager.Instance.PlayerShip.InWarp)
								{
									if (Instance.IsInternalBuild)
									{
										Debug.Log("SendClientCurrentWarpStatus");
									}
									PLServer.Instance.photonView.RPC("SendClientCurrentWarpStatus", PhotonTargets.MasterClient, new object[0]);
								}
								else
								{
									if (Instance.IsInternalBuild)
									{
										Debug.Log("EnterNewGame");
									}
									PLEncounterManager.Instance.GetCPEI().OnEndWarp();
									PLLoader.Instance.IsWaitingOnNetwork = false;
									PLGlobal.Instance.EnterNewGame();
								}
								break;
							}
							if (Instance.IsInternalBuild)
							{
								Debug.Log("PLEncounterManager.Instance.GetCPEI() == null");
							}
						}
					}
				}
			}
			// Being outside the room aborts at once by setting loops to the limit, which leads to
			// the same forced leave as a timeout.
			if (PhotonNetwork.room == null || !PhotonNetwork.room.isLocalClientInside)
			{
				loops = maxLoops;
				break;
			}
			yield return new WaitForSeconds(0.1f);
			loops++;
		}
		if (loops >= maxLoops)
		{
			PLLoader.Instance.IsWaitingOnNetwork = false;
			this.OnLeaveGame(true);
		}
		yield break;
	}

	/// <summary>
	/// Ends the current session. With backToMainMenu true it leaves the room and loads the menu
	/// level; with false the room stays and the galaxy is cleared for a reset. Ship network objects
	/// are destroyed only on the master client. This client's other owned views are disabled,
	/// except those GetPhotonViewsToKeepEnabledDuringReset lists.
	/// </summary>
	public void GameOver(bool backToMainMenu)
	{
		Debug.Log("GameOver");
		PLMusic.Instance.StopCurrentMusic();
		// Wwise StopAll is called only when PLMusic reports the library call is usable.
		if (PLMusic.IsWWiseLibCallSuccessful())
		{
			AkSoundEngine.StopAll();
		}
		PLMusic.Instance.PlayMusic("titlemenu_ui_ambience", false, false);
		PLGlobal.Instance.SetBottomInfo(string.Empty, string.Empty);
		PLInGameUI.Instance.ForceChatTextAsDirty = true;
		if (PhotonNetwork.isMasterClient)
		{
			using (Dictionary<int, PLShipInfoBase>.ValueCollection.Enumerator enumerator = PLEncounterManager.Instance.AllShips.Values.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PLShipInfoBase plshipInfoBase = enumerator.Current;
					if (plshipInfoBase != null && plshipInfoBase.photonView != null)
					{
						// AboutToBeDestroyed runs before the network destroy.
						plshipInfoBase.AboutToBeDestroyed();
						PhotonNetwork.Destroy(plshipInfoBase.photonView);
					}
				}
			}
		}
		PhotonView[] array = UnityEngine.Object.FindObjectsOfType<PhotonView>();
		List<PhotonView> photonViewsToKeepEnabledDuringReset = this.GetPhotonViewsToKeepEnabledDuringReset();
		foreach (PhotonView photonView in array)
		{
			if (photonView.isMine && !photonViewsToKeepEnabledDuringReset.Contains(photonView))
			{
				photonView.enabled = false;
			}
		}
		if (PLServer.Instance != null)
		{
			PLServer.Instance.OnGameOver(backToMainMenu);
		}
		PLSaveGameIO.Instance.ResetSaveGameFileName();
		PLLoader.Instance.IsWaitingOnNetwork = false;
		if (PLEncounterManager.Instance.GetCurrentPersistantEncounterInstance() != null)
		{
			PLEncounterManager.Instance.GetCurrentPersistantEncounterInstance().PlayerLeave();
		}
		if (backToMainMenu)
		{
			if (PhotonNetwork.isNonMasterClientInRoom || PhotonNetwork.isMasterClient)
			{
				PhotonNetwork.LeaveRoom();
			}
			// -1 means no local player ID, the same as the field's starting value.
			this.LocalPlayerID = -1;
		}
		PLBottomRightMenu.ClearMenuItems();
		// These per-session counters and shared lists are cleared on both paths. NumNukes ends at
		// 0 here, although the field starts at 1.
		this.NumJumps = 0;
		this.NumNukes = 0;
		this.NumEnemiesDestroyed = 0;
		this.AllPawnInventories.Clear();
		PLClonedScreen.AllClonedScreens.Clear();
		PLTeleportationLocationInstance.ClearAllTLIs();
		PLEncounterManager.Instance.ResetGalaxy();
		PLGlobal.Instance.Galaxy.ClearSectors();
		PLStarmap.Instance.ClearStarmap();
		PLMissionObjective.ClearObjectives();
		this.ShipLogText.Clear();
		// The menu path clears the console. The reset path instead logs a marker and restarts the
		// game timer.
		if (backToMainMenu)
		{
			this.ConsoleText.Clear();
			this.LoadLevel(PLGlobal.MainMenuLevelID);
			this.MainMenu.Open();
			this.MainMenu.MainMenuEnabled = true;
		}
		else
		{
			this.ConsoleText.Insert(0, "--- GALAXY RESET ---");
			this.Stats_GameStartTime = Time.realtimeSinceStartup;
		}
	}

	/// <summary>
	/// Leaves the game after the delay as a normal, not forced, leave, then closes every menu.
	/// </summary>
	public IEnumerator DelayedLeaveGame(float inDelay)
	{
		yield return new WaitForSeconds(inDelay);
		PLNetworkManager.Instance.OnLeaveGame(false);
		PLNetworkManager.Instance.MainMenu.CloseAllActiveMenus();
		yield break;
	}

	/// <summary>
	/// Every leave path ends here. A master client leaving by choice sends SendGameOver(true) to
	/// the others and starts PLServer's ServerWaitForClientsToLeaveGame coroutine. A forced leave,
	/// a non-master leave, or a master with no PLServer calls GameOver(true) at once.
	/// Stats_GameEndTime holds the session length in seconds, not a timestamp.
	/// </summary>
	public void OnLeaveGame(bool forceLeaveGame = false)
	{
		Debug.Log("OnLeaveGame");
		this.Stats_GameEndTime = Time.realtimeSinceStartup - this.Stats_GameStartTime;
		this.SendStatEvent("LeaveGame", this.Stats_GameEndTime.ToString("0.00"), true);
		if (PhotonNetwork.isMasterClient && !forceLeaveGame)
		{
			this.SendStatEvent("HostLeaveGame", (Time.realtimeSinceStartup - this.Stats_GameStartTime).ToString("0.00"), true);
			if (PLServer.Instance != null)
			{
				PLServer.Instance.photonView.RPC("SendGameOver", PhotonTargets.Others, new object[]
				{
					true
				});
				PLServer.Instance.StartCoroutine("ServerWaitForClientsToLeaveGame");
			}
			else
			{
				PLNetworkManager.Instance.GameOver(true);
			}
		}
		else
		{
			PLNetworkManager.Instance.GameOver(true);
		}
	}

	/// <summary>
	/// Menus close for everyone. Only non-master clients start the join handshake, since the host
	/// path begins at OnServerCreatedRoom. The coroutine is started by name with argument false,
	/// meaning it is not a reset.
	/// </summary>
	private void OnJoinedRoom()
	{
		Debug.Log("OnJoinedRoom");
		this.MainMenu.CloseAllActiveMenus();
		PLNetworkManager.Instance.Stats_GameStartTime = Time.realtimeSinceStartup;
		this.TimeSincePlayerJoinedGame = 0f;
		if (!PhotonNetwork.isMasterClient)
		{
			PLEncounterManager.Instance.IsInPreGame = false;
			this.MainMenu.CloseAllActiveMenus();
			base.StartCoroutine("ClientWaitForHubIDAndLoadLevel", false);
		}
	}

	/// <summary>
	/// Logs peer statistics. Then, if online with no error menu showing, a non-master client leaves
	/// and shows a host-dropped message one second later. The master client only logs.
	/// </summary>
	private void OnConnectionFail(DisconnectCause cause)
	{
		Debug.Log("OnConnectionFail: " + cause.ToString());
		if (PhotonNetwork.networkingPeer != null)
		{
			Debug.Log("ResentReliableCommands:" + PhotonNetwork.networkingPeer.ResentReliableCommands.ToString());
			Debug.Log("QuickResendAttempts:" + PhotonNetwork.networkingPeer.QuickResendAttempts.ToString());
			Debug.Log("QueuedIncomingCommands:" + PhotonNetwork.networkingPeer.QueuedIncomingCommands.ToString());
			Debug.Log("QueuedOutgoingCommands:" + PhotonNetwork.networkingPeer.QueuedOutgoingCommands.ToString());
			Debug.Log("PacketLossByCrc:" + PhotonNetwork.networkingPeer.PacketLossByCrc.ToString());
			Debug.Log("TrafficStatsGameLevel.LongestDeltaBetweenDispatching:" + this.LongestDeltaBetweenDispatching.ToString());
			Debug.Log("TrafficStatsGameLevel.LongestDeltaBetweenSending:" + this.LongestDeltaBetweenSending.ToString());
			Debug.Log("TrafficStatsGameLevel.LongestOpResponseCallback:" + this.LongestOpResponseCallback.ToString());
			Debug.Log("TrafficStatsGameLevel.LongestOpResponseCallbackOpCode:" + this.LongestOpResponseCallbackOpCode.ToString());
		}
		if (!PhotonNetwork.offlineMode && !this.MainMenu.ContainsActiveMenuOfType(typeof(PLErrorMessageMenu)))
		{
			if (!PhotonNetwork.isMasterClient)
			{
				this.OnLeaveGame(true);
				base.StartCoroutine(this.AddErrorMsgMenu("Connection Failure. Host might have dropped game!", 1f));
			}
		}
	}

	/// <summary>
	/// On any master switch while online, and with no error menu showing, this client leaves and
	/// shows the same host-dropped message.
	/// </summary>
	private void OnMasterClientSwitched(PhotonPlayer newMasterClient)
	{
		Debug.Log("OnMasterClientSwitched");
		if (!PhotonNetwork.offlineMode && !this.MainMenu.ContainsActiveMenuOfType(typeof(PLErrorMessageMenu)))
		{
			this.OnLeaveGame(true);
			base.StartCoroutine(this.AddErrorMsgMenu("Connection Failure. Host might have dropped game!", 1f));
		}
	}

	/// <summary>
	/// Logs the same statistics as OnConnectionFail, then shows the reconnect prompt unless offline
	/// or already showing it.
	/// </summary>
	private void OnDisconnectedFromPhoton()
	{
		Debug.Log("OnDisconnectedFromPhoton");
		if (PhotonNetwork.networkingPeer != null)
		{
			Debug.Log("ResentReliableCommands:" + PhotonNetwork.networkingPeer.ResentReliableCommands.ToString());
			Debug.Log("QuickResendAttempts:" + PhotonNetwork.networkingPeer.QuickResendAttempts.ToString());
			Debug.Log("QueuedIncomingCommands:" + PhotonNetwork.networkingPeer.QueuedIncomingCommands.ToString());
			Debug.Log("QueuedOutgoingCommands:" + PhotonNetwork.networkingPeer.QueuedOutgoingCommands.ToString());
			Debug.Log("PacketLossByCrc:" + PhotonNetwork.networkingPeer.PacketLossByCrc.ToString());
			Debug.Log("TrafficStatsGameLevel.LongestDeltaBetweenDispatching:" + this.LongestDeltaBetweenDispatching.ToString());
			Debug.Log("TrafficStatsGameLevel.LongestDeltaBetweenSending:" + this.LongestDeltaBetweenSending.ToString());
			Debug.Log("TrafficStatsGameLevel.LongestOpResponseCallback:" + this.LongestOpResponseCallback.ToString());
			Debug.Log("TrafficStatsGameLevel.LongestOpResponseCallbackOpCode:" + this.LongestOpResponseCallbackOpCode.ToString());
		}
		if (!PhotonNetwork.offlineMode && !this.MainMenu.ContainsActiveMenuOfType(typeof(PLPhotonReconnectMenu)))
		{
			this.MainMenu.AddActiveMenu(new PLPhotonReconnectMenu());
		}
	}

	/// <summary>
	/// When a player joins during a warp, the master sends the warp target's starmap data and
	/// position to all other clients, not only the new one. On the master, LastPlayerConnectedTime
	/// is stamped in either case.
	/// </summary>
	private void OnPhotonPlayerConnected(PhotonPlayer photonPlayer)
	{
		if (PhotonNetwork.isMasterClient)
		{
			if (PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.InWarp && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(PLEncounterManager.Instance.PlayerShip.WarpTargetID))
			{
				PLSectorInfo plsectorInfo = PLGlobal.Instance.Galaxy.AllSectorInfos[PLEncounterManager.Instance.PlayerShip.WarpTargetID];
				PLServer.Instance.photonView.RPC("ClientInitialGetSectorData", PhotonTargets.Others, new object[]
				{
					PLServer.StarmapDataFromSector(plsectorInfo),
					plsectorInfo.Position
				});
			}
			this.LastPlayerConnectedTime = Time.time;
		}
	}

	/// <summary>
	/// Master only: finds the PLPlayer owned by the leaving PhotonPlayer and removes it. A player
	/// with no match is ignored.
	/// </summary>
	private void OnPhotonPlayerDisconnected(PhotonPlayer photonPlayer)
	{
		if (PhotonNetwork.isMasterClient)
		{
			PLPlayer plplayer = null;
			using (List<PLPlayer>.Enumerator enumerator = PLServer.Instance.AllPlayers.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PLPlayer plplayer2 = enumerator.Current;
					if (plplayer2 != null && plplayer2.GetPhotonPlayer() == photonPlayer)
					{
						plplayer = plplayer2;
						break;
					}
				}
			}
			if (plplayer != null)
			{
				PLServer.Instance.RemovePlayer(plplayer);
			}
		}
	}

	/// <summary>
	/// Host entry point for a new game. It starts ServerWaitForHubIDAndLoadLevel as not a reset,
	/// not from a save and with no data, and leaves the pre-game lobby.
	/// </summary>
	public void OnServerCreatedRoom(bool ironmanMode)
	{
		base.StartCoroutine(this.ServerWaitForHubIDAndLoadLevel(false, true, null, ironmanMode));
		this.MainMenu.CloseAllActiveMenus();
		PLEncounterManager.Instance.IsInPreGame = false;
		Debug.Log("OnCreatedRoom");
		Debug.Log("Server initialized");
		PLNetworkManager.Instance.Stats_GameStartTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Same as OnServerCreatedRoom but resumes from inSaveData and takes ironman mode from the
	/// save; inSaveData must not be null.
	/// </summary>
	public void OnServerCreatedRoomFromSaveInfo(SaveGameData inSaveData)
	{
		base.StartCoroutine(this.ServerWaitForHubIDAndLoadLevel(false, false, inSaveData, inSaveData.IronmanMode));
		this.MainMenu.CloseAllActiveMenus();
		PLEncounterManager.Instance.IsInPreGame = false;
		Debug.Log("OnCreatedRoom");
		Debug.Log("Server initialized");
		PLNetworkManager.Instance.Stats_GameStartTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Endless join-and-leave test loop started by "/tsunittest". Each tick lasts 2-4 s, and all
	/// three counters count ticks, not seconds, though the thresholds read like seconds. After the
	/// first five ticks it reconnects after more than five disconnected ticks and leaves a room it
	/// has loaded with a 1-in-100 chance per tick. It also leaves if loading takes over 30 ticks,
	/// and joins or creates a room when loaded with none.
	/// </summary>
	private IEnumerator RunTeamSpeakUnitTest()
	{
		float timeLoading = 0f;
		float timeDisconnectedPhoton = 0f;
		float timeSinceCreatedOrJoinedGame = 0f;
		while (Application.isPlaying)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 4f));
			timeSinceCreatedOrJoinedGame += 1f;
			Debug.Log("RunTeamSpeakUnitTest: " + DateTime.Now.ToShortTimeString());
			Debug.Log("timeLoading: " + timeLoading.ToString());
			Debug.Log("timeDisconnectedPhoton: " + timeDisconnectedPhoton.ToString());
			Debug.Log("timeSinceCreatedOrJoinedGame: " + timeSinceCreatedOrJoinedGame.ToString());
			if (timeSinceCreatedOrJoinedGame < 5f)
			{
				Debug.Log("timeSinceCreatedOrJoinedGame < 5f: continue");
			}
			else
			{
				bool createGameNow = false;
				// C# does not allow yield return inside a try block that has a catch clause. The
				// checks are therefore wrapped here, and the code below that yields depends on the
				// createGameNow flag.
				try
				{
					if (!PhotonNetwork.connected || (this.MainMenu.GetActiveMenuCount() > 0 && this.MainMenu.GetTopActiveMenu().GetType() == typeof(PLPhotonReconnectMenu)))
					{
						timeDisconnectedPhoton += 1f;
						if (timeDisconnectedPhoton > 5f)
						{
							timeDisconnectedPhoton = 0f;
							if (PhotonNetwork.offlineMode)
							{
								PhotonNetwork.offlineMode = false;
							}
							PLGlobal.ConnectToPhotonUsingSavedRegion();
						}
						timeLoading = 0f;
					}
					else
					{
						timeDisconnectedPhoton = 0f;
						if (PLLoader.Instance.IsLoaded)
						{
							timeLoading = 0f;
							if (PhotonNetwork.room != null)
							{
								if (UnityEngine.Random.Range(0, 100) == 2)
								{
									PLLoader.Instance.IsWaitingOnNetwork = true;
									PLNetworkManager.Instance.StartCoroutine("DelayedLeaveGame", 0.5f);
									Debug.Log("RunTeamSpeakUnitTest.DelayedLeaveGame");
								}
								// While in a room, forced talking is switched on or off at random
								// each tick.
								PLVoiceChatManager.Instance.ForceTalk = (UnityEngine.Random.Range(0, 2) == 0);
							}
							else
							{
								PLVoiceChatManager.Instance.ForceTalk = false;
								createGameNow = true;
							}
						}
						else if (PhotonNetwork.room != null)
						{
							timeLoading += 1f;
							if (timeLoading > 30f)
							{
								timeLoading = 0f;
								PLNetworkManager.Instance.StartCoroutine("DelayedLeaveGame", 0.5f);
								Debug.Log("RunTeamSpeakUnitTest.DelayedLeaveGame");
							}
						}
					}
				}
				catch (Exception ex)
				{
					Debug.Log("RunTeamSpeakUnitTest Exception:" + ex.Message);
					Debug.Log("RunTeamSpeakUnitTest Exception (String):" + ex.ToString());
				}
				if (createGameNow)
				{
					if (!PhotonNetwork.insideLobby)
					{
						PhotonNetwork.JoinLobby();
						yield return new WaitForSeconds(1f);
					}
					// Only a 1-in-8 chance per tick joins or creates a room; otherwise a later
					// tick tries again.
					if (UnityEngine.Random.Range(0, 8) == 2)
					{
						int num = 0;
						foreach (RoomInfo roomInfo in PhotonNetwork.GetRoomList())
						{
							if (roomInfo != null)
							{
								num++;
							}
						}
						if (num > 0)
						{
							foreach (RoomInfo roomInfo2 in PhotonNetwork.GetRoomList())
							{
								if (roomInfo2 != null)
								{
									// Joins the first listed room, then stops looking.
									PLNetworkManager.Instance.JoinRoom(roomInfo2);
									PLNetworkManager.Instance.StartCoroutine("ServerWaitForNetwork");
									PLLoader.Instance.IsWaitingOnNetwork = true;
									timeSinceCreatedOrJoinedGame = 0f;
									Debug.Log(DateTime.Now.ToLongTimeString() + "     RunTeamSpeakUnitTest.JoinRoom");
									break;
								}
							}
						}
						else
						{
							// Creates a public five-player room with the listed lobby-visible
							// properties, then continues through OnServerCreatedRoom the same way
							// a real host does.
							ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable();
							hashtable.Add("Ship_Name", "TEAMSPEAK UNIT TEST");
							hashtable.Add("Ship_Type", PLNetworkManager.Instance.SelectedShipTypeID.ToString());
							hashtable.Add("CurrentPlayersPlusBots", 1);
							hashtable.Add("Private", false);
							PLNetworkManager.Instance.IsPrivateGame = false;
							PLNetworkManager.Instance.PrivateGameHash = string.Empty;
							string[] customRoomPropertiesForLobby = new string[]
							{
								"Ship_Name",
								"Private",
								"Ship_Type",
								"CurrentPlayersPlusBots"
							};
							RoomOptions roomOptions = new RoomOptions
							{
								isOpen = true,
								isVisible = true,
								maxPlayers = 5,
								customRoomPropertiesForLobby = customRoomPropertiesForLobby,
								customRoomProperties = hashtable
							};
							PhotonNetwork.CreateRoom("TEAMSPEAK TESTING", roomOptions, new TypedLobby());
							PLNetworkManager.Instance.StartCoroutine("ServerWaitForNetwork");
							PLNetworkManager.Instance.OnServerCreatedRoom(false);
							PLLoader.Instance.IsWaitingOnNetwork = true;
							timeSinceCreatedOrJoinedGame = 0f;
							Debug.Log(DateTime.Now.ToLongTimeString() + "     RunTeamSpeakUnitTest.CreateRoom");
						}
					}
				}
			}
		}
		yield break;
	}

	[HideInInspector]
	public GUIStyle guiStyleShipNameDecal;

	[HideInInspector]
	public Texture2D BlackPixel;

	private string gameName = "PULSAR: Lost Colony";

	/// <summary>
	/// Update clears this once a host list arrives.
	/// </summary>
	private bool isRefreshing;

	private HostData[] hostData;

	private int pawnCounter;

	private bool m_IsShuttingDown;

	[HideInInspector]
	public Dictionary<int, int> PlayerData_ClassIDs = new Dictionary<int, int>();

	[HideInInspector]
	public Dictionary<int, string> PlayerData_Names = new Dictionary<int, string>();

	[HideInInspector]
	public Dictionary<int, int> PlayerData_PlayerToPawnID = new Dictionary<int, int>();

	/// <summary>
	/// Searched by GetInvAtID and cleared by GameOver.
	/// </summary>
	[HideInInspector]
	public List<PLPawnInventoryBase> AllPawnInventories = new List<PLPawnInventoryBase>();

	[HideInInspector]
	public string MyPlayerName = string.Empty;

	/// <summary>
	/// Reliable-command figures sampled by Update every 10 s; they feed Instability.
	/// </summary>
	private int LastResentReliableCommands;

	private int LastSentReliableCommands;

	private float LastResentReliableCommandsCheckTime;

	/// <summary>
	/// Starts at 1, but GameOver resets it to 0.
	/// </summary>
	[HideInInspector]
	public int NumNukes = 1;

	[HideInInspector]
	public string LastLocalPlayerCauseOfDeathString = string.Empty;

	/// <summary>
	/// -1 means no local player. GameOver restores -1 when returning to the menu.
	/// </summary>
	[HideInInspector]
	public int LocalPlayerID = -1;

	/// <summary>
	/// Newest line first: every writer in this class inserts at index 0.
	/// </summary>
	[HideInInspector]
	public List<string> ConsoleText = new List<string>();

	[HideInInspector]
	public List<string> ShipLogText = new List<string>();

	[HideInInspector]
	public float LastPlayerConnectedTime;

	[HideInInspector]
	public string CurrentChatText = string.Empty;

	/// <summary>
	/// Ratio of resent to sent reliable commands, recomputed in Update. It is 0 offline or before
	/// any sample.
	/// </summary>
	[HideInInspector]
	public float Instability;

	/// <summary>
	/// Enables the J debug key and every chat command.
	/// </summary>
	[HideInInspector]
	public bool IsInternalBuild;

	/// <summary>
	/// True while an update-feed request is running.
	/// </summary>
	private bool sentForUpdates;

	/// <summary>
	/// float.MinValue makes the first 60 s check pass at once.
	/// </summary>
	private float LastTimeSentForUpdates = float.MinValue;

	/// <summary>
	/// Allows one reconnect prompt per outage; set back to true when the connection is ready.
	/// </summary>
	private bool ShouldShowReconnectMessageOnDisconnect = true;

	public PLPawn MyLocalPawn;

	public PLPawn ViewedPawn;

	/// <summary>
	/// Given five slots in Start.
	/// </summary>
	[HideInInspector]
	public int[] DialogueVotes;

	[HideInInspector]
	public bool IsPickingShip;

	[HideInInspector]
	public bool HasPlayerName;

	[HideInInspector]
	public float TimeSincePlayerJoinedGame;

	[HideInInspector]
	public string LastShipNameDrawn;

	/// <summary>
	/// Voice server entries by region, filled from the update feed.
	/// </summary>
	[HideInInspector]
	public List<VoiceChatServer> AllVCSs = new List<VoiceChatServer>();

	[HideInInspector]
	public const int NumFactions = 36;

	[HideInInspector]
	public int NumJumps;

	[HideInInspector]
	public int NumEnemiesDestroyed;

	[HideInInspector]
	public GameObject NukePrefab;

	[HideInInspector]
	public string UserShipName;

	[HideInInspector]
	public PLEncounterManager MyEncounterManager;

	[HideInInspector]
	public static PLNetworkManager Instance;

	/// <summary>
	/// Stamped by Update while a menu is open; read by IsActiveMenuOpen.
	/// </summary>
	[HideInInspector]
	private float LastActiveMenuOpenTime;

	[HideInInspector]
	public bool GameHasStarted;

	[HideInInspector]
	public PLPlayer LocalPlayer;

	[HideInInspector]
	public PLGame CurrentGame;

	/// <summary>
	/// Version text. Containing "i" marks an internal build, and in the editor Awake may append "
	/// (Non-live)".
	/// </summary>
	public string VersionString;

	[HideInInspector]
	public bool IsTyping;

	[HideInInspector]
	public bool RecentlyTyping;

	[HideInInspector]
	public GUIStyle ConsoleStyle;

	[HideInInspector]
	public GUIStyle ConsoleStyleInput;

	/// <summary>
	/// Time.time when the chat box opened; the 0.3 s submit guard counts from it.
	/// </summary>
	[HideInInspector]
	private float FirstFrameTypingTime;

	private KeyCode lastEventCode = KeyCode.None;

	[HideInInspector]
	public PLMainMenu MainMenu;

	/// <summary>
	/// Stops pause menus from stacking; Update clears it when the main menu closes.
	/// </summary>
	private bool PauseMenuActive;

	private RestSharp.RestClient RestClient_Stats;

	/// <summary>
	/// Set from realtimeSinceStartup when a room is created or joined and on reset. OnLeaveGame
	/// subtracts it to get the session length.
	/// </summary>
	[HideInInspector]
	public float Stats_GameStartTime;

	[HideInInspector]
	public float Stats_GameEndTime;

	[HideInInspector]
	public float LastFixedTime_RecievedStartupStatusUpdate;

	[HideInInspector]
	public float LastTime_RecievedReactorSafetyStatusUpdate;

	/// <summary>
	/// Ship type used by MasterClientPickStartingSpotFromShipType and written into the test room's
	/// Ship_Type property.
	/// </summary>
	[HideInInspector]
	public int SelectedShipTypeID;

	/// <summary>
	/// Places held back from a new room: the create-game menu opens rooms for 5 minus this many
	/// players. Nothing in the game raises it, so rooms keep the usual 5.
	/// </summary>
	[HideInInspector]
	public int DifficultyBetaCounter;

	[HideInInspector]
	public bool IsPrivateGame;

	[HideInInspector]
	public string PrivateGameHash;

	/// <summary>
	/// Seconds without a ready connection. It returns to 0 when connected or when a reconnect
	/// prompt opens.
	/// </summary>
	private float TimeDisconnected;

	/// <summary>
	/// Running maxima of PUN traffic statistics, logged on disconnect.
	/// </summary>
	private int LongestDeltaBetweenDispatching;

	private int LongestDeltaBetweenSending;

	private int LongestOpResponseCallback;

	private int LongestOpResponseCallbackOpCode;

	/// <summary>
	/// These constants repeat the prefixes Update matches, but Update compares against its own
	/// literals.
	/// </summary>
	private const string warpToCmdText = "/warpto";

	private const string reseedCmdText = "/reseed";

	private const string dogModeCmdText = "/dogmode";

	private const string levelupCmdText = "/levelup";

	private const string chaosupCmdText = "/chaosup";

	private const string smallchaosupCmdText = "/smallchaosup";

	private const string creditsUpCmdText = "/creditsup";

	private const string killAllCmdText = "/killall";

	private const string respawnCmdText = "/respawn";

	private const string givegunsCmdText = "/giveguns";

	private const string givematsCmdText = "/givemats";

	private const string givenukeCmdText = "/givenuke";

	private const string givedrinksCmdText = "/givedrinks";

	private const string boostfactionCmdText = "/boostfaction";

	private const string startMissionCmdText = "/startmission";

	private const string endMissionCmdText = "/endmission";

	private const string upgradeShipCmdText = "/upgradeship";

	private const string randCheckCmdText = "/plrandcheck";

	private const string infecteCrawlerCmdText = "/crawler";

	private const string corneliaStnCheat = ".cornelia";

	private const string repeatWarpToRandomCmdText = "/repeatwarptorandom";

	private const string toggleUICmdText = "/toggleui";

	private const string cameraModeCmdText = "/togglecam";

	private const string unlockAllTalentsCmdText = "/unlockalltalents";

	private const string chaosEventText = "/chaosevent";

	private const string atapmEventText = "/atapm";

	private const string loadLevelCmdText = "/loadlevel";

	private const string allBotsCmdText = "/allbots";

	private const string tsUnitTest = "/tsunittest";

	private const string contrabandtest = "/contrabandtest";

	private const string investigator = "/investigator";

	private const string giveRepCmdText = "/giverep";

	private const string killKeeper = "/killkeeper";

	private const string spawnMatrix = "/spawnmatrix";

	private const string unflagCmdText = "/unflag";

	private const string skipArenaCmdText = "/skiparena";

	private const string skipArenaWaveCmdText = "/skipwave";

	private const string givebiscuitsCmdText = "/givebiscuits";

	private const string resetSalesCmdText = "/resetsales";

	private const string debugFBContest = "/debugfbcontest";

	private float LastCreateChatStringTime;

	/// <summary>
	/// Counts LateUpdate frames since typing stopped.
	/// </summary>
	private int lateInputFrameCount;

	private bool evenChatString;
}
