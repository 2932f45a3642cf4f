/*
 * Runs one ship in a networked space game. SetupShipStats sets the default stats and slot limits,
 * and Awake and Start build the arrays, cached components and effect objects that Update relies
 * on. Each frame Update handles cloaking visuals, sensor probes, AI targeting and alert level,
 * reactor meltdown, distress-signal spawns, shields, warp charging, drag and thruster effects.
 * Damage enters through TakeDamage, which passes it through shields, hull and the main systems,
 * records hostility and reputation loss, and ends in DestroySelfIfDead, DestroySelf and
 * AboutToBeDestroyed. The Photon master client rolls the chances and grants the rewards, then
 * spreads the results by RPC, while OnPhotonSerializeView streams a fixed, ordered field list to
 * the other clients.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.XR;

/// <summary>
/// The ship's identity is the m_SpaceTargetID inherited from PLSpaceTarget, so ShipID and the
/// space-target ID are one stored value; SetShipID is the path that also registers the ship with
/// PLEncounterManager.
/// </summary>
public class PLShipInfoBase : PLSpaceTarget
{
	public int ShipID
	{
		get
		{
			return this.m_SpaceTargetID;
		}
		set
		{
			this.m_SpaceTargetID = value;
		}
	}

	public bool FlightAIEnabled
	{
		get
		{
			return this.m_FlightAIEnabled;
		}
		set
		{
			this.m_FlightAIEnabled = value;
		}
	}

	public bool IsInfected
	{
		get
		{
			return this.m_IsInfected;
		}
		set
		{
			this.m_IsInfected = value;
		}
	}

	/// <summary>
	/// True once OnPhotonSerializeView has run for this object, whether it was writing or reading;
	/// Update waits for this before sending its one-time sync requests to the master client.
	/// </summary>
	public bool GetHasSerializedView
	{
		get
		{
			return this.HasSerializedView;
		}
	}

	public bool HasBeenDestroyed
	{
		get
		{
			return this.m_HasBeenDestroyed;
		}
		set
		{
			this.m_HasBeenDestroyed = value;
		}
	}

	public int InvadersOnboard
	{
		get
		{
			return this.m_InvadersOnboard;
		}
		set
		{
			this.m_InvadersOnboard = value;
		}
	}

	public bool GetHasBeenDestroyed()
	{
		return this.HasBeenDestroyed;
	}

	public MeshCollider GetExteriorMeshCollider()
	{
		return this.ExteriorMeshCollider;
	}

	public bool ShouldCreateDefaultComponents
	{
		get
		{
			return this.m_ShouldCreateDefaultComponents;
		}
		set
		{
			this.m_ShouldCreateDefaultComponents = value;
		}
	}

	/// <summary>
	/// Alert level as used by this class: Update raises it to 2 when the AI has a target and lowers
	/// it to 1 without one, and the drone probe roll uses 3 minus this value.
	/// </summary>
	public int AlertLevel
	{
		get
		{
			return this.m_AlertLevel;
		}
		set
		{
			// The setter ignores unchanged values and does nothing while IsAbandoned() is true, so
			// LastAlertLevelSetTime and the warning hook fire only on a real change of a ship that
			// is not abandoned.
			if (this.m_AlertLevel != value && !this.IsAbandoned())
			{
				this.LastAlertLevelSetTime = Time.time;
				this.m_AlertLevel = value;
				this.AlertLevelWarning();
			}
		}
	}

	/// <summary>
	/// Empty hook in this class; it is called only from the AlertLevel setter, after the new level
	/// has been stored.
	/// </summary>
	public void AlertLevelWarning()
	{
	}

	public bool IsDrone
	{
		get
		{
			return this.m_IsDrone;
		}
		set
		{
			this.m_IsDrone = value;
		}
	}

	/// <summary>
	/// Builds a fresh PLShipStats owned by this ship, which replaces any earlier stats and their
	/// components. previewStats makes Update stop after its shared housekeeping, and Start calls
	/// this only when MyStats is still null.
	/// </summary>
	public virtual void SetupShipStats(bool previewStats = false, bool startingPlayerShip = false)
	{
		this.MyStats = new PLShipStats(this);
		this.MyStats.isPreview = previewStats;
		this.MyStats.Mass = 380f;
		// Global limits cap how many components of each slot type the stats may hold in total; the
		// SetSlotLimit calls below set a separate per-type limit, for example virus 8 and 8,
		// inertia thruster 4 globally but 1 per slot.
		this.MyStats.SetGlobalSlotLimit(ESlotType.E_COMP_HULL, 4);
		this.MyStats.SetGlobalSlotLimit(ESlotType.E_COMP_SHLD, 4);
		this.MyStats.SetGlobalSlotLimit(ESlotType.E_COMP_TURRET, 25);
		this.MyStats.SetGlobalSlotLimit(ESlotType.E_COMP_WARP, 2);
		this.MyStats.SetGlobalSlotLimit(ESlotType.E_COMP_REACTOR, 2);
		this.MyStats.SetGlobalSlotLimit(ESlotType.E_COMP_REAC_COOLING, 2);
		this.MyStats.SetGlobalSlotLimit(ESlotType.E_COMP_TELE, 1);
		this.MyStats.SetGlobalSlotLimit(ESlotType.E_COMP_O2, 2);
		this.MyStats.SetGlobalSlotLimit(ESlotType.E_COMP_CPU, 16);
		this.MyStats.SetGlobalSlotLimit(ESlotType.E_COMP_THRUSTER, 2);
		this.MyStats.SetGlobalSlotLimit(ESlotType.E_COMP_CARGO, 20);
		this.MyStats.SetGlobalSlotLimit(ESlotType.E_COMP_HIDDENCARGO, 3);
		this.MyStats.SetGlobalSlotLimit(ESlotType.E_COMP_AIRLOCK, 1);
		this.MyStats.SetGlobalSlotLimit(ESlotType.E_COMP_MAINTURRET, 1);
		this.MyStats.SetGlobalSlotLimit(ESlotType.E_COMP_PROGRAM, 10);
		this.MyStats.SetGlobalSlotLimit(ESlotType.E_COMP_VIRUS, 8);
		this.MyStats.SetGlobalSlotLimit(ESlotType.E_COMP_NUCLEARDEVICE, 5);
		this.MyStats.SetGlobalSlotLimit(ESlotType.E_COMP_DISTRESS_SIGNAL, 5);
		this.MyStats.SetGlobalSlotLimit(ESlotType.E_COMP_TRACKERMISSILE, 5);
		this.MyStats.SetGlobalSlotLimit(ESlotType.E_COMP_AUTO_TURRET, 0);
		this.MyStats.SetGlobalSlotLimit(ESlotType.E_COMP_INERTIA_THRUSTER, 4);
		this.MyStats.SetGlobalSlotLimit(ESlotType.E_COMP_MANEUVER_THRUSTER, 4);
		this.MyStats.SetGlobalSlotLimit(ESlotType.E_COMP_CAPTAINS_CHAIR, 1);
		this.MyStats.SetGlobalSlotLimit(ESlotType.E_COMP_SALVAGE_SYSTEM, 1);
		this.MyStats.SetGlobalSlotLimit(ESlotType.E_COMP_BISCUIT_BOMB, 1);
		this.MyStats.SetGlobalSlotLimit(ESlotType.E_COMP_SENSORDISH, 1);
		this.MyStats.SetGlobalSlotLimit(ESlotType.E_COMP_CLOAKING_SYS, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_AIRLOCK, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_PROGRAM, 10);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_VIRUS, 8);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_DISTRESS_SIGNAL, 5);
		// A limit of 0 here (auto turret, salvage system, biscuit bomb, cloaking system) leaves
		// those slots closed by default; Update's AI cloak roll checks slot.MaxItems > 0 before it
		// uses the cloaking slot.
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_AUTO_TURRET, 0);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_INERTIA_THRUSTER, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_MANEUVER_THRUSTER, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_SALVAGE_SYSTEM, 0);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_BISCUIT_BOMB, 0);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_CLOAKING_SYS, 0);
		// Base coolant capacity and fuel capsule count. NumberOfFuelCapsules is later streamed in
		// OnPhotonSerializeView, so clients take the master's count after the first sync.
		this.MyStats.ReactorCoolantCapacity = 800f;
		this.NumberOfFuelCapsules = 10;
		// The faction comes from the persistent record when there is one; without it FactionID
		// keeps whatever value it had before.
		if (this.PersistantShipInfo != null)
		{
			this.FactionID = this.PersistantShipInfo.FactionID;
		}
	}

	public virtual void OnCalculateStatsFinal(PLShipStats inStats)
	{
	}

	public virtual bool IsAbandoned()
	{
		return false;
	}

	public virtual void SetAbandoned(bool inAbandoned)
	{
	}

	/// <summary>
	/// Formats remaining warp time as mm:ss. Remaining seconds are WarpTravelDist*1000 minus
	/// seconds since LastBeginWarpServerTime; for example WarpTravelDist 0.09 and 30 s elapsed
	/// gives 90 - 30 = 60, printed "01:00".
	/// </summary>
	public string GetWarpTimerString()
	{
		// int.MinValue marks no warp in progress; SkipWarp sets exactly this value, so a skipped
		// warp shows "00:00".
		if (this.LastBeginWarpServerTime != -2147483648 && PLServer.Instance != null)
		{
			// Mathf.Abs keeps the elapsed time positive even if the estimated server clock is
			// slightly behind the stored start time.
			float elapsedSeconds = Mathf.Abs(PLServer.Instance.GetEstimatedServerMs() - (long)this.LastBeginWarpServerTime) / 1000f;
			int seconds = Mathf.RoundToInt((this.WarpTravelDist - 0.001f * elapsedSeconds) * 1000f);
			int minutes = seconds / 60;
			seconds -= minutes * 60;
			return minutes.ToString("D2") + ":" + seconds.ToString("D2");
		}
		return "00:00";
	}

	/// <summary>
	/// Appends the lines a scanning ship sees about this ship. The float passed with each line is 1
	/// for the relation and detection lines, 0 for registration, flag and GX lines, and 0.1 for
	/// each modifier line.
	/// </summary>
	public virtual void AddSensorStrings(ref List<PLSensorObjectString> inList, PLShipInfoBase inScanningShip)
	{
		// When a ship scans itself, only "is this vessel" is added in place of the hostility and
		// detection lines; the lines from the registration check on are still added.
		if (this != inScanningShip)
		{
			if (this.IsAbandoned())
			{
				inList.Add(new PLSensorObjectString("appears to be abandoned.", 1f));
			}
			else if (!this.HostileShips.Contains(inScanningShip.ShipID))
			{
				// "Potentially" hostile means this ship has not yet put the scanner's ShipID in
				// HostileShips; once ShouldBeHostileToShip, TakeDamage or AddHostileShip adds it,
				// the "currently hostile" line replaces this one.
				inList.Add(new PLSensorObjectString("is potentially hostile and armed.", 1f));
			}
			else
			{
				inList.Add(new PLSensorObjectString("is currently hostile and armed.", 1f));
			}
			// Detection is tested from the scanner's own sensor object: the line says whether this
			// ship can currently detect the scanner.
			if (inScanningShip.MySensorObjectShip.IsDetectedBy(this))
			{
				inList.Add(new PLSensorObjectString("can detect you.", 1f));
			}
			else
			{
				inList.Add(new PLSensorObjectString("can't detect you.", 1f));
			}
		}
		else
		{
			inList.Add(new PLSensorObjectString("is this vessel.", 1f));
		}
		// Infected ships hide their faction registration and flag status; the GX and modifier
		// lines below are still added.
		if (!this.IsInfected)
		{
			inList.Add(new PLSensorObjectString("is registered to the " + PLGlobal.GetFactionTextForFactionID(this.FactionID), 0f));
			if (this.IsFlagged)
			{
				inList.Add(new PLSensorObjectString("has been flagged", 0f));
			}
		}
		if (this.GX_ID > 0)
		{
			inList.Add(new PLSensorObjectString("is a match to GX entry " + this.GX_ID, 0f));
		}
		// Skips all nine HasModifier tests when no modifier bit is set; each set bit adds its own
		// line, in a fixed order.
		if (this.ModifierBitField != 0)
		{
			if (this.HasModifier(EShipModifierType.ARMORED))
			{
				inList.Add(new PLSensorObjectString("has armored mod", 0.1f));
			}
			if (this.HasModifier(EShipModifierType.SUBSPACE_COMMS))
			{
				inList.Add(new PLSensorObjectString("has comms mod", 0.1f));
			}
			if (this.HasModifier(EShipModifierType.SWIFT))
			{
				inList.Add(new PLSensorObjectString("has swift mod", 0.1f));
			}
			if (this.HasModifier(EShipModifierType.BRUTAL))
			{
				inList.Add(new PLSensorObjectString("has turret mod", 0.1f));
			}
			if (this.HasModifier(EShipModifierType.ELITE))
			{
				inList.Add(new PLSensorObjectString("has elite mod", 0.1f));
			}
			if (this.HasModifier(EShipModifierType.MISSILE_DEFENSE_SYSTEM))
			{
				inList.Add(new PLSensorObjectString("has missile defense mod", 0.1f));
			}
			if (this.HasModifier(EShipModifierType.RECKLESS))
			{
				inList.Add(new PLSensorObjectString("has reckless mod", 0.1f));
			}
			if (this.HasModifier(EShipModifierType.REPUTABLE))
			{
				inList.Add(new PLSensorObjectString("has reputable mod", 0.1f));
			}
			if (this.HasModifier(EShipModifierType.SILENT))
			{
				inList.Add(new PLSensorObjectString("has silent mod", 0.1f));
			}
		}
	}

	/// <summary>
	/// Instance form of the static overload below, using this ship's persistent record; returns 0
	/// when there is none.
	/// </summary>
	public int GetChaosBoost(int offset)
	{
		return PLShipInfoBase.GetChaosBoost(this.PersistantShipInfo, offset);
	}

	/// <summary>
	/// Scales the server's ChaosLevel by two draws from Next(0.5f, 1.2f) on a PLRand seeded with
	/// offset + 30, rounding to an int. Example: ChaosLevel 4 with draws 1.0 and 0.8 gives 3.2, so
	/// 3. Returns 0 without a server or a persistent record.
	/// </summary>
	public static int GetChaosBoost(PLPersistantShipInfo inPersistantShipInfo, int offset)
	{
		if (PLServer.Instance != null && inPersistantShipInfo != null)
		{
			// The 30 added to offset keeps these draws on a different seed from other callers of
			// GetShipDeterministicRand, such as AddRandomCPU, which adds 1.
			PLRand shipDeterministicRand = PLShipInfoBase.GetShipDeterministicRand(inPersistantShipInfo, 30 + offset);
			return Mathf.RoundToInt(PLServer.Instance.ChaosLevel * shipDeterministicRand.Next(0.5f, 1.2f) * shipDeterministicRand.Next(0.5f, 1.2f));
		}
		return 0;
	}

	/// <summary>
	/// Applies a new pilot ID and activates or deactivates the piloting system only for the local
	/// player. A release (-1) deactivates the local pawn's piloting if the local player held
	/// control, even when the stored ID is already -1.
	/// </summary>
	public void SetShipControllerID(int inID)
	{
		if (inID == -1 && this.CurrentShipControllerPlayerID == PLNetworkManager.Instance.LocalPlayerID && PLNetworkManager.Instance.MyLocalPawn != null && this.PilotingSystem != null)
		{
			this.PilotingSystem.DeActivate(PLNetworkManager.Instance.MyLocalPawn);
		}
		// Activation runs only on an actual change, so a repeated stream value with the same ID
		// does not re-activate piloting every serialize pass.
		if (this.CurrentShipControllerPlayerID != inID)
		{
			this.CurrentShipControllerPlayerID = inID;
			if (inID != -1 && this.CurrentShipControllerPlayerID == PLNetworkManager.Instance.LocalPlayerID && this.PilotingSystem != null)
			{
				this.PilotingSystem.Activate(PLNetworkManager.Instance.MyLocalPawn);
			}
		}
	}

	public virtual void HandleSwarmColliderHitVisuals(PLSwarmCollider swColl, Vector3 point)
	{
	}

	/// <summary>
	/// Falls back to the world origin when the ship has no exterior object; subclasses may override
	/// the sensor origin.
	/// </summary>
	public virtual Vector3 GetCurrentSensorPosition()
	{
		if (this.Exterior != null)
		{
			return this.Exterior.transform.position;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// RPC receiver form of SetTurretControllerID; the turret ID and player ID are passed through
	/// unchanged.
	/// </summary>
	[PunRPC]
	public void NewTurretController(int TurretID, int PlayerID)
	{
		this.SetTurretControllerID(TurretID, PlayerID);
	}

	/// <summary>
	/// RPC receiver that RequestShipControl broadcasts to all clients, so every client applies the
	/// same pilot change.
	/// </summary>
	[PunRPC]
	public void NewShipController(int PlayerID)
	{
		this.SetShipControllerID(PlayerID);
	}

	/// <summary>
	/// Handles a request for the pilot seat. Control is granted only when nobody holds it, a bot
	/// holds it, or the request is a release (-1); otherwise a human pilot keeps the seat and
	/// nothing is sent.
	/// </summary>
	[PunRPC]
	public void RequestShipControl(int PlayerID)
	{
		// GetCurrentShipControllerPlayerID returns -1 for ships marked IsShipInfoBase, so those
		// ships look unclaimed to this check.
		PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(this.GetCurrentShipControllerPlayerID());
		if (playerFromPlayerID == null || playerFromPlayerID.IsBot || PlayerID == -1)
		{
			base.photonView.RPC("NewShipController", PhotonTargets.All, new object[]
			{
				PlayerID
			});
		}
	}

	/// <summary>
	/// Handles a request for turret TurretID. A player who already controls any of turrets 0 to 4
	/// is refused outright, so one player holds at most one of those turrets at a time.
	/// </summary>
	[PunRPC]
	public void RequestTurretControl(int TurretID, int PlayerID)
	{
		if (PlayerID != -1)
		{
			int turretIndex = 0;
			while (turretIndex < 5)
			{
				if (this.GetCurrentTurretControllerPlayerID(turretIndex) == PlayerID)
				{
					return;
				}
				turretIndex++;
			}
		}
		// Unlike RequestShipControl this applies the change only locally; other clients receive it
		// through the five turret controller IDs that OnPhotonSerializeView streams.
		PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(this.GetCurrentTurretControllerPlayerID(TurretID));
		if (playerFromPlayerID == null || playerFromPlayerID.IsBot || PlayerID == -1)
		{
			this.SetTurretControllerID(TurretID, PlayerID);
		}
	}

	/// <summary>
	/// Stores who controls a turret and toggles the local turret object. It returns early for IDs
	/// outside the array and when the local player ID is still -1.
	/// </summary>
	public void SetTurretControllerID(int TurretID, int inID)
	{
		if (TurretID < 0 || TurretID >= this.CurrentTurretControllerPlayerID.Length || PLNetworkManager.Instance.LocalPlayerID == -1)
		{
			return;
		}
		// Release path: if the local player held this turret, the turret is deactivated before the
		// stored ID changes, mirroring SetShipControllerID.
		if (inID == -1 && this.CurrentTurretControllerPlayerID[TurretID] == PLNetworkManager.Instance.LocalPlayerID && this.GetTurretAtID(TurretID) != null)
		{
			this.GetTurretAtID(TurretID).DeActivate();
		}
		// Activation runs only when the stored ID changes and the new controller is the local
		// player; GetTurretAtID can return null when no equipped turret has that ID.
		if (this.CurrentTurretControllerPlayerID[TurretID] != inID)
		{
			this.CurrentTurretControllerPlayerID[TurretID] = inID;
			if (inID != -1 && this.CurrentTurretControllerPlayerID[TurretID] == PLNetworkManager.Instance.LocalPlayerID && this.GetTurretAtID(TurretID) != null)
			{
				this.GetTurretAtID(TurretID).Activate();
			}
		}
	}

	/// <summary>
	/// Ships marked IsShipInfoBase report no pilot (-1) whatever value is stored.
	/// </summary>
	public int GetCurrentShipControllerPlayerID()
	{
		if (!this.IsShipInfoBase)
		{
			return this.CurrentShipControllerPlayerID;
		}
		return -1;
	}

	/// <summary>
	/// Returns -1 for out-of-range indexes and for IsShipInfoBase ships, so callers can pass any
	/// index without a bounds check.
	/// </summary>
	public int GetCurrentTurretControllerPlayerID(int index)
	{
		if (!this.IsShipInfoBase && index < this.CurrentTurretControllerPlayerID.Length && index >= 0)
		{
			return this.CurrentTurretControllerPlayerID[index];
		}
		return -1;
	}

	/// <summary>
	/// Returns the array length, which is one past the highest valid index.
	/// </summary>
	public int GetCurrentTurretControllerMaxTurretIndex()
	{
		return this.CurrentTurretControllerPlayerID.Length;
	}

	/// <summary>
	/// Runs before Start. The FlightAI flag is seeded from the serialized AIControlled field and
	/// the captain's target is cleared to -1 (none).
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		this.FlightAIEnabled = this.AIControlled;
		this.CaptainTargetedShipID = -1;
		// Keeps the whole ship hierarchy alive across Unity scene loads; it is removed only by
		// PhotonNetwork.Destroy(ShipRoot) in DestroySelf or WaitToDestroy.
		if (this.ShipRoot != null)
		{
			UnityEngine.Object.DontDestroyOnLoad(this.ShipRoot);
		}
		if (this.Exterior != null)
		{
			// ShieldMesh starts as the exterior collider's own mesh; Update later assigns
			// ShieldMesh to the collider while the shield bubble is up.
			MeshCollider meshCollider = this.Exterior.GetComponent<Collider>() as MeshCollider;
			if (meshCollider != null)
			{
				this.ShieldMesh = meshCollider.sharedMesh;
			}
		}
		// Update and OnPhotonSerializeView index stages 0, 1 and 2 of this array, so
		// PLGlobal.NumWarpChargeStages must be at least 3.
		this.WarpChargeState_Levels = new float[PLGlobal.NumWarpChargeStages];
	}

	/// <summary>
	/// Calls only the base class Start, not this class's Start, so the arrays and effects that
	/// Start builds are not set up on this path.
	/// </summary>
	private void OnPhotonInitialize()
	{
		base.Start();
	}

	/// <summary>
	/// True when an equipped-or-not virus component has the requested subtype; a subtype of -1
	/// never matches, even if -1 is passed.
	/// </summary>
	public bool HasVirusOfType(EVirusType inVirusType)
	{
		int subType = (int)inVirusType;
		List<PLShipComponent> componentsOfType = this.MyStats.GetComponentsOfType(ESlotType.E_COMP_VIRUS, false);
		foreach (PLShipComponent plshipComponent in componentsOfType)
		{
			if (plshipComponent.SubType == subType && plshipComponent.SubType != -1)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Matches by the component object itself, not by subtype, so two viruses of the same type are
	/// told apart.
	/// </summary>
	public bool HasVirus(PLVirus inVirus)
	{
		List<PLShipComponent> componentsOfType = this.MyStats.GetComponentsOfType(ESlotType.E_COMP_VIRUS, false);
		foreach (PLShipComponent component in componentsOfType)
		{
			if (inVirus == component)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns true when the attack gets through this ship's defence. Defence is 0.67 + 0.33 *
	/// CyberDefenseRating (clamped to 0..1), capped at 0.99, against a roll in [0, 1.05); rating 0
	/// gives about 36% success, rating 1 about 6%.
	/// </summary>
	public bool VirusAttemptSuccessful(PLVirus inVirus)
	{
		if (this.MyStats != null)
		{
			float defenseChance = 0f;
			defenseChance = Mathf.Clamp(0.67f + 0.33f * Mathf.Clamp01(this.MyStats.CyberDefenseRating), 0f, 0.99f);
			if (UnityEngine.Random.Range(0f, 1.05f) > defenseChance)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Works out where and when a probe will stop, then broadcasts FireProbe to all clients with
	/// the start time, so every client simulates the same flight. Probes travel at 6000 / 20 = 300
	/// units per second.
	/// </summary>
	protected void SendFireProbeMsg(int inPlayerIDOwner, Vector3 fireLoc, Quaternion fireRot)
	{
		float maxDistance = 6000f;
		float maxSeconds = 20f;
		float speed = maxDistance / maxSeconds;
		Vector3 direction = (fireRot * Vector3.forward).normalized;
		Vector3 endPos = fireLoc + direction * maxDistance;
		// Without a hit the probe flies its full 6000 units and ends 20 s after now.
		int endMs = PLServer.Instance.GetEstimatedServerMs() + Mathf.RoundToInt(maxSeconds * 1000f);
		RaycastHit raycastHit;
		// The raycast uses layer mask 1 (Unity's Default layer only). A hit 1500 units away
		// shortens the flight to 1500 / 300 = 5 s, so endMs becomes now + 5000.
		if (Physics.Raycast(new Ray(fireLoc, direction), out raycastHit, maxDistance, 1))
		{
			endPos = raycastHit.point;
			float travelSeconds = (fireLoc - endPos).magnitude / speed;
			endMs = PLServer.Instance.GetEstimatedServerMs() + Mathf.RoundToInt(travelSeconds * 1000f);
		}
		base.photonView.RPC("FireProbe", PhotonTargets.All, new object[]
		{
			fireLoc,
			fireRot,
			PLServer.Instance.GetEstimatedServerMs(),
			inPlayerIDOwner,
			endMs,
			endPos
		});
	}

	/// <summary>
	/// Builds a PLRand from GalaxySeed + current sector ID + offset, so the same ship in the same
	/// sector gets the same seed each call. Missing data falls back to GalaxySeed + offset with a
	/// log line, and without a server to Time.frameCount + offset, which changes every frame.
	/// </summary>
	public static PLRand GetShipDeterministicRand(PLPersistantShipInfo inPersistantShipInfo, int offset = 0)
	{
		PLRand result;
		if (PLServer.Instance != null)
		{
			if (inPersistantShipInfo != null && inPersistantShipInfo.MyCurrentSector != null)
			{
				result = new PLRand(PLServer.Instance.GalaxySeed + inPersistantShipInfo.MyCurrentSector.ID + offset);
			}
			else
			{
				result = new PLRand(PLServer.Instance.GalaxySeed + offset);
				if (inPersistantShipInfo == null)
				{
					Debug.Log("Error setting up shipDeterministicRand: PersistantShipInfo == null");
				}
				else if (inPersistantShipInfo.MyCurrentSector == null)
				{
					Debug.Log("Error setting up shipDeterministicRand: PersistantShipInfo.MyCurrentSector == null");
				}
			}
		}
		else
		{
			result = new PLRand(Time.frameCount + offset);
		}
		return result;
	}

	/// <summary>
	/// Builds per-ship runtime state after Awake. The arrays allocated here (conduits, scans, power
	/// and health levels) are indexed by Update and the UI, so Update must not run before Start.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		this.playThrustFW = false;
		this.playThrustRV = false;
		// Sixteen conduit slots, each starting at full power (1); the two local-change arrays
		// start at 0 for every slot.
		this.PowerPercent_SysIntConduits = new float[16];
		this.m_SysIntConduit_LocalChangeTime = new float[16];
		this.m_SysIntConduit_LocalChangeValue = new float[16];
		for (int i = 0; i < this.PowerPercent_SysIntConduits.Length; i++)
		{
			this.PowerPercent_SysIntConduits[i] = 1f;
		}
		// Renderer.material gives each renderer its own material instance, so the colour changes
		// UpdateThrusters makes later affect only this ship; the original colour is kept to blend
		// from.
		if (this.ThrusterRenderers != null)
		{
			for (int i = 0; i < this.ThrusterRenderers.Length; i++)
			{
				Renderer component = this.ThrusterRenderers[i].GetComponent<Renderer>();
				if (component)
				{
					ThrusterMatInfo thrusterMatInfo = new ThrusterMatInfo();
					thrusterMatInfo.Mat = component.material;
					thrusterMatInfo.OrigColor = component.material.color;
					this.ThrusterRendererMaterials.Add(thrusterMatInfo);
				}
			}
		}
		if (this.ReverseThrusterRenderers != null)
		{
			for (int i = 0; i < this.ReverseThrusterRenderers.Length; i++)
			{
				Renderer component2 = this.ReverseThrusterRenderers[i].GetComponent<Renderer>();
				if (component2)
				{
					ThrusterMatInfo thrusterMatInfo2 = new ThrusterMatInfo();
					thrusterMatInfo2.Mat = component2.material;
					thrusterMatInfo2.OrigColor = component2.material.color;
					this.ReverseThrusterRendererMaterials.Add(thrusterMatInfo2);
				}
			}
		}
		// float.MinValue means no EM sweep running, which keeps Update's end-of-sweep RPC from
		// firing.
		this.LastEMSweepStartTime = float.MinValue;
		// The supershield charge and space-brake particle effects are created only when the ship
		// has a shield object, as children of it with zeroed local transforms, so they follow the
		// shield.
		if (this.Shield != null)
		{
			this.Supershield_ChargePS = UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.Supershield_ChargePS);
			this.Supershield_ChargePS.transform.parent = this.Shield.transform;
			this.Supershield_ChargePS.transform.localPosition = Vector3.zero;
			this.Supershield_ChargePS.transform.localRotation = Quaternion.identity;
			this.Supershield_ChargePS.transform.localScale = Vector3.one;
			this.Supershield_ChargeParticleSystem = this.Supershield_ChargePS.GetComponent<ParticleSystem>();
			this.SpacebrakePS = UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.SpacebrakePS);
			this.SpacebrakePS.transform.parent = this.Shield.transform;
			this.SpacebrakePS.transform.localPosition = Vector3.zero;
			this.SpacebrakePS.transform.localRotation = Quaternion.identity;
			this.SpacebrakePS.transform.localScale = Vector3.one;
			this.SpacebrakeParticleSystem = this.SpacebrakePS.GetComponent<ParticleSystem>();
		}
		// Stats built earlier (for example by a spawner or a subclass) are kept; only a ship with
		// none gets the base defaults.
		if (this.MyStats == null)
		{
			this.SetupShipStats(false, false);
		}
		// int.MinValue for both meltdown clocks marks "never happened", so IsReactorInMeltdown
		// starts false and the first core eject is not throttled.
		this.ReactorLastCoreEjectServerTime = int.MinValue;
		this.LastReactorMeltdownBeginTime = int.MinValue;
		// Four active-scan slots. GetTotalSecondsForScanID divides these totals by the scan speed,
		// so a total of 8 at speed 0.5 takes 16 s.
		this.ActiveScanSensorCurrentStatus = new bool[4];
		this.ActiveScanSensorCurrentProgress = new float[4];
		this.ActiveScanTotalProgress = new float[4];
		for (int i = 0; i < 4; i++)
		{
			this.ActiveScanSensorCurrentStatus[i] = false;
			this.ActiveScanSensorCurrentProgress[i] = 0f;
		}
		this.ActiveScanTotalProgress[0] = 8f;
		this.ActiveScanTotalProgress[1] = 5f;
		this.ActiveScanTotalProgress[3] = 5f;
		this.ActiveScanTotalProgress[2] = 3f;
		if (this.Shield != null)
		{
			this.ShieldMaterial = this.Shield.GetComponent<Renderer>().materials[0];
		}
		// Caches the exterior collider, lights, transform and rigidbody once; Update and
		// UpdateThrusters read these caches every frame instead of calling GetComponent.
		if (this.Exterior != null)
		{
			this.ExteriorMeshCollider = this.Exterior.GetComponent<MeshCollider>();
			this.ExteriorShipLights = this.Exterior.GetComponentsInChildren<Light>(true);
			// Only lights enabled at start are touched; of those, spotlights are collected so
			// Update can switch them with aux system 3.
			foreach (Light light in this.ExteriorShipLights)
			{
				if (light != null && light.enabled)
				{
					if (light.type == LightType.Spot)
					{
						this.ExteriorShipSpotLights.Add(light);
					}
					light.cullingMask = -4237313;
				}
			}
			this.ExteriorTransformCached = this.Exterior.transform;
			this.ExteriorRigidbody = this.Exterior.GetComponent<Rigidbody>();
		}
		this.IsChargingWarp = false;
		// Four system power sliders start at half power, and their edit times at float.MinValue,
		// meaning never edited locally.
		this.SystemPowerLevels = new float[4];
		this.SystemPowerLevels[0] = 0.5f;
		this.SystemPowerLevels[1] = 0.5f;
		this.SystemPowerLevels[2] = 0.5f;
		this.SystemPowerLevels[3] = 0.5f;
		this.SystemPowerLevelEditTime = new float[4];
		this.SystemPowerLevelEditTime[0] = float.MinValue;
		this.SystemPowerLevelEditTime[1] = float.MinValue;
		this.SystemPowerLevelEditTime[2] = float.MinValue;
		this.SystemPowerLevelEditTime[3] = float.MinValue;
		this.ReactorTotalPowerLimitEditTime = float.MinValue;
		// Starting display health values per system slot: 1, 0.5, 0.25 and 0.
		this.SystemHealthLevels = new float[4];
		this.SystemHealthLevels[0] = 1f;
		this.SystemHealthLevels[1] = 0.5f;
		this.SystemHealthLevels[2] = 0.25f;
		this.SystemHealthLevels[3] = 0f;
		this.SystemPowerNames = new string[4];
		this.SystemPowerNames[0] = "ENGINEERING";
		this.SystemPowerNames[1] = "SCIENCE LAB";
		this.SystemPowerNames[2] = "WEAPONS";
		this.SystemPowerNames[3] = "SHIELDS";
		this.ComputerPowerLevels = new float[2];
		this.ComputerPowerLevels[0] = 0.5f;
		this.ComputerPowerLevels[1] = 0.5f;
		this.ComputerPowerNames = new string[2];
		this.ComputerPowerNames[0] = "CYBER ATTACK";
		this.ComputerPowerNames[1] = "FIREWALL";
		this.WeaponPowerLevels = new float[2];
		this.WeaponPowerLevels[0] = 0.5f;
		this.WeaponPowerLevels[1] = 0.5f;
		this.SelectedDistressSignalNetID = -1;
	}

	/// <summary>
	/// The collision bubble needs a shield generator and shields above MinIntegrityToCreateBubble;
	/// above that, either shields over MinIntegrityForBubble or an active supershield keep it up.
	/// Example with limits 50 and 10: shields 30 with supershield gives true, without it false, and
	/// 5 gives false either way.
	/// </summary>
	public virtual bool CollisionShieldShouldBeActive()
	{
		PLShieldGenerator shipComponent = this.MyStats.GetShipComponent<PLShieldGenerator>(ESlotType.E_COMP_SHLD, false);
		return shipComponent != null && (this.MyStats.ShieldsCurrent > shipComponent.MinIntegrityForBubble || this.IsSupershieldActive()) && this.MyStats.ShieldsCurrent > shipComponent.MinIntegrityToCreateBubble;
	}

	/// <summary>
	/// Tests bit sysID of the AuxConfig byte; AuxConfig 12 (binary 1100) makes systems 2 and 3
	/// report active.
	/// </summary>
	public bool IsAuxSystemActive(int sysID)
	{
		int mask = 1 << sysID;
		int bits = this.AuxConfig & mask;
		return bits != 0;
	}

	protected virtual bool InertiaRotationDampingDisabled()
	{
		return false;
	}

	/// <summary>
	/// Only the player ship gets a bonus: 1 + 0.4 per point of Talents[41] of the cached friendly
	/// class-4 player, so 2 points gives 1.8. Update multiplies each aux power amount by this.
	/// </summary>
	public float GetAuxPowerFactor()
	{
		float factor = 1f;
		if (this.GetIsPlayerShip() && PLServer.Instance != null)
		{
			PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(4);
			if (cachedFriendlyPlayerOfClass != null)
			{
				factor = 1f + 0.4f * cachedFriendlyPlayerOfClass.Talents[41];
			}
		}
		return factor;
	}

	/// <summary>
	/// Master client keeps a networked hail target in step with the ship: one is created for a
	/// non-player ship with a selected actor and destroyed once the ship becomes a player ship,
	/// loses its actor or is destroyed.
	/// </summary>
	private void UpdateHailTargetShip()
	{
		if (PhotonNetwork.isMasterClient && this.ShipID != -1)
		{
			if (this.HailTargetShip == null)
			{
				if (this.SelectedActorID != string.Empty && !this.GetIsPlayerShip())
				{
					GameObject gameObject = PhotonNetwork.Instantiate("NetworkPrefabs/HailTargetShip", Vector3.zero, Quaternion.identity, 0, null);
					this.HailTargetShip = gameObject.GetComponent<PLHailTarget_Ship>();
					this.HailTargetShip.ShipID = this.ShipID;
					return;
				}
			}
			else if (this.GetIsPlayerShip() || this.SelectedActorID == string.Empty || this.HasBeenDestroyed)
			{
				// AboutToBeDestroyed sets HasBeenDestroyed before calling this method, so a dying
				// ship's hail target is removed here.
				PhotonNetwork.Destroy(this.HailTargetShip.gameObject);
				return;
			}
		}
	}

	/// <summary>
	/// Each EShipModifierType value is a bit position in ModifierBitField; a modifier with value 3
	/// uses bit 8.
	/// </summary>
	public bool HasModifier(EShipModifierType modType)
	{
		int bit = (int)modType;
		int bits = this.ModifierBitField & 1 << bit;
		return bits != 0;
	}

	/// <summary>
	/// Sets one bit and keeps the others; only ClearModifiers or SetModifiers removes bits.
	/// </summary>
	public void SetModifier(EShipModifierType modType)
	{
		int bit = (int)modType;
		this.ModifierBitField |= 1 << bit;
	}

	/// <summary>
	/// Replaces every modifier at once; OnPhotonSerializeView writes the same field directly when
	/// receiving.
	/// </summary>
	public void SetModifiers(int field)
	{
		this.ModifierBitField = field;
	}

	public int GetModifiers()
	{
		return this.ModifierBitField;
	}

	public void ClearModifiers()
	{
		this.ModifierBitField = 0;
	}

	public virtual bool ShouldShowExteriorComponents()
	{
		return true;
	}

	/// <summary>
	/// Ramps CloakedVisualAmt toward 1 while cloaked and toward 0 otherwise, taking one second for
	/// a full change. The two flags are latches that let each start or end sound post once per
	/// transition.
	/// </summary>
	protected virtual void HandleCloakedVisualAmt()
	{
		if (this.GetIsCloakingSystemActive())
		{
			this.CloakedVisualAmt += Time.deltaTime;
		}
		else
		{
			this.CloakedVisualAmt -= Time.deltaTime;
		}
		this.CloakedVisualAmt = Mathf.Clamp01(this.CloakedVisualAmt);
		if (this.Exterior != null)
		{
			if (this.GetIsCloakingSystemActive() && this.canPlayCloakStartSFX)
			{
				PLMusic.PostEvent("play_sx_ship_stargazer_cloaking_start", this.Exterior.gameObject);
				this.canPlayCloakStartSFX = false;
			}
			// Re-arms the start sound once the cloak is off, so the next activation plays it
			// again.
			if (!this.GetIsCloakingSystemActive() && !this.canPlayCloakStartSFX)
			{
				this.canPlayCloakStartSFX = true;
			}
			if (!this.GetIsCloakingSystemActive() && this.canPlayCloakEndSFX)
			{
				PLMusic.PostEvent("play_sx_ship_stargazer_cloaking_end", this.Exterior.gameObject);
				this.canPlayCloakEndSFX = false;
			}
			if (this.GetIsCloakingSystemActive() && !this.canPlayCloakEndSFX)
			{
				this.canPlayCloakEndSFX = true;
			}
		}
	}

	/// <summary>
	/// Cloaks at once and ends any priming; the activation time is what the 4, 6 and 20 second
	/// checks elsewhere compare against.
	/// </summary>
	[PunRPC]
	public virtual void ActivateCloakingSystem()
	{
		this.IsCloakingSystemActive = true;
		this.IsCloakingSystemBeingPrimed = false;
		this.CloakingSystemPrimeAmt = 0f;
		this.LastCloakingSystemActivatedTime = Time.time;
	}

	/// <summary>
	/// The prime start time is stamped only on the first call of a priming run; later calls reset
	/// the prime amount to 0 each time.
	/// </summary>
	public virtual void PrimeCloakingSystem()
	{
		if (!this.IsCloakingSystemBeingPrimed)
		{
			this.LastCloakingSystemBeginPrimedTime = Time.time;
		}
		this.CloakingSystemPrimeAmt = 0f;
		this.IsCloakingSystemBeingPrimed = true;
	}

	/// <summary>
	/// Sensor-dish upkeep. About one frame in a hundred, probe references whose objects were
	/// destroyed are purged from LaunchedProbes.
	/// </summary>
	protected virtual void UpdateSensorDish()
	{
		if (UnityEngine.Random.Range(0, 100) == 0)
		{
			this.LaunchedProbes.RemoveAll((PLProbeInstance item) => item == null);
		}
		// Master client only: probes uncloak nearby ships and, for the player ship, collect probe
		// pickups.
		if (PhotonNetwork.isMasterClient)
		{
			foreach (PLShipInfoBase plshipInfoBase in PLEncounterManager.Instance.AllShips.Values)
			{
				// Each other cloaked ship is checked against the nearest of this ship's probes.
				if (plshipInfoBase != null && plshipInfoBase != this && plshipInfoBase.GetIsCloakingSystemActive())
				{
					float closestSqrDist = float.MaxValue;
					foreach (PLProbeInstance plprobeInstance in this.LaunchedProbes)
					{
						if (plprobeInstance != null)
						{
							float sqrDist = Vector3.SqrMagnitude(plprobeInstance.transform.position - plshipInfoBase.Exterior.transform.position);
							if (sqrDist < closestSqrDist)
							{
								closestSqrDist = sqrDist;
							}
						}
					}
					// 25600 is 160 squared, so a probe within 160 units breaks a cloak that has
					// been on for more than 6 seconds.
					if (closestSqrDist < 25600f && Time.time - plshipInfoBase.LastCloakingSystemActivatedTime > 6f)
					{
						plshipInfoBase.SetIsCloakingSystemActive(false);
					}
				}
			}
			// Pickups count only for the player ship, and a pickup is collected when any of its
			// probes comes within 120 units (14400 squared).
			if (this.GetIsPlayerShip() && PLServer.Instance != null)
			{
				foreach (PLProbePickup plprobePickup in PLGameStatic.Instance.m_AllProbePickups)
				{
					if (plprobePickup != null && !(plprobePickup.MyPEI == null) && !plprobePickup.PickedUp)
					{
						foreach (PLProbeInstance plprobeInstance2 in this.LaunchedProbes)
						{
							if (plprobeInstance2 != null && Vector3.SqrMagnitude(plprobeInstance2.transform.position - plprobePickup.transform.position) < 14400f)
							{
								// The probe's owner is notified, and so is the cached class-0
								// player if that is someone else; the log entry and crew XP are
								// added even when the owner cannot be found.
								if (plprobePickup.Give_XP_OnCollect)
								{
									string text = "+1 XP (from probe research)";
									PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(plprobeInstance2.GetPlayerIDOwner());
									if (playerFromPlayerID != null && playerFromPlayerID.GetPhotonPlayer() != null)
									{
										PLServer.Instance.photonView.RPC("AddNotification", playerFromPlayerID.GetPhotonPlayer(), new object[]
										{
											text,
											-1,
											PLServer.Instance.GetEstimatedServerMs() + 6000,
											false
										});
										PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
										if (cachedFriendlyPlayerOfClass != null && playerFromPlayerID != cachedFriendlyPlayerOfClass && cachedFriendlyPlayerOfClass.GetPhotonPlayer() != null)
										{
											PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
											{
												text,
												-1,
												PLServer.Instance.GetEstimatedServerMs() + 6000,
												false
											});
										}
									}
									PLServer.Instance.AddToShipLog("XP", text, Color.white, false, null, null, -1, 0);
									PLServer.Instance.AddOneCrewXP();
									// Bonus XP chance is 10% per point of Talents[52]. The roll is
									// seeded from GalaxySeed + hub ID + PickupID, so it comes out
									// the same for the same pickup in the same hub.
									if (playerFromPlayerID != null && playerFromPlayerID.Talents[52] > 0)
									{
										if (new PLRand(PLServer.Instance.GalaxySeed + PLServer.Instance.GetCurrentHubID() + plprobePickup.PickupID).NextFloat() < playerFromPlayerID.Talents[52] * 0.1f)
										{
											text = "+1 XP (from <Probe Specialty: XP Gain> talent)";
											if (playerFromPlayerID != null && playerFromPlayerID.GetPhotonPlayer() != null)
											{
												PLServer.Instance.photonView.RPC("AddNotification", playerFromPlayerID.GetPhotonPlayer(), new object[]
												{
													text,
													-1,
													PLServer.Instance.GetEstimatedServerMs() + 6000,
													false
												});
												PLPlayer cachedFriendlyPlayerOfClass2 = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
												if (cachedFriendlyPlayerOfClass2 != null && playerFromPlayerID != cachedFriendlyPlayerOfClass2 && cachedFriendlyPlayerOfClass2.GetPhotonPlayer() != null)
												{
													PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass2.GetPhotonPlayer(), new object[]
													{
														text,
														-1,
														PLServer.Instance.GetEstimatedServerMs() + 6000,
														false
													});
												}
											}
											PLServer.Instance.AddToShipLog("XP", text, Color.white, false, null, null, -1, 0);
											PLServer.Instance.AddOneCrewXP();
										}
									}
								}
								// The research material type comes from the same seed formula as
								// the XP bonus roll, via Next(0, 4).
								if (plprobePickup.Give_ResearchMaterial_OnCollect)
								{
									PLRand plrand = new PLRand(PLServer.Instance.GalaxySeed + PLServer.Instance.GetCurrentHubID() + plprobePickup.PickupID);
									int researchType = plrand.Next(0, 4);
									string text2 = "+1 " + PLPawnItem_ResearchMaterial.GetResearchTypeString(researchType) + " to supply (from probe research)";
									PLPlayer playerFromPlayerID2 = PLServer.Instance.GetPlayerFromPlayerID(plprobeInstance2.GetPlayerIDOwner());
									if (playerFromPlayerID2 != null && playerFromPlayerID2.GetPhotonPlayer() != null)
									{
										PLServer.Instance.photonView.RPC("AddNotification", playerFromPlayerID2.GetPhotonPlayer(), new object[]
										{
											text2,
											-1,
											PLServer.Instance.GetEstimatedServerMs() + 6000,
											false
										});
										PLPlayer cachedFriendlyPlayerOfClass3 = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
										if (cachedFriendlyPlayerOfClass3 != null && playerFromPlayerID2 != cachedFriendlyPlayerOfClass3 && cachedFriendlyPlayerOfClass3.GetPhotonPlayer() != null)
										{
											PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass3.GetPhotonPlayer(), new object[]
											{
												text2,
												-1,
												PLServer.Instance.GetEstimatedServerMs() + 6000,
												false
											});
										}
									}
									PLServer.Instance.AddToShipLog("CRW", text2, Color.white, false, null, null, -1, 0);
									// Adds directly to the shared supply count for that research
									// type.
									PLServer.Instance.ResearchMaterials[researchType]++;
								}
								// Tells every client the pickup is taken; break stops the other
								// probes from collecting the same pickup in this pass.
								base.photonView.RPC("FlagProbePickupAsPickedUp", PhotonTargets.All, new object[]
								{
									plprobePickup.PickupID
								});
								break;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Marks every live pickup with this ID as collected, so the collection test in
	/// UpdateSensorDish skips it.
	/// </summary>
	[PunRPC]
	public void FlagProbePickupAsPickedUp(int inID)
	{
		foreach (PLProbePickup plprobePickup in PLGameStatic.Instance.m_AllProbePickups)
		{
			if (plprobePickup != null && !(plprobePickup.MyPEI == null) && plprobePickup.PickupID == inID)
			{
				plprobePickup.PickedUp = true;
			}
		}
	}

	/// <summary>
	/// Per-frame driver. Shared housekeeping runs first; ships with preview stats leave before
	/// sensor, AI, reactor, shield, warp, drag and thruster updates.
	/// </summary>
	public virtual void Update()
	{
		base.Update();
		// Roughly 5 in 80000 frames a non-player drone or team-1 ship with no target, no damage
		// for 5 s and no cloak in the last 20 s tries to cloak, provided its cloaking slot holds a
		// component.
		if ((this.IsDrone || this.TeamID == 1) && PLServer.Instance != null && !this.GetIsPlayerShip() && UnityEngine.Random.Range(0, 80000) < 5 && this.TargetShip == null && Time.time - this.LastDamageRecievedTime > 5f && Time.time - this.LastCloakingSystemActivatedTime > 20f)
		{
			PLSlot slot = this.MyStats.GetSlot(ESlotType.E_COMP_CLOAKING_SYS);
			if (slot != null && slot.MaxItems > 0 && slot.Count > 0 && slot[0] != null && !this.GetIsCloakingSystemActive())
			{
				this.ActivateCloakingSystem();
			}
		}
		this.HandleCloakedVisualAmt();
		this.UpdateSensorDish();
		// The cloak shell is created lazily with a 3-in-1000 chance per frame: a copy of the
		// shield parented to the exterior, 1% larger and moved to layer 0.
		if (this.Shield != null && this.CloakedShield == null && UnityEngine.Random.Range(0, 1000) < 3)
		{
			this.CloakedShield = UnityEngine.Object.Instantiate<GameObject>(this.Shield, this.Exterior.transform);
			this.CloakedShield.transform.localPosition = this.Shield.transform.localPosition;
			this.CloakedShield.transform.localRotation = this.Shield.transform.localRotation;
			this.CloakedShield.transform.localScale = this.Shield.transform.localScale * 1.01f;
			this.CloakedShield.layer = 0;
		}
		// The shader choice is rechecked when the material is missing or with a 3-in-1000 chance
		// per frame, so quality changes take effect within a few hundred frames.
		if (this.CloakedShield != null && (this.CloakedShieldMaterial == null || UnityEngine.Random.Range(0, 1000) < 3))
		{
			// The fast material is used under XR or when the QualityLevel option is below 2.
			bool highQuality = true;
			if (XRSettings.enabled)
			{
				highQuality = false;
			}
			if (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("QualityLevel") < 2)
			{
				highQuality = false;
			}
			if (this.CloakingShieldMaterial_loadedShaderHQ != highQuality || this.CloakedShieldMaterial == null)
			{
				this.CloakingShieldMaterial_loadedShaderHQ = highQuality;
				if (this.CloakingShieldMaterial_loadedShaderHQ)
				{
					this.CloakedShieldMaterial = new Material(PLGlobal.Instance.CloakedShieldMaterial);
				}
				else
				{
					this.CloakedShieldMaterial = new Material(PLGlobal.Instance.CloakedShieldMaterialFast);
				}
				this.CloakedShield.GetComponent<Renderer>().material = this.CloakedShieldMaterial;
			}
		}
		// The shell shows only while CloakedVisualAmt is above 0.005, so it stays visible while
		// fading out after decloaking.
		PLGlobal.SafeGameObjectSetActive(this.CloakedShield, this.CloakedVisualAmt > 0.005f);
		if (this.CloakedShieldMaterial != null && this.CloakedShield != null && this.CloakedShield.activeSelf)
		{
			Texture2D texture2D = (!this.GetIsCloakingSystemActive()) ? PLGlobal.Instance.CloakDisabled_Bump : PLGlobal.Instance.CloakActive_Bump;
			if (this.GetIsCloakingSystemActive())
			{
				// The distortion strength follows the fade: at CloakedVisualAmt 0.5 it is 64 while
				// cloaked and 256 while decloaking.
				this.CloakedShieldMaterial.SetFloat("_BumpAmt", this.CloakedVisualAmt * 128f);
			}
			else
			{
				this.CloakedShieldMaterial.SetFloat("_BumpAmt", this.CloakedVisualAmt * 512f);
			}
			// The bump map is assigned only when it changes, so the material is not reassigned the
			// same texture every frame.
			if (texture2D != this.CloakedShieldMaterial_CurrentBumpMapTexture)
			{
				this.CloakedShieldMaterial_CurrentBumpMapTexture = texture2D;
				this.CloakedShieldMaterial.SetTexture("_BumpMap", texture2D);
			}
		}
		// Every 10 s the damage counters are copied into the public "last 10 seconds" values, then
		// cut to 5%; 200 energy damage in a window reads as 200 and carries 10 into the next
		// window.
		if (Time.time - this.LastCounterReplaceTime > 10f)
		{
			this.LastCounterReplaceTime = Time.time;
			this.AvgEnergyDamageTakenInLast10Seconds = this.EnergyDamageCounter;
			this.AvgPhysicalDamageTakenInLast10Seconds = this.PhysicalDamageCounter;
			this.EnergyDamageCounter *= 0.05f;
			this.PhysicalDamageCounter *= 0.05f;
		}
		// Lifetime gates the name copy (after 1 s), the persistent hull and shield copy (after 10
		// s) and the no-server self-destroy.
		this.Lifetime += Time.deltaTime;
		this.CheckForDeathWithNoServer();
		this.UpdateHailTargetShip();
		// The acid boost decays at 0.1 per second only while aux system 2 is active, and is held
		// between 0 and 5.
		if (this.AcidicAtmoBoostAlpha > 0f && this.IsAuxSystemActive(2))
		{
			this.AcidicAtmoBoostAlpha -= Time.deltaTime * 0.1f;
		}
		this.AcidicAtmoBoostAlpha = Mathf.Clamp(this.AcidicAtmoBoostAlpha, 0f, 5f);
		// AI active EM scan: the master starts one when a non-player ship that is not abandoned
		// has no scan running and no target, was damaged within 60 s and has not scanned for 20 s,
		// with a 5% chance per frame.
		if (PhotonNetwork.isMasterClient && !this.GetIsPlayerShip() && !this.IsAbandoned() && !this.IsActiveScanInProgress() && this.TargetShip == null && Time.time - this.AI_LastActiveEMScanTime > 20f && Time.time - this.LastDamageRecievedTime < 60f && UnityEngine.Random.Range(0, 100) < 5)
		{
			this.AI_LastActiveEMScanTime = Time.time;
			PLServer.Instance.photonView.RPC("StartActiveScan", PhotonTargets.All, new object[]
			{
				this.ShipID,
				0
			});
		}
		// Visible damage clears 1 s after the last hit plus 1 ms per point, so 500 points clear
		// after 1.5 s.
		if (Time.time - this.LastDamageRecievedTime > 1f + this.VisibleDamage * 0.001f)
		{
			this.VisibleDamage = 0f;
		}
		// AI ships left unnamed take their sensor object's manual name after one second.
		if (!this.GetIsPlayerShip() && this.Lifetime > 1f && this.ShipName == string.Empty && this.MySensorObjectShip != null)
		{
			this.ShipName = this.MySensorObjectShip.ManualName;
		}
		// After 10 s the persistent record tracks current hull and shield fractions, so the ship's
		// state survives in the record.
		if (this.PersistantShipInfo != null && !this.GetIsPlayerShip() && this.Lifetime > 10f)
		{
			this.PersistantShipInfo.HullPercent = this.MyStats.HullCurrent / this.MyStats.HullMax;
			this.PersistantShipInfo.ShldPercent = this.MyStats.ShieldsCurrent / this.MyStats.ShieldsMax;
		}
		// The Wwise listener setup runs once, when the sound library is usable and an exterior
		// exists.
		if (PLMusic.IsWWiseLibCallSuccessful() && !this.HasAkGameObjBeenSetup && this.Exterior != null)
		{
			this.HasAkGameObjBeenSetup = true;
			AkSoundEngine.SetActiveListeners(this.Exterior, 2u);
		}
		// Master prunes hostile IDs whose ship no longer exists. The IDs are collected first and
		// removed afterwards, because removing from the list while enumerating it would throw.
		if (PhotonNetwork.isMasterClient)
		{
			List<int> list = new List<int>();
			foreach (int hostileShipID in this.HostileShips)
			{
				PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(hostileShipID);
				if (shipFromID == null)
				{
					list.Add(hostileShipID);
				}
			}
			foreach (int item in list)
			{
				this.HostileShips.Remove(item);
			}
		}
		// Preview ships stop here, so previews run no targeting, reactor, drag or thruster logic.
		if (this.MyStats.isPreview)
		{
			return;
		}
		this.UpdateSensorObjectList();
		// Component caches refresh with a 1-in-50 chance per frame, or at once while the reactor
		// or hull cache is empty, so swapped components are picked up within a few dozen frames.
		if (UnityEngine.Random.Range(0, 50) == 0 || this.MyReactor == null || this.MyHull == null)
		{
			this.MyReactor = this.MyStats.GetShipComponent<PLReactor>(ESlotType.E_COMP_REACTOR, false);
			this.MyShieldGenerator = this.MyStats.GetShipComponent<PLShieldGenerator>(ESlotType.E_COMP_SHLD, false);
			this.MyHull = this.MyStats.GetShipComponent<PLHull>(ESlotType.E_COMP_HULL, false);
			this.MyWarpDrive = this.MyStats.GetShipComponent<PLWarpDrive>(ESlotType.E_COMP_WARP, false);
			this.MyCloakingSystem = this.MyStats.GetShipComponent<PLCloakingSystem>(ESlotType.E_COMP_CLOAKING_SYS, false);
		}
		if (this.MyReactor != null)
		{
			this.ReactorOverheatDownTime = this.MyReactor.EmergencyCooldownTime;
		}
		// During the first 1.5 s after supershield activation the charge particles emit at 2 per
		// ms elapsed, for example 2000 at 1000 ms, then stop.
		if (PLServer.Instance != null && this.Supershield_ChargeParticleSystem != null)
		{
			long msSinceActivate = PLServer.Instance.GetEstimatedServerMs() - (long)this.SuperShieldActivateStartTime;
			if (msSinceActivate > 0L && msSinceActivate < 1500L)
			{
				this.Supershield_ChargeParticleSystem.emissionRate = msSinceActivate * 2L;
			}
			else
			{
				this.Supershield_ChargeParticleSystem.emissionRate = 0f;
			}
		}
		// The exterior collider comes back only after more than five frames out of warp.
		// ShouldBeHostileToShip also reads this counter, so the player ship is not treated as
		// arrived until then.
		if (this.ExteriorMeshCollider != null)
		{
			if (!this.InWarp)
			{
				this.outOfWarpFrameCounter++;
				if (this.outOfWarpFrameCounter > 5)
				{
					this.ExteriorMeshCollider.enabled = true;
				}
			}
			else if (this.GetIsPlayerShip())
			{
				// Only the player ship turns its collider off in warp; other ships keep theirs
				// enabled.
				this.outOfWarpFrameCounter = 0;
				this.ExteriorMeshCollider.enabled = false;
			}
		}
		// Drones regenerate each main system by 0.1 health per second up to its maximum, and
		// refill the dish capacitor by 0.1 per second up to 1.
		if (this.IsDrone)
		{
			for (int i = 0; i < 4; i++)
			{
				PLMainSystem systemFromID = this.GetSystemFromID(i);
				if (systemFromID != null)
				{
					systemFromID.Health += Time.deltaTime * 0.1f;
					systemFromID.Health = Mathf.Clamp(systemFromID.Health, 0f, systemFromID.MaxHealth);
				}
			}
			this.SensorDishCapacitorCharge += Time.deltaTime * 0.1f;
			this.SensorDishCapacitorCharge = Mathf.Clamp01(this.SensorDishCapacitorCharge);
			// On the master, about one frame in forty, a drone aims a probe at an enemy it has
			// detected before.
			if (this.Exterior != null && PhotonNetwork.isMasterClient && UnityEngine.Random.Range(0, 40) == 1)
			{
				Vector3 targetPos = Vector3.zero;
				float closestAge = 180f;
				foreach (PLShipInfoBase plshipInfoBase in PLEncounterManager.Instance.AllShips.Values)
				{
					if (plshipInfoBase != null && plshipInfoBase != this && plshipInfoBase.TeamID != this.TeamID && plshipInfoBase.MySensorObjectShip != null)
					{
						PLSensorObjectCacheData plsensorObjectCacheData = plshipInfoBase.MySensorObjectShip.IsDetectedBy_CachedInfo(this, false);
						if (plsensorObjectCacheData != null)
						{
							float age = Time.time - plsensorObjectCacheData.LastDetectedTime;
							// Picks the most recent detection that is at least 2.5 s old and under
							// 180 s; a fresher sighting is skipped.
							if (age > 2.5f && age < closestAge)
							{
								closestAge = age;
								targetPos = plsensorObjectCacheData.LastDetectedPosition;
							}
						}
					}
				}
				bool isRandomSweep = false;
				// Without such a sighting the dish sweeps: its angles advance by one frame's worth
				// of 6 and 4 degrees per second on each roll and aim 50000 units ahead.
				if (targetPos == Vector3.zero)
				{
					this.sensorDishEuler_AIInternal += new Vector3(Time.deltaTime * 6f, Time.deltaTime * 4f, 0f);
					this.sensorDishEuler_AIInternal.x = this.sensorDishEuler_AIInternal.x % 360f;
					this.sensorDishEuler_AIInternal.y = this.sensorDishEuler_AIInternal.y % 360f;
					this.sensorDishEuler_AIInternal.z = this.sensorDishEuler_AIInternal.z % 360f;
					targetPos = this.Exterior.transform.position + (Quaternion.Euler(this.sensorDishEuler_AIInternal) * Vector3.forward).normalized * 50000f;
					isRandomSweep = true;
				}
				if (targetPos != Vector3.zero)
				{
					Vector3 direction = (targetPos - this.Exterior.transform.position).normalized;
					// Aim error grows with the sighting's age: 0.3 for a 10 s old sighting, and
					// the full 1 on a sweep because closestAge stays at 180.
					float wobble = Mathf.Clamp(closestAge * 0.03f, 0f, 1f);
					direction.x += Mathf.Sin(Time.time * 1.3f) * 0.2f * wobble;
					direction.y += Mathf.Cos(Time.time) * 0.3f * wobble;
					direction.z += Mathf.Sin(Time.time * 1.8f) * 0.2f * wobble;
					// Firing needs no cloak, no infection and over 0.25 charge. The roll Range(0,
					// 2*(3 - AlertLevel)) passes 1 in 6 at level 0, 1 in 4 at level 1 and 1 in 2
					// at level 2; the gap since the last probe must exceed 3 s for a sighting or
					// 20 s for a sweep.
					if (!this.GetIsCloakingSystemActive() && !this.IsInfected && this.SensorDishCapacitorCharge > 0.25f && UnityEngine.Random.Range(0, 2 * (3 - this.AlertLevel)) == 0 && Time.time - this.LastFireProbeTime > ((!isRandomSweep) ? 3f : 20f))
					{
						this.SendFireProbeMsg(-1, this.Exterior.transform.position, Quaternion.LookRotation(direction));
					}
				}
			}
		}
		if (this.IsAbandoned())
		{
			this.AlertLevel = 0;
		}
		// After 90 s without damage, the master lowers a non-player ship at level 2 to level 1, at
		// most once every 30 s.
		if (PhotonNetwork.isMasterClient && Time.time - this.LastDamageRecievedTime > 90f && this.AlertLevel == 2 && !this.GetIsPlayerShip() && Time.time - this.LastAIAutoYellowAlertSetupTime > 30f)
		{
			this.LastAIAutoYellowAlertSetupTime = Time.time;
			this.AlertLevel = 1;
		}
		// An EM sweep ends 10 s after it starts. The upper bound of 1000 s keeps the end RPC from
		// repeating once LastEMSweepStartTime is float.MinValue, and the initial float.MaxValue
		// gives a negative difference.
		if (PhotonNetwork.isMasterClient && Time.time - this.LastEMSweepStartTime > 10f && Time.time - this.LastEMSweepStartTime < 1000f)
		{
			base.photonView.RPC("NetworkedEndEnhancedEMScan", PhotonTargets.All, new object[0]);
		}
		this.UpdateMissileLauncher();
		// Spotlights are on only for the ship the local pawn is aboard, when that player is not on
		// a planet and aux system 3 is active; without a local pawn or player they are all off.
		if (PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.LocalPlayer != null)
		{
			foreach (Light light in this.ExteriorShipSpotLights)
			{
				if (light != null)
				{
					light.enabled = (!PLNetworkManager.Instance.LocalPlayer.OnPlanet && PLNetworkManager.Instance.MyLocalPawn.CurrentShip == this && this.IsAuxSystemActive(3));
				}
			}
		}
		else
		{
			foreach (Light light2 in this.ExteriorShipSpotLights)
			{
				if (light2 != null)
				{
					light2.enabled = false;
				}
			}
		}
		// Each non-player ship gets a tag once, the first time the player ship detects it out of
		// warp. Tags cycle 0 to 25 from the shared server counter, so the 27th ship reuses tag 0.
		if (!this.GetIsPlayerShip() && PhotonNetwork.isMasterClient && this.TagID == -1 && PLEncounterManager.Instance.PlayerShip != null && !PLEncounterManager.Instance.PlayerShip.InWarp && this.MySensorObjectShip != null && this.MySensorObjectShip.IsDetectedBy(PLEncounterManager.Instance.PlayerShip))
		{
			PLServer instance = PLServer.Instance;
			int serverTagIDCounter = instance.ServerTagIDCounter;
			instance.ServerTagIDCounter = serverTagIDCounter + 1;
			this.TagID = serverTagIDCounter % 26;
		}
		// Instability rises 0.025 per second while the reactor sits at its temperature limit, so
		// from 0 it reaches the 1.04 meltdown threshold after about 41.6 s, and it falls at the
		// same rate otherwise.
		if (this.IsReactorTempCritical())
		{
			this.CoreInstability += Time.deltaTime * 0.025f;
			if (PhotonNetwork.isMasterClient && !this.IsReactorInMeltdown() && this.CoreInstability >= 1.04f)
			{
				this.LastReactorMeltdownBeginTime = PLServer.Instance.GetEstimatedServerMs();
			}
		}
		else
		{
			this.CoreInstability -= Time.deltaTime * 0.025f;
		}
		this.CoreInstability = Mathf.Clamp(this.CoreInstability, 0f, 1.05f);
		// Thirty seconds into a meltdown the master ejects the core, and again every 30 s while
		// the meltdown lasts.
		if (this.IsReactorInMeltdown() && !PLGlobal.WithinTimeLimit(PLServer.Instance.GetEstimatedServerMs(), this.LastReactorMeltdownBeginTime, 30000) && PhotonNetwork.isMasterClient && !PLGlobal.WithinTimeLimit(PLServer.Instance.GetEstimatedServerMs(), this.ReactorLastCoreEjectServerTime, 30000))
		{
			this.ReactorLastCoreEjectServerTime = PLServer.Instance.GetEstimatedServerMs();
			PLServer.Instance.ServerEjectReactorCore(this.ShipID, this.ReactorLastCoreEjectServerTime);
		}
		// Sums power over the eight aux slots whose AuxConfig bit is clear, each scaled by
		// GetAuxPowerFactor; with every bit set the total is 0.
		this.AuxOutputPowerAmount = 0f;
		for (int j = 0; j < 8; j++)
		{
			int mask = 1 << j;
			int bits = this.AuxConfig & mask;
			if (bits == 0)
			{
				this.AuxOutputPowerAmount += this.AuxSystemPowerAmounts[j] * this.GetAuxPowerFactor();
			}
		}
		// On the player ship each point of Talents[21] of the class-4 player repairs every main
		// system by 0.03 health per second, capped at its maximum.
		if (PLServer.Instance != null && this.GetIsPlayerShip())
		{
			PLPlayer cachedFriendlyPlayerOfClass4 = PLServer.Instance.GetCachedFriendlyPlayerOfClass(4);
			if (cachedFriendlyPlayerOfClass4 != null)
			{
				if (this.GetSystemFromID(0) != null)
				{
					this.GetSystemFromID(0).Health += 0.03f * Time.deltaTime * cachedFriendlyPlayerOfClass4.Talents[21];
					this.GetSystemFromID(0).Health = Mathf.Clamp(this.GetSystemFromID(0).Health, 0f, this.GetSystemFromID(0).MaxHealth);
				}
				if (this.GetSystemFromID(1) != null)
				{
					this.GetSystemFromID(1).Health += 0.03f * Time.deltaTime * cachedFriendlyPlayerOfClass4.Talents[21];
					this.GetSystemFromID(1).Health = Mathf.Clamp(this.GetSystemFromID(1).Health, 0f, this.GetSystemFromID(1).MaxHealth);
				}
				if (this.GetSystemFromID(2) != null)
				{
					this.GetSystemFromID(2).Health += 0.03f * Time.deltaTime * cachedFriendlyPlayerOfClass4.Talents[21];
					this.GetSystemFromID(2).Health = Mathf.Clamp(this.GetSystemFromID(2).Health, 0f, this.GetSystemFromID(2).MaxHealth);
				}
				if (this.GetSystemFromID(3) != null)
				{
					this.GetSystemFromID(3).Health += 0.03f * Time.deltaTime * cachedFriendlyPlayerOfClass4.Talents[21];
					this.GetSystemFromID(3).Health = Mathf.Clamp(this.GetSystemFromID(3).Health, 0f, this.GetSystemFromID(3).MaxHealth);
				}
			}
		}
		if (this.DistressSignalActive && this.GetIsPlayerShip())
		{
			// An active signal with no component selected switches itself off.
			if (this.SelectedDistressSignalNetID == -1)
			{
				this.DistressSignalActive = false;
			}
			else if (PhotonNetwork.isMasterClient && PLEncounterManager.Instance != null && PLEncounterManager.Instance.GetCPEI() != null && PLServer.Instance != null && !this.InWarp)
			{
				// Ship spawning uses the selected component's subtype and counts persistent ships
				// already in the current sector (n).
				PLDistressSignal plDistressSignal = this.MyStats.GetComponentFromNetID<PLDistressSignal>(this.SelectedDistressSignalNetID);
				if (plDistressSignal != null)
				{
					EDistressSignalType subType = (EDistressSignalType)plDistressSignal.SubType;
					int shipsInSector = 0;
					foreach (PLPersistantShipInfo plpersistantShipInfo in PLServer.Instance.AllPSIs)
					{
						if (plpersistantShipInfo != null && plpersistantShipInfo.MyCurrentSector == PLServer.GetCurrentSector())
						{
							shipsInSector++;
						}
					}
					// Spawns need a hub ID above 0. Each roll hits one value out of 1000 + 5000n,
					// so with n = 0 a roll succeeds about 1 frame in 1000, and with n = 2 about 1
					// in 11000.
					if (PLServer.Instance != null && PLServer.Instance.GetCurrentHubID() > 0)
					{
						PLPersistantShipInfo plpersistantShipInfo2 = null;
						if (subType == EDistressSignalType.CIVILIAN)
						{
							// Per-type caps: civilian signals add fuel ships while n < 5 and
							// drones while n < 4, pirate signals add drones while n < 3 and fuel
							// ships while n < 5, and the remaining type adds drones while n < 4.
							if (shipsInSector < 5 && UnityEngine.Random.Range(0, 1000 + shipsInSector * 5000) == 15)
							{
								plpersistantShipInfo2 = new PLPersistantShipInfo(EShipType.E_CIVILIAN_FUEL, PLServer.GetCurrentSector().MySPI.Faction, PLServer.GetCurrentSector(), 0, false, false, false);
							}
							else if (shipsInSector < 5 && UnityEngine.Random.Range(0, 1000 + shipsInSector * 5000) == 15)
							{
								plpersistantShipInfo2 = new PLPersistantShipInfo(EShipType.E_CIVILIAN_FUEL, PLServer.GetCurrentSector().MySPI.Faction, PLServer.GetCurrentSector(), 0, false, false, false);
							}
							else if (shipsInSector < 4 && UnityEngine.Random.Range(0, 2000 + shipsInSector * 5000) == 8)
							{
								plpersistantShipInfo2 = new PLPersistantShipInfo(EShipType.E_WDDRONE1, PLServer.GetCurrentSector().MySPI.Faction, PLServer.GetCurrentSector(), 0, false, false, false);
							}
						}
						else if (subType == EDistressSignalType.PIRATE)
						{
							if (shipsInSector < 3 && UnityEngine.Random.Range(0, 1000 + shipsInSector * 5000) == 15)
							{
								plpersistantShipInfo2 = new PLPersistantShipInfo(EShipType.E_WDDRONE1, PLServer.GetCurrentSector().MySPI.Faction, PLServer.GetCurrentSector(), 0, false, false, false);
							}
							else if (shipsInSector < 5 && UnityEngine.Random.Range(0, 1000 + shipsInSector * 5000) == 15)
							{
								plpersistantShipInfo2 = new PLPersistantShipInfo(EShipType.E_CIVILIAN_FUEL, PLServer.GetCurrentSector().MySPI.Faction, PLServer.GetCurrentSector(), 0, false, false, false);
							}
						}
						else if (subType == EDistressSignalType.WD && shipsInSector < 4 && UnityEngine.Random.Range(0, 1000 + shipsInSector * 5000) == 15)
						{
							plpersistantShipInfo2 = new PLPersistantShipInfo(EShipType.E_WDDRONE1, PLServer.GetCurrentSector().MySPI.Faction, PLServer.GetCurrentSector(), 0, false, false, false);
						}
						// A new persistent record is added to the server list before the ship is
						// spawned from it, so it counts toward n from the next frame.
						if (plpersistantShipInfo2 != null)
						{
							PLServer.Instance.AllPSIs.Add(plpersistantShipInfo2);
							PLEncounterManager.Instance.GetCPEI().SpawnEnemyShip(plpersistantShipInfo2.Type, plpersistantShipInfo2);
						}
					}
				}
			}
		}
		this.UpdateActiveScans();
		this.UpdateNuclearLaunchProcess();
		// A non-master client that has received stream data asks the master once for an initial
		// sync; ships marked IsShipInfoBase skip the request.
		if (this.HasSerializedView && !this.HasSentInitialSync && !PhotonNetwork.isMasterClient && PLServer.Instance != null && this.ShipID != -1)
		{
			this.HasSentInitialSync = true;
			if (!this.IsShipInfoBase)
			{
				PLServer.Instance.photonView.RPC("InitialClientShipSync", PhotonTargets.MasterClient, new object[]
				{
					this.ShipID
				});
			}
		}
		// Each client tells the master once per ship ID that it is ready for component updates,
		// recording that in the local player's dictionary so the RPC is not repeated.
		if (!PhotonNetwork.isMasterClient && this.HasSerializedView && this.ShipID != -1 && PLNetworkManager.Instance.LocalPlayer != null && (!PLNetworkManager.Instance.LocalPlayer.ReadyForShipComponentUpdates.ContainsKey(this.ShipID) || !PLNetworkManager.Instance.LocalPlayer.ReadyForShipComponentUpdates[this.ShipID]))
		{
			PLServer.Instance.photonView.RPC("ClientReadyForShipComponents", PhotonTargets.MasterClient, new object[]
			{
				PLNetworkManager.Instance.LocalPlayer.GetPlayerID(),
				this.ShipID
			});
			PLNetworkManager.Instance.LocalPlayer.ReadyForShipComponentUpdates[this.ShipID] = true;
		}
		if (this.Shield == null)
		{
			this.ShieldIsActive = false;
		}
		// Plating renderers appear only when plating is equipped and ShouldShowExteriorComponents
		// allows it.
		if (this.HullPlatingRenderers != null)
		{
			PLHullPlating shipComponent = this.MyStats.GetShipComponent<PLHullPlating>(ESlotType.E_COMP_HULLPLATING, false);
			if (shipComponent != null)
			{
				foreach (MeshRenderer meshRenderer in this.HullPlatingRenderers)
				{
					meshRenderer.enabled = this.ShouldShowExteriorComponents();
				}
			}
			else
			{
				foreach (MeshRenderer meshRenderer2 in this.HullPlatingRenderers)
				{
					meshRenderer2.enabled = false;
				}
			}
		}
		// With the bubble up, the exterior collider uses ShieldMesh and the shield object is
		// shown; otherwise the shield is hidden and, if enabled, the collider takes the exterior's
		// render mesh.
		if (this.CollisionShieldShouldBeActive())
		{
			if (this.ExteriorMeshCollider != null)
			{
				this.ExteriorMeshCollider.sharedMesh = this.ShieldMesh;
			}
			if (this.Shield != null)
			{
				if (!this.Shield.activeSelf)
				{
					this.Shield.SetActive(true);
				}
				this.ShieldIsActive = true;
			}
		}
		else
		{
			if (this.ShouldUseExteriorRendererMeshAsHullMesh)
			{
				MeshFilter component = this.Exterior.GetComponent<MeshFilter>();
				if (this.ExteriorMeshCollider != null && component != null)
				{
					this.ExteriorMeshCollider.sharedMesh = component.sharedMesh;
				}
			}
			if (this.Shield != null)
			{
				if (this.Shield.activeSelf)
				{
					this.Shield.SetActive(false);
				}
				this.ShieldIsActive = false;
			}
		}
		this.UpdateVirusSendQueue();
		// Warp stage 1 fills at 0.02 times WarpChargeRate per second, so rate 1 needs 50 s.
		this.WarpChargeState_Levels[1] += Time.deltaTime * this.MyStats.WarpChargeRate * 0.02f;
		this.WarpChargeState_Levels[1] = Mathf.Clamp01(this.WarpChargeState_Levels[1]);
		// Shield glow eases toward its target at 8 times deltaTime per frame; the supershield pins
		// it at 0.5.
		this.LerpedShieldBaseIllum = Mathf.Lerp(this.LerpedShieldBaseIllum, this.TargetShieldBaseIllum, Mathf.Clamp01(Time.deltaTime * 8f));
		if (this.IsSupershieldActive())
		{
			this.LerpedShieldBaseIllum = 0.5f;
		}
		if (this.ShieldMaterial != null)
		{
			this.ShieldMaterial.SetFloat("_BaseIllum", this.LerpedShieldBaseIllum);
		}
		// Master AI targeting for non-player ships on a team: the nearest ship this one should be
		// hostile to, measured at its last detected position.
		if (!this.GetIsPlayerShip() && this.TeamID != -1 && PhotonNetwork.isMasterClient)
		{
			bool foundTarget = false;
			float closestSqrDist = float.MaxValue;
			PLShipInfoBase targetShip = null;
			foreach (PLShipInfoBase plshipInfoBase2 in PLEncounterManager.Instance.AllShips.Values)
			{
				// Calling ShouldBeHostileToShip with makeHostileIfTrue adds each qualifying ship
				// to HostileShips during the search.
				if (plshipInfoBase2 != null && plshipInfoBase2 != this && this.ShouldBeHostileToShip(plshipInfoBase2, true, true, true))
				{
					if (plshipInfoBase2.MySensorObjectShip != null)
					{
						bool isDetected = plshipInfoBase2.MySensorObjectShip.IsDetectedBy(this);
						PLSensorObjectCacheData plsensorObjectCacheData2 = plshipInfoBase2.MySensorObjectShip.IsDetectedBy_CachedInfo(this, false);
						// A ship counts while it is detected now or was last detected under 10 s
						// ago.
						if (plsensorObjectCacheData2 != null && (isDetected || Time.time - plsensorObjectCacheData2.LastDetectedTime < 10f))
						{
							float sqrDist = Vector3.SqrMagnitude(plsensorObjectCacheData2.LastDetectedPosition - this.Exterior.transform.position);
							if (sqrDist < closestSqrDist)
							{
								foundTarget = true;
								closestSqrDist = sqrDist;
								targetShip = plshipInfoBase2;
							}
						}
					}
					else
					{
						// Ships without a sensor object are measured from their live exterior
						// position.
						float sqrDist2 = Vector3.SqrMagnitude(plshipInfoBase2.Exterior.transform.position - this.Exterior.transform.position);
						if (sqrDist2 < closestSqrDist)
						{
							foundTarget = true;
							closestSqrDist = sqrDist2;
							targetShip = plshipInfoBase2;
						}
					}
				}
			}
			this.TargetShip = targetShip;
			if (Time.time - this.LastRandomRollForNullTargetTime > 0.2f && !foundTarget)
			{
				this.LastRandomRollForNullTargetTime = Time.time;
				if (UnityEngine.Random.Range(0, 140) == 42)
				{
					this.TargetShip = null;
				}
			}
			// Having a target puts the ship at level 2; without one, a level above 1 drops to 1.
			if (this.TargetShip == null && this.AlertLevel > 1)
			{
				this.AlertLevel = 1;
			}
			else if (this.TargetShip != null)
			{
				this.AlertLevel = 2;
			}
		}
		else if (PLServer.Instance != null && PLEncounterManager.Instance != null && this.GetIsPlayerShip())
		{
			// The player ship's target is whatever the captain picked. If that ship does not yet
			// list the player ship as hostile, the player ship adds it to its own HostileShips.
			this.TargetShip = PLEncounterManager.Instance.GetShipFromID(this.CaptainTargetedShipID);
			if (this.TargetShip != null && !this.TargetShip.HostileShips.Contains(this.ShipID))
			{
				this.AddHostileShip(this.TargetShip);
			}
		}
		else
		{
			this.TargetShip = null;
		}
		// Master clears all three stages once the warp is active, so the next charge starts from
		// 0.
		if (PhotonNetwork.isMasterClient && this.WarpChargeStage == EWarpChargeStage.E_WCS_ACTIVE)
		{
			this.WarpChargeState_Levels[0] = 0f;
			this.WarpChargeState_Levels[1] = 0f;
			this.WarpChargeState_Levels[2] = 0f;
		}
		// Slot 0 is the forward loop (throttle above 0.005) and slot 1 the reverse loop (below
		// -0.005). Both also need thrust output above 0.005 and a local player who is not on a
		// planet.
		for (int thrusterSide = 0; thrusterSide <= 1; thrusterSide++)
		{
			if (this.Exterior != null && !this.HasBeenDestroyed && this.MyShipControl != null)
			{
				bool shouldPlay = this.MyStats.ThrustOutputCurrent > 0.005f;
				if (thrusterSide == 0)
				{
					shouldPlay &= (this.MyShipControl.Throttle > 0.005f);
				}
				else
				{
					shouldPlay &= (this.MyShipControl.Throttle < -0.005f);
				}
				shouldPlay &= (PLNetworkManager.Instance.LocalPlayer != null);
				if (shouldPlay)
				{
					shouldPlay &= !PLNetworkManager.Instance.LocalPlayer.OnPlanet;
				}
				// Play and stop events are posted only on a change, so the loops are not restarted
				// every frame.
				if (shouldPlay != this.IsPlayingThrusterSFX[thrusterSide])
				{
					if (thrusterSide == 0)
					{
						if (shouldPlay)
						{
							PLMusic.PostEventArray("play_" + this.ThrusterSFXEventName, this.Thrusters);
						}
						else
						{
							PLMusic.PostEventArray("stop_" + this.ThrusterSFXEventName, this.Thrusters);
						}
					}
					else if (shouldPlay)
					{
						PLMusic.PostEventArray("play_" + this.ThrusterSFXEventName, this.ReverseThrusters);
					}
					else
					{
						PLMusic.PostEventArray("stop_" + this.ThrusterSFXEventName, this.ReverseThrusters);
					}
					this.IsPlayingThrusterSFX[thrusterSide] = shouldPlay;
				}
				if (this.IsPlayingThrusterSFX[thrusterSide])
				{
					float speed = this.ExteriorRigidbody.velocity.magnitude;
					PLMusic.SetRTPCValue("ship_speed", speed);
				}
			}
		}
		// Each point of Talents[9] of the class-1 player lowers the player ship's angular drag
		// factor by 0.05.
		float angularDragFactor = 1f;
		if (PLServer.Instance != null && this.GetIsPlayerShip())
		{
			PLPlayer cachedFriendlyPlayerOfClass5 = PLServer.Instance.GetCachedFriendlyPlayerOfClass(1);
			if (cachedFriendlyPlayerOfClass5 != null)
			{
				angularDragFactor -= cachedFriendlyPlayerOfClass5.Talents[9] * 0.05f;
			}
		}
		if (this.ExteriorRigidbody != null)
		{
			if (this.MyStats != null)
			{
				this.ExteriorRigidbody.mass = this.MyStats.Mass;
			}
			// For two frames after LastFrameDragLockedTime, drag of 100 holds the ship almost
			// still.
			if (Time.frameCount - this.LastFrameDragLockedTime < 2)
			{
				this.ExteriorRigidbody.drag = 100f;
				this.ExteriorRigidbody.angularDrag = 100f;
			}
			else if (this.InWarp)
			{
				this.ExteriorRigidbody.drag = 1f;
				this.ExteriorRigidbody.angularDrag = 1f;
			}
			else if (this.IsInfected)
			{
				this.ExteriorRigidbody.drag = 0.5f;
				this.ExteriorRigidbody.angularDrag = 0.5f;
			}
			else
			{
				// Normal flight: drag is DragMultiplier * (clamp(0.1 + 0.2 * engineering health
				// ratio, 0.04, 1) + overspeed). With ThrustOutputMax 1 the speed limit is 150, so
				// 250 units/s adds 0.1 and full health gives 0.4.
				float magnitude = this.ExteriorRigidbody.velocity.magnitude;
				float maxSpeed = this.MyStats.ThrustOutputMax * 150f;
				float overSpeedDrag = Mathf.Clamp((magnitude - maxSpeed) * 0.001f, 0f, float.MaxValue);
				this.ExteriorRigidbody.drag = this.DragMultiplier * (Mathf.Clamp(0.1f + 0.2f * this.EngineeringSystem.GetHealthRatio(), 0.04f, 1f) + overSpeedDrag);
				if (this.SpacebrakeParticleSystem != null)
				{
					this.SpacebrakeParticleSystem.enableEmission = false;
				}
				if (this.MyShipControl != null)
				{
					this.ExteriorRigidbody.angularDrag = this.AngDragMultiplier * (0.1f + angularDragFactor * this.EngineeringSystem.GetHealthRatio());
				}
				// For 0.33 s after LastBoostDragTime, drag is six times and angular drag three
				// times the normal values.
				if (Time.time - this.LastBoostDragTime < 0.33f)
				{
					this.ExteriorRigidbody.drag *= 6f;
					this.ExteriorRigidbody.angularDrag *= 3f;
				}
			}
		}
		// Stats update after mass and drag are set for this frame.
		if (this.MyStats != null)
		{
			this.MyStats.Update();
		}
		if (this.AIControlled && this.MyShipControl != null)
		{
			this.MyShipControl.AIControlled = true;
		}
		this.UpdateThrusters();
		// Prepping: stage 0 fills at (ComputingPower[0] + 0.01) * 0.1 per second, so 0.5 computing
		// takes about 19.6 s. Once stages 0 and 1 pass 0.99, stage 2 fills at 0.36 per second
		// (about 2.8 s) and the charge becomes ready.
		if (this.WarpChargeStage == EWarpChargeStage.E_WCS_PREPPING)
		{
			this.WarpChargeState_Levels[0] = Mathf.Clamp01(this.WarpChargeState_Levels[0] + Mathf.Clamp(this.MyStats.ComputingPower[0] + 0.01f, 0f, 100f) * Time.deltaTime * 0.1f);
			if (this.WarpChargeState_Levels[0] > 0.99f && this.WarpChargeState_Levels[1] > 0.99f)
			{
				this.WarpChargeState_Levels[2] = Mathf.Clamp01(this.WarpChargeState_Levels[2] + Time.deltaTime * 0.36f);
				if (this.WarpChargeState_Levels[2] > 0.99f)
				{
					this.WarpChargeStage = EWarpChargeStage.E_WCS_READY;
				}
			}
		}
	}

	/// <summary>
	/// The master picks the first tracker missile component when none is selected; on every client
	/// a selection that is unequipped or whose visual slot differs from its actual slot is dropped.
	/// </summary>
	public void UpdateMissileLauncher()
	{
		if (this.SelectedMissileLauncher == null && PhotonNetwork.isMasterClient)
		{
			this.SelectedMissileLauncher = this.MyStats.GetShipComponent<PLTrackerMissile>(ESlotType.E_COMP_TRACKERMISSILE, false);
		}
		if (this.SelectedMissileLauncher != null && (this.SelectedMissileLauncher.VisualSlotType != this.SelectedMissileLauncher.ActualSlotType || !this.SelectedMissileLauncher.IsEquipped))
		{
			this.SelectedMissileLauncher = null;
		}
	}

	/// <summary>
	/// Critical means within 0.01 of the maximum temperature, and needs a cached reactor.
	/// </summary>
	public bool IsReactorTempCritical()
	{
		return this.MyReactor != null && this.MyStats.ReactorTempMax - this.MyStats.ReactorTempCurrent < 0.01f;
	}

	/// <summary>
	/// A meltdown counts as active for 60000 ms after LastReactorMeltdownBeginTime, as judged by
	/// PLGlobal.WithinTimeLimit against the estimated server time.
	/// </summary>
	public bool IsReactorInMeltdown()
	{
		return PLServer.Instance != null && PLGlobal.WithinTimeLimit(PLServer.Instance.GetEstimatedServerMs(), this.LastReactorMeltdownBeginTime, 60000);
	}

	public bool ShouldEjectReactorCore()
	{
		return this.IsReactorInMeltdown() && this.MyReactor != null;
	}

	/// <summary>
	/// Runs the launch stages: 0 idle, 1 device loaded, 2 to 3 once a nuke object exists, and back
	/// to 0 on the master once the nuke is gone or exploded. This method does not move a ship from
	/// stage 1 to 2.
	/// </summary>
	private void UpdateNuclearLaunchProcess()
	{
		if (this.NuclearLaunchStage == 0 && this.LoadedNuclearDevice != null && this.LoadedNuclearDevice.VisualSlotType == this.LoadedNuclearDevice.ActualSlotType && this.LoadedNuclearDevice.IsEquipped)
		{
			this.NuclearLaunchStage = 1;
		}
		// A missing, unequipped or misslotted device resets the process on every client, including
		// a stage already reached.
		if (this.LoadedNuclearDevice == null || this.LoadedNuclearDevice.VisualSlotType != this.LoadedNuclearDevice.ActualSlotType || !this.LoadedNuclearDevice.IsEquipped)
		{
			this.NuclearLaunchStage = 0;
			this.LoadedNuclearDevice = null;
			this.LastFireNukeTime = float.MaxValue;
		}
		if (this.NuclearLaunchStage == 2 && this.ActiveNuke != null && this.LoadedNuclearDevice != null)
		{
			this.NuclearLaunchStage = 3;
		}
		if (PhotonNetwork.isMasterClient && this.NuclearLaunchStage == 3 && (this.ActiveNuke == null || this.ActiveNuke.IsExploded()))
		{
			this.NuclearLaunchStage = 0;
			this.LoadedNuclearDevice = null;
			this.ActiveNuke = null;
		}
	}

	/// <summary>
	/// AboutToBeDestroyed checks HasBeenDestroyed first, so disabling the object and a later
	/// destroy path run its teardown only once.
	/// </summary>
	public virtual void OnDisable()
	{
		this.AboutToBeDestroyed();
	}

	public virtual void LeaveExtraScrap()
	{
	}

	/// <summary>
	/// Without a server, a ship older than one second destroys itself unless its stats are a
	/// preview.
	/// </summary>
	private void CheckForDeathWithNoServer()
	{
		if (PLServer.Instance == null && this.Lifetime > 1f && (this.MyStats == null || !this.MyStats.isPreview) && base.gameObject != null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	/// <summary>
	/// With the flag set, only IDs of ships that still exist and have no selected actor are
	/// removed; IDs of ships that no longer exist stay. Otherwise the list is emptied.
	/// </summary>
	public void ClearHostileShips(bool onlyClearShipsWithoutDialogue)
	{
		if (onlyClearShipsWithoutDialogue)
		{
			List<int> list = new List<int>();
			foreach (int hostileShipID in this.HostileShips)
			{
				PLShipInfoBase shipFromID = PLEncounterManager.Instance.GetShipFromID(hostileShipID);
				if (shipFromID != null && shipFromID.SelectedActorID == string.Empty)
				{
					list.Add(hostileShipID);
				}
			}
			foreach (int item in list)
			{
				this.HostileShips.Remove(item);
			}
		}
		else
		{
			this.HostileShips.Clear();
		}
	}

	/// <summary>
	/// Adds the ship's ID only once; a null ship is ignored.
	/// </summary>
	public void AddHostileShip(PLShipInfoBase inShip)
	{
		if (inShip != null && !this.HostileShips.Contains(inShip.ShipID))
		{
			this.HostileShips.Add(inShip.ShipID);
		}
	}

	/// <summary>
	/// Checks without side effects: no dialogue exemption, no warp wait, and nothing is added to
	/// HostileShips.
	/// </summary>
	public bool WillBeHostileToShip(PLShipInfoBase inShip)
	{
		return this.ShouldBeHostileToShip(inShip, false, false, false);
	}

	/// <summary>
	/// Decides hostility. A listed ID returns true at once; otherwise the ship's rules run only
	/// when a player ship exists and, with enforceWarp, it is out of warp for more than five
	/// frames. A true result with makeHostileIfTrue adds the ship to HostileShips.
	/// </summary>
	public bool ShouldBeHostileToShip(PLShipInfoBase inShip, bool enforceDialogueNotHostile = true, bool makeHostileIfTrue = true, bool enforceWarp = true)
	{
		if (inShip == this)
		{
			return false;
		}
		if (inShip != null && inShip.ShipID != -1)
		{
			if (this.HostileShips.Contains(inShip.ShipID))
			{
				return true;
			}
			if (PLEncounterManager.Instance.PlayerShip != null && (!enforceWarp || (!PLEncounterManager.Instance.PlayerShip.InWarp && PLEncounterManager.Instance.PlayerShip.outOfWarpFrameCounter > 5)))
			{
				bool hostile = false;
				int factionID = this.FactionID;
				int factionID2 = inShip.FactionID;
				// Once crew reputation is revealed, the player ship's faction is derived from the
				// reputation levels on both sides.
				if (PLServer.Instance.IsCrewRepRevealed)
				{
					if (this.GetIsPlayerShip())
					{
						factionID = PLPersistantEncounterInstance.CreateFactionFromRep(PLServer.Instance.RepLevels);
					}
					if (inShip.GetIsPlayerShip())
					{
						factionID2 = PLPersistantEncounterInstance.CreateFactionFromRep(PLServer.Instance.RepLevels);
					}
				}
				// A non-player ship whose faction holds negative reputation with the crew is
				// hostile to the player ship, and that skips the dialogue exemption below.
				if (PLServer.Instance.IsCrewRepRevealed && !this.GetIsPlayerShip() && inShip.GetIsPlayerShip() && PLServer.Instance.RepLevels.Length > factionID && factionID >= 0 && PLServer.Instance.RepLevels[factionID] < 0)
				{
					hostile = true;
				}
				// A ship with dialogue is exempt unless both ships have a hail target whose actor
				// data exists with HailOnStart false; any missing link returns false.
				if (enforceDialogueNotHostile && !hostile && (inShip.SelectedActorID != string.Empty || this.SelectedActorID != string.Empty))
				{
					if (inShip.HailTargetShip == null || inShip.HailTargetShip.GetDAI() == null || inShip.HailTargetShip.GetDAI().ActorTypeData == null || inShip.HailTargetShip.GetDAI().ActorTypeData.HailOnStart)
					{
						return false;
					}
					if (this.HailTargetShip == null || this.HailTargetShip.GetDAI() == null || this.HailTargetShip.GetDAI().ActorTypeData == null || this.HailTargetShip.GetDAI().ActorTypeData.HailOnStart)
					{
						return false;
					}
				}
				// These flags suppress the faction rule: either ship abandoned, or either side in
				// faction 1 or 3.
				bool isAbandoned = false;
				bool isNeutralFaction = false;
				bool isDroneFaction = false;
				PLShipInfo plshipInfo = inShip as PLShipInfo;
				PLShipInfo plshipInfo2 = this as PLShipInfo;
				if (plshipInfo != null && plshipInfo.Abandoned)
				{
					isAbandoned = true;
				}
				else if (plshipInfo2 != null && plshipInfo2.Abandoned)
				{
					isAbandoned = true;
				}
				if (factionID == 1 || factionID2 == 1)
				{
					isNeutralFaction = true;
				}
				if (factionID == 3 || factionID2 == 3)
				{
					isNeutralFaction = true;
				}
				if (factionID == 6 || factionID2 == 6)
				{
					isDroneFaction = true;
				}
				bool forcedHostile = false;
				// Drone types, or either side in faction 6, are hostile to any ship that is not
				// one of the four drone types.
				if (this.ShipTypeID == EShipType.E_DEATHSEEKER_DRONE || this.ShipTypeID == EShipType.E_SHOCK_DRONE || this.ShipTypeID == EShipType.E_PHASE_DRONE || this.ShipTypeID == EShipType.E_CORRUPTED_DRONE || isDroneFaction)
				{
					if (inShip != null && inShip.ShipTypeID != EShipType.E_DEATHSEEKER_DRONE && inShip.ShipTypeID != EShipType.E_SHOCK_DRONE && inShip.ShipTypeID != EShipType.E_CORRUPTED_DRONE && inShip.ShipTypeID != EShipType.E_PHASE_DRONE)
					{
						forcedHostile = true;
					}
				}
				// Persistent overrides: hostile to all, to one named ship, or to player ships.
				if (this.PersistantShipInfo != null)
				{
					if (this.PersistantShipInfo.ForcedHostileAll)
					{
						forcedHostile = true;
					}
					else if (this.PersistantShipInfo.ForcedHostileName != string.Empty && inShip != null && this.PersistantShipInfo.ForcedHostileName == inShip.ShipName)
					{
						forcedHostile = true;
					}
					else if (this.PersistantShipInfo.ForcedHostile && inShip != null && inShip.GetIsPlayerShip())
					{
						forcedHostile = true;
					}
				}
				// In a sector whose faction is 2, with the player ship out of warp, the neutral
				// exemption is lifted.
				if (PLServer.GetCurrentSector() != null && PLEncounterManager.Instance.PlayerShip != null && !PLEncounterManager.Instance.PlayerShip.InWarp && PLServer.GetCurrentSector().MySPI.Faction == 2)
				{
					isNeutralFaction = false;
				}
				if (forcedHostile)
				{
					hostile = true;
				}
				// Infected and uninfected ships are always hostile to each other, whatever their
				// factions.
				if (this.IsInfected != inShip.IsInfected)
				{
					hostile = true;
				}
				// Different factions are hostile, and so is a flagged ship of the same faction,
				// unless abandoned or neutral. Example: factions 0 and 4 with no exemption give
				// true; 0 and 1 give false unless forced.
				if ((factionID != factionID2 || (factionID == factionID2 && inShip.IsFlagged)) && !isAbandoned && !isNeutralFaction)
				{
					hostile = true;
				}
				if (hostile && makeHostileIfTrue)
				{
					this.AddHostileShip(inShip);
				}
				return hostile;
			}
		}
		return false;
	}

	/// <summary>
	/// Coroutine teardown: after 1.5 s it runs AboutToBeDestroyed and tells the server the player
	/// ship is gone, then removes pawns aboard and, 0.5 s later, the ship root.
	/// </summary>
	private IEnumerator WaitToDestroy()
	{
		yield return new WaitForSeconds(1.5f);
		this.AboutToBeDestroyed();
		PLServer.Instance.OnPlayerShipDestroyed(this);
		// Pawns are removed only for ships not marked IsShipInfoBase while a game is running.
		if (!this.IsShipInfoBase && PLNetworkManager.Instance.CurrentGame != null)
		{
			foreach (PLPawn plpawn in PLGameStatic.Instance.AllPawns)
			{
				if (plpawn != null && plpawn.CurrentShip == this)
				{
					PhotonNetwork.Destroy(plpawn.gameObject);
				}
			}
		}
		yield return new WaitForSeconds(0.5f);
		PhotonNetwork.Destroy(this.ShipRoot);
		yield break;
	}

	/// <summary>
	/// Single-run teardown, guarded by HasBeenDestroyed, which is set first so later calls and the
	/// hail check see the ship as destroyed.
	/// </summary>
	public virtual void AboutToBeDestroyed()
	{
		if (!this.HasBeenDestroyed)
		{
			this.HasBeenDestroyed = true;
			if (this.IsPlayingThrusterSFX[0])
			{
				PLMusic.PostEventArray("stop_" + this.ThrusterSFXEventName, this.Thrusters);
			}
			if (this.IsPlayingThrusterSFX[1])
			{
				PLMusic.PostEventArray("stop_" + this.ThrusterSFXEventName, this.ReverseThrusters);
			}
			this.UpdateHailTargetShip();
			// The kill-only steps (persistent record, reputation, mission objectives) need hull at
			// or below 0.
			if (this.MyStats.HullCurrent <= 0f)
			{
				if (PLServer.Instance != null)
				{
					foreach (PLPersistantShipInfo plpersistantShipInfo in PLServer.Instance.AllPSIs)
					{
						if (plpersistantShipInfo != null && plpersistantShipInfo.ShipInstance == this)
						{
							plpersistantShipInfo.IsShipDestroyed = true;
						}
					}
				}
				// Destroying a non-player ship of faction 0 to 5 that is hostile to the player
				// ship, not flagged and not abandoned costs the crew 2 reputation, and 2 more if
				// it had the reputable modifier.
				if (!this.GetIsPlayerShip() && PhotonNetwork.isMasterClient && PLEncounterManager.Instance.PlayerShip != null && PLServer.Instance != null && this.FactionID != -1 && this.FactionID < 6 && !this.IsFlagged && this.HostileShips.Contains(PLEncounterManager.Instance.PlayerShip.ShipID) && !this.IsAbandoned())
				{
					bool hasSubspaceComms = this.HasModifier(EShipModifierType.SUBSPACE_COMMS);
					bool isReputable = this.HasModifier(EShipModifierType.REPUTABLE);
					// Blocked long-range comms stop the loss unless the ship has the subspace
					// comms modifier.
					if (!PLServer.Instance.LongRangeCommsDisabled || hasSubspaceComms)
					{
						if (PLServer.Instance.LongRangeCommsDisabled && hasSubspaceComms)
						{
							PLServer.Instance.AddToShipLog("INFO", PLReadableStringManager.Instance.GetFormattedResultFromInputString(this.ShipName) + " was somehow able to still report with blocked long range comms!", Color.white, false, null, null, -1, 0);
						}
						PLServer.Instance.RepLevels[this.FactionID] -= 2;
						PLServer.Instance.AddToShipLog("REP", "-2 Rep for " + PLGlobal.GetFactionTextForFactionID(this.FactionID) + " (due to destroying ship)", Color.white, false, null, null, -1, 0);
						if (isReputable)
						{
							PLServer.Instance.AddToShipLog("INFO", PLReadableStringManager.Instance.GetFormattedResultFromInputString(this.ShipName) + " appears to have been important!", Color.white, false, null, null, -1, 0);
							PLServer.Instance.RepLevels[this.FactionID] -= 2;
							PLServer.Instance.AddToShipLog("REP", "Additional -2 Rep for " + PLGlobal.GetFactionTextForFactionID(this.FactionID) + " (due to destroying ship)", Color.white, false, null, null, -1, 0);
						}
					}
					else
					{
						PLServer.Instance.AddToShipLog("REP", "Long range transmission blocked (prevented Reputation loss)", Color.white, false, null, null, -1, 0);
					}
				}
			}
			// Objects tagged "SMP" are unparented so they are not destroyed together with the
			// ship.
			GameObject[] array = GameObject.FindGameObjectsWithTag("SMP");
			foreach (GameObject gameObject in array)
			{
				gameObject.transform.parent = null;
			}
			// Every equipped component is unequipped before the object goes away.
			if (this.MyStats != null)
			{
				foreach (PLShipComponent plshipComponent in this.MyStats.AllComponents)
				{
					if (plshipComponent != null && plshipComponent.IsEquipped)
					{
						plshipComponent.Unequip();
					}
				}
			}
			if (!this.GetIsPlayerShip() && this.MyStats.HullCurrent <= 0f)
			{
				PLMissionObjective_KillShipOfType.OnShipDeath(this);
				PLMissionObjective_KillShipOfName.OnShipDeath(this);
			}
		}
	}

	public virtual Vector3 GetShipSoundEffectLocation()
	{
		return this.Exterior.transform.position;
	}

	/// <summary>
	/// Physical damage types feed PhysicalDamageCounter and the shield frequency mode 1 reduction;
	/// all other types count as energy.
	/// </summary>
	public static bool IsDamageTypePhysical(EDamageType dmgType)
	{
		return dmgType == EDamageType.E_PHYSICAL || dmgType == EDamageType.E_SEEKERBLADE || dmgType == EDamageType.E_COLLISION || dmgType == EDamageType.E_REACTOR_TARGETED_PHYS || dmgType == EDamageType.E_SHIELD_PIERCE_PHYS || dmgType == EDamageType.E_FIRE || dmgType == EDamageType.E_BIOHAZARD;
	}

	/// <summary>
	/// Applies one hit and returns the damage left after shields, before system damage. Order:
	/// hostility and reputation, cloak break, type factors, supershield, shield, hull, systems,
	/// then the death check.
	/// </summary>
	public virtual float TakeDamage(float dmg, bool bottomHit, EDamageType dmgType, float randomNum, int SystemTargetID, PLShipInfoBase attackingShip, int turretID)
	{
		PLTurret plturret = null;
		if (attackingShip != null)
		{
			plturret = attackingShip.GetTurretAtID(turretID);
		}
		// Deathseeker drones and seekerblade damage skip hostility, reputation, the damage time
		// and the alert raise.
		if (this.ShipTypeID != EShipType.E_DEATHSEEKER_DRONE && dmgType != EDamageType.E_SEEKERBLADE)
		{
			// Turret fire counts as an attack only when human-controlled or aimed at this ship; an
			// unknown turret (null) counts too.
			if (attackingShip != null && attackingShip != this && (plturret == null || plturret.IsCurrentlyControlledByHuman() || plturret.ShipsIDsTargeted.Contains(this.ShipID)))
			{
				// Reputation drops once per attacking player ship; AttackingShips_RepRemoved
				// records the attacker so later hits cost nothing more.
				if (PhotonNetwork.isMasterClient && attackingShip.GetIsPlayerShip() && this.FactionID != -1 && this.FactionID < 6 && !this.IsFlagged && !this.IsAbandoned() && !this.AttackingShips_RepRemoved.Contains(attackingShip.ShipID) && PLServer.Instance != null && this.FactionID < PLServer.Instance.RepLevels.Length)
				{
					bool hasSubspaceComms = this.HasModifier(EShipModifierType.SUBSPACE_COMMS);
					bool isReputable = this.HasModifier(EShipModifierType.REPUTABLE);
					if (!PLServer.Instance.LongRangeCommsDisabled || hasSubspaceComms)
					{
						if (PLServer.Instance.LongRangeCommsDisabled && hasSubspaceComms)
						{
							PLServer.Instance.AddToShipLog("INFO", PLReadableStringManager.Instance.GetFormattedResultFromInputString(this.ShipName) + " was somehow able to still report with blocked long range comms!", Color.white, false, null, null, -1, 0);
						}
						PLServer.Instance.RepLevels[this.FactionID]--;
						PLServer.Instance.AddToShipLog("REP", "-1 Rep for " + PLGlobal.GetFactionTextForFactionID(this.FactionID) + " (due to attacking ship)", Color.white, false, null, null, -1, 0);
						if (isReputable)
						{
							PLServer.Instance.AddToShipLog("INFO", PLReadableStringManager.Instance.GetFormattedResultFromInputString(this.ShipName) + " appears to have been important!", Color.white, false, null, null, -1, 0);
							PLServer.Instance.RepLevels[this.FactionID]--;
							PLServer.Instance.AddToShipLog("REP", "Additional -1 Rep for " + PLGlobal.GetFactionTextForFactionID(this.FactionID) + " (due to attacking ship)", Color.white, false, null, null, -1, 0);
						}
					}
					else
					{
						PLServer.Instance.AddToShipLog("REP", "Long range transmission blocked (prevented Reputation loss)", Color.white, false, null, null, -1, 0);
					}
					this.AttackingShips_RepRemoved.Add(attackingShip.ShipID);
				}
				this.AddHostileShip(attackingShip);
			}
			// Infected damage does not refresh the damage time, so the timers keyed to it keep
			// running.
			if (dmgType != EDamageType.E_INFECTED)
			{
				this.LastDamageRecievedTime = Time.time;
			}
			if (PhotonNetwork.isMasterClient)
			{
				this.AlertLevel = 2;
			}
		}
		// A hit over 5 damage on the master drops a cloak that has been on for more than 6 s.
		if (Time.time - this.LastCloakingSystemActivatedTime > 6f && dmg > 5f && PhotonNetwork.isMasterClient)
		{
			this.SetIsCloakingSystemActive(false);
			PLShipInfo.hasPlayedCloakOn = false;
			PLShipInfo.hasPlayedCloakPower = false;
		}
		float shieldPierceFactor = 1f;
		float systemDamageFactor = 1f;
		float shieldDamageFactor = 1f;
		float hullDamageFactor = 1f;
		bool isPhase = false;
		// Type factors: lightning 4 times and infected 6 times on shields, beams 0.85 on shields
		// and 1.1 on systems, phase 4 times on systems.
		switch (dmgType)
		{
		case EDamageType.E_LIGHTNING:
			hullDamageFactor = 1f;
			shieldDamageFactor = 4f;
			break;
		case EDamageType.E_BEAM:
			systemDamageFactor = 1.1f;
			hullDamageFactor = 1f;
			shieldDamageFactor = 0.85f;
			break;
		case EDamageType.E_SHIELD_PIERCE_PHYS:
			shieldPierceFactor = 0.2f;
			break;
		case EDamageType.E_INFECTED:
			hullDamageFactor = 1f;
			shieldDamageFactor = 6f;
			break;
		case EDamageType.E_PHASE:
			isPhase = true;
			break;
		}
		// A supershield absorbs everything; the hostility, reputation and cloak steps above have
		// already run.
		if (this.IsSupershieldActive())
		{
			return 0f;
		}
		// Collisions in alien space caves deal a tenth of their damage, and the damage counters
		// see the reduced value.
		if (dmgType == EDamageType.E_COLLISION && PLServer.GetCurrentSector() != null && PLServer.GetCurrentSector().VisualIndication == ESectorVisualIndication.ALIEN_SPACE_CAVE)
		{
			dmg *= 0.1f;
		}
		float result = dmg;
		bool isPhysical = PLShipInfoBase.IsDamageTypePhysical(dmgType);
		if (isPhysical)
		{
			this.PhysicalDamageCounter += dmg;
		}
		else
		{
			this.EnergyDamageCounter += dmg;
		}
		// With the shield up, TakeShieldDamage returns the part that gets through. For 100 damage
		// of which the shield absorbs 70, result is 30 and the log reports 70 shield damage.
		if (this.ShieldIsActive)
		{
			float freqFactor = 1f;
			// Frequency mode 0 reduces energy hits and mode 1 physical hits by GetShieldFreqPosAmt
			// percent; the shield weak-point weakness disables the reduction.
			if (!this.IsSensorWeaknessActive(ESensorWeakness.SHLD_WEAKPOINT))
			{
				if (this.ShieldFreqMode == 0 && !isPhysical)
				{
					freqFactor *= 1f - PLGlobal.GetShieldFreqPosAmt(this.GetIsPlayerShip()) * 0.01f;
				}
				else if (this.ShieldFreqMode == 1 && isPhysical)
				{
					freqFactor *= 1f - PLGlobal.GetShieldFreqPosAmt(this.GetIsPlayerShip()) * 0.01f;
				}
			}
			float shieldDamage = dmg;
			result = this.MyStats.TakeShieldDamage(shieldDamage, dmgType, shieldDamageFactor, freqFactor);
			shieldDamage = dmg - result;
			if (attackingShip != null)
			{
				string text = string.Empty;
				if (plturret != null)
				{
					text = " [" + plturret.Name + "]";
				}
				PLServer.Instance.AddToShipLog("DMG", string.Concat(new string[]
				{
					"<color=white>",
					PLReadableStringManager.Instance.GetFormattedResultFromInputString(attackingShip.ShipName),
					"</color> damaged <color=white>",
					this.ShipName,
					"</color> for ",
					shieldDamage.ToString("0"),
					" shield damage",
					text
				}), Color.red, false, attackingShip, this, turretID, 0);
			}
			if (shieldDamage > 0f)
			{
				this.LastShldDamageRecievedTime = Time.time;
				PLMusic.SetRTPCValue("damage_amount", dmg);
				PLMusic.SetSwitch("location", "external", this.Exterior);
				if (dmgType != EDamageType.E_FIRE)
				{
					PLMusic.PostEvent("play_generic_external_shield_engage", this.Exterior);
				}
				else
				{
					PLMusic.PostEvent("play_ship_generic_external_weapon_flamelance_shield_impact", this.Exterior);
				}
			}
		}
		// The pilot's talents below scale hull and system damage on this ship.
		PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(this.MyStats.Ship.GetCurrentShipControllerPlayerID());
		if (result > 0f)
		{
			// Lightning that reaches the hull has a 2% chance on the master to turn startup switch
			// 0 off.
			if (dmgType == EDamageType.E_LIGHTNING && PhotonNetwork.isMasterClient && UnityEngine.Random.Range(0, 100) < 2)
			{
				PLServer.Instance.photonView.RPC("SetStartupSwitchStatus", PhotonTargets.All, new object[]
				{
					this.ShipID,
					0,
					false
				});
			}
			if (dmgType == EDamageType.E_FIRE && PhotonNetwork.isMasterClient)
			{
				// Fire that gets through heats the reactor by 0.3 per point; biohazard raises the
				// acid boost by 0.02 per point, up to 1 per hit, so 30 through adds 0.6.
				this.MyStats.ReactorTempCurrent += result * 0.3f;
			}
			if (dmgType == EDamageType.E_BIOHAZARD && PhotonNetwork.isMasterClient)
			{
				this.AcidicAtmoBoostAlpha += Mathf.Clamp01(result * 0.02f);
			}
			// Each point of Talents[36] cuts hull damage by 5%, so 2 points leaves 90%.
			if (playerFromPlayerID != null)
			{
				result *= 1f - playerFromPlayerID.Talents[36] * 0.05f;
			}
			// The previous hull-hit time is kept so the impact sound below can wait a random 0.5
			// to 2.5 s between hits.
			float previousHullDamageTime = this.LastHullDamageRecievedTime;
			this.LastHullDamageRecievedTime = Time.time;
			float hullDamage = this.MyStats.TakeHullDamage(result * hullDamageFactor, dmgType);
			if (attackingShip != null)
			{
				string text2 = string.Empty;
				if (plturret != null)
				{
					text2 = " [" + plturret.Name + "]";
				}
				PLServer.Instance.AddToShipLog("DMG", string.Concat(new string[]
				{
					"<color=white>",
					PLReadableStringManager.Instance.GetFormattedResultFromInputString(attackingShip.ShipName),
					"</color> damaged <color=white>",
					PLReadableStringManager.Instance.GetFormattedResultFromInputString(this.ShipName),
					"</color> for ",
					hullDamage.ToString("0"),
					" hull damage",
					text2
				}), Color.red, false, null, null, -1, 0);
			}
			if ((PLNetworkManager.Instance.ViewedPawn == null && this.GetIsPlayerShip()) || (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.CurrentShip != null && PLNetworkManager.Instance.ViewedPawn.CurrentShip == this))
			{
				// Impact sounds play only for the ship being viewed, or for the player ship when
				// no pawn is viewed, and only for hits over 15.
				if (result > 15f && Time.time - previousHullDamageTime > 0.5f + UnityEngine.Random.Range(0f, 2f))
				{
					string text3 = "play_ship_generic_enemy_weapon_hit";
					if (plturret != null)
					{
						switch (plturret.ActualSlotType)
						{
						case ESlotType.E_COMP_TURRET:
							switch ((ETurretType)plturret.SubType)
							{
							case ETurretType.LASER:
							case ETurretType.FOCUS_LASER:
								text3 = "play_ship_generic_external_weapon_laser_impact";
								break;
							case ETurretType.SPREAD:
								text3 = "play_ship_generic_external_weapon_scattergun_impact";
								break;
							case ETurretType.BIO:
								text3 = "play_ship_generic_external_weapon_biohazard_impact";
								break;
							}
							break;
						case ESlotType.E_COMP_MAINTURRET:
							text3 = "play_ship_generic_external_weapon_maingun_impact";
							break;
						}
					}
					if (text3 != string.Empty)
					{
						PLMusic.SetRTPCValue("damage_amount", dmg);
						PLMusic.SetSwitch("location", "external", this.Exterior);
						PLMusic.PostEvent(text3, this.Exterior);
					}
					// Creak chance in percent is half the damage, so a 40 damage hit creaks 20% of
					// the time.
					if (UnityEngine.Random.Range(0, 100) < Mathf.RoundToInt(result * 0.5f) && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.CurrentShip == this)
					{
						PLMusic.SetRTPCValue("damage_amount", dmg);
						PLMusic.SetSwitch("location", "external", this.Exterior);
						PLMusic.PostEvent("play_ship_generic_internal_metal_creak", this.Exterior);
					}
				}
			}
			// System multiplier: (1 - 0.05 per point of Talents[35]), times 4 for phase, times
			// 0.33.
			float systemDamageMultiplier = 1f;
			if (playerFromPlayerID != null)
			{
				systemDamageMultiplier = 1f - playerFromPlayerID.Talents[35] * 0.05f;
			}
			if (isPhase)
			{
				systemDamageMultiplier *= 4f;
			}
			systemDamageMultiplier *= 0.33f;
			// A targeted system takes 15% of hull damage times the factors; 100 hull damage with
			// no talents and no phase gives 100 * 0.15 * 0.33 = 4.95.
			if (SystemTargetID != -1)
			{
				PLMainSystem systemFromID = this.GetSystemFromID(SystemTargetID);
				if (systemFromID != null)
				{
					systemFromID.TakeDamage(hullDamage * 0.15f * systemDamageFactor * systemDamageMultiplier);
				}
			}
			else if (this.IsSensorWeaknessActive(ESensorWeakness.ATTUNE_DMG))
			{
				// Attuned damage goes to the system ID held in weakness data slot 0, at 5% of hull
				// damage.
				PLMainSystem systemFromID2 = this.GetSystemFromID(this.GetSensorWeaknessDataFromID(0));
				if (systemFromID2 != null)
				{
					systemFromID2.TakeDamage(hullDamage * 0.05f * systemDamageFactor * systemDamageMultiplier);
				}
			}
			else if (!bottomHit || this.MyStats.GetShipComponent<PLHullPlating>(ESlotType.E_COMP_HULLPLATING, false) == null)
			{
				// Otherwise a pseudo-random system takes 5%, picked as round(randomNum * 4301) %
				// 4; randomNum 0.25 gives 1075 % 4 = 3. Bottom hits on ships with hull plating
				// skip this.
				int systemCount = 4;
				int systemID = Mathf.RoundToInt(randomNum * 4301f) % systemCount;
				PLMainSystem systemFromID3 = this.GetSystemFromID(systemID);
				if (systemFromID3 != null)
				{
					systemFromID3.TakeDamage(hullDamage * 0.05f * systemDamageFactor * systemDamageMultiplier);
				}
			}
		}
		// Only the master destroys the ship; other clients run this without effect.
		this.DestroySelfIfDead(attackingShip);
		return result;
	}

	/// <summary>
	/// The shield-disable, shield weak-point and cyber-defence weaknesses last 60 s; all others
	/// last 30 s.
	/// </summary>
	public static int GetSensorWeaknessTimeInSeconds(ESensorWeakness weakness)
	{
		int result = 30;
		switch (weakness)
		{
		case ESensorWeakness.QT_SHLDS_DISABLE:
		case ESensorWeakness.SHLD_WEAKPOINT:
		case ESensorWeakness.CYBERDEF_WEAKNESS:
			result = 60;
			break;
		}
		return result;
	}

	/// <summary>
	/// Fraction of the weakness's lifetime already elapsed: a 30 s weakness started 12 s ago gives
	/// 1 - 18000 / 30000 = 0.4.
	/// </summary>
	public float GetCurrentSensorWeaknessLifetimeAlpha(ESensorWeakness weakness)
	{
		int sensorWeaknessTimeInSeconds = PLShipInfoBase.GetSensorWeaknessTimeInSeconds(weakness);
		int endTime = this.SensorWeaknessActiveStartTime[(int)weakness] + sensorWeaknessTimeInSeconds * 1000;
		int estimatedServerMs = PLServer.Instance.GetEstimatedServerMs();
		return 1f - (endTime - (float)estimatedServerMs) / (sensorWeaknessTimeInSeconds * 1000);
	}

	/// <summary>
	/// False before any weakness is received, for an ID out of range, or once the lifetime has
	/// passed since the recorded start.
	/// </summary>
	public bool IsSensorWeaknessActive(ESensorWeakness weakness)
	{
		if (this.SensorWeaknessActiveStartTime == null)
		{
			return false;
		}
		int index = (int)weakness;
		int sensorWeaknessTimeInSeconds = PLShipInfoBase.GetSensorWeaknessTimeInSeconds(weakness);
		return index >= 0 && this.SensorWeaknessActiveStartTime.Length > index && PLGlobal.WithinTimeLimit(PLServer.Instance.GetEstimatedServerMs(), this.SensorWeaknessActiveStartTime[index], sensorWeaknessTimeInSeconds * 1000);
	}

	/// <summary>
	/// RPC that lazily creates six slots, each starting inactive (int.MinValue) with data -1.
	/// </summary>
	[PunRPC]
	public void AddSensorWeakness(int weaknessID, int startTime, int data)
	{
		if (this.SensorWeaknessActiveStartTime == null || this.SensorWeaknessData == null)
		{
			this.SensorWeaknessActiveStartTime = new int[6];
			this.SensorWeaknessData = new int[6];
			for (int i = 0; i < this.SensorWeaknessActiveStartTime.Length; i++)
			{
				this.SensorWeaknessActiveStartTime[i] = int.MinValue;
			}
			for (int j = 0; j < this.SensorWeaknessData.Length; j++)
			{
				this.SensorWeaknessData[j] = -1;
			}
		}
		// A valid ID clears every other start time, so at most one weakness is active at a time;
		// data in other slots is left alone.
		if (weaknessID >= 0 && this.SensorWeaknessActiveStartTime.Length > weaknessID && this.SensorWeaknessData.Length > weaknessID)
		{
			for (int k = 0; k < this.SensorWeaknessActiveStartTime.Length; k++)
			{
				this.SensorWeaknessActiveStartTime[k] = int.MinValue;
			}
			this.SensorWeaknessActiveStartTime[weaknessID] = startTime;
			this.SensorWeaknessData[weaknessID] = data;
			this.LastRecievedWeaknessTime = Time.time;
		}
	}

	/// <summary>
	/// Returns -1 before any weakness has arrived and for IDs out of range.
	/// </summary>
	public int GetSensorWeaknessDataFromID(int weaknessID)
	{
		if (this.SensorWeaknessData == null)
		{
			return -1;
		}
		if (weaknessID >= 0 && this.SensorWeaknessData.Length > weaknessID)
		{
			return this.SensorWeaknessData[weaknessID];
		}
		return -1;
	}

	/// <summary>
	/// Master only; the 0.01 margin counts nearly-empty hull as dead.
	/// </summary>
	public virtual void DestroySelfIfDead(PLShipInfoBase attackingShip)
	{
		if (PhotonNetwork.isMasterClient && this.MyStats != null && this.MyStats.HullCurrent <= 0.01f)
		{
			this.DestroySelf(attackingShip);
		}
	}

	/// <summary>
	/// Higher own bravery lowers the result: 0.8 against 0.2 gives 0.5 - 0.21 = 0.29. The result is
	/// not clamped, so a difference of 2 gives -0.2.
	/// </summary>
	public float GetChanceOfIntimidation(PLShipInfoBase otherShip)
	{
		float braveryDifference = this.BehaviorChance_Bravery - otherShip.BehaviorChance_Bravery;
		return 0.5f - braveryDifference * 0.35f;
	}

	/// <summary>
	/// Player ships explode and are removed with no rewards; other ships also log the kill, notify
	/// progress and stats, and on the master hand out XP, chaos, scrap and credits.
	/// </summary>
	public void DestroySelf(PLShipInfoBase attackingShip)
	{
		if (this.GetIsPlayerShip())
		{
			this.AboutToBeDestroyed();
			PLServer.Instance.photonView.RPC("ClientCreateShipExplosion", PhotonTargets.All, new object[]
			{
				this.Exterior.transform.position,
				this.Exterior.transform.rotation,
				this.ShipExplosionID,
				false
			});
			PhotonNetwork.Destroy(this.ShipRoot);
		}
		else if (!this.GetIsPlayerShip())
		{
			// The kill log entry appears only when the attacker is known; the crew XP below is
			// granted either way.
			if (attackingShip != null)
			{
				PLServer.Instance.AddToShipLog("SK", string.Concat(new string[]
				{
					"<color=white>",
					PLReadableStringManager.Instance.GetFormattedResultFromInputString(attackingShip.ShipName),
					"</color> destroyed <color=white>",
					PLReadableStringManager.Instance.GetFormattedResultFromInputString(this.ShipName),
					"</color>"
				}), Color.red, false, null, null, -1, 0);
			}
			PLGameProgressManager.Instance.OnEnemyShipDestroyed();
			PLNetworkManager.Instance.SendStatEvent("DefeatEnemyShip", base.GetType().ToString(), true);
			this.AboutToBeDestroyed();
			PLServer.Instance.photonView.RPC("ClientCreateShipExplosion", PhotonTargets.All, new object[]
			{
				this.Exterior.transform.position,
				this.Exterior.transform.rotation,
				this.ShipExplosionID,
				false
			});
			if (PLServer.Instance != null && PhotonNetwork.isMasterClient)
			{
				if (attackingShip != null)
				{
					PLServer.Instance.AddToShipLog("XP", "You earned 1 XP (from enemy ship kill)", Color.white, false, null, null, -1, 0);
				}
				PLServer.Instance.AddOneCrewXP();
				// Chaos gain is half of 0.0003 * credits, capped at 0.5: 2000 credits gives 0.3,
				// and 3334 or more gives 0.5.
				float chaosGain = 0.5f * Mathf.Clamp01(0.0003f * this.CreditsLeftBehind);
				// The chaos log line is shown only below 6 chaos, but the gain is added either
				// way.
				if (PLServer.Instance.ChaosLevel < 6f)
				{
					PLServer.Instance.AddToShipLog("CHAOS", "+" + chaosGain.ToString("0.0") + " Chaos (from enemy ship kill)", Color.white, false, null, null, -1, 0);
				}
				PLServer.Instance.ChaosLevel += chaosGain;
				if (this.DropScrap)
				{
					List<PLShipComponent> list = new List<PLShipComponent>();
					list.AddRange(this.MyStats.AllComponents);
					// Fisher-Yates shuffle with the shared static rng, so the scrap drops below
					// take components in random order.
					int i = list.Count;
					while (i > 1)
					{
						i--;
						int index = PLShipInfoBase.rng.Next(i + 1);
						PLShipComponent value = list[index];
						list[index] = list[i];
						list[i] = value;
					}
					// Scrap count is 2 plus one per 2000 credits, plus 3 with any modifier: 5000
					// credits gives 4, or 7 with modifiers.
					int scrapCount = 2 + this.CreditsLeftBehind / 2000;
					if (this.GetModifiers() != 0)
					{
						scrapCount += 3;
					}
					for (int j = 0; j < scrapCount; j++)
					{
						// Each drop takes the next shuffled component's hash; once they run out,
						// drops send -1 instead.
						if (list.Count > 0 && list[0] != null)
						{
							PLServer.Instance.photonView.RPC("CreateSpecificShipScrapAtLocation", PhotonTargets.All, new object[]
							{
								this.Exterior.transform.position + UnityEngine.Random.onUnitSphere * 20f,
								this.Exterior.transform.position,
								(int)list[0].getHash(),
								false
							});
							list.RemoveAt(0);
						}
						else
						{
							PLServer.Instance.photonView.RPC("CreateSpecificShipScrapAtLocation", PhotonTargets.All, new object[]
							{
								this.Exterior.transform.position + UnityEngine.Random.onUnitSphere * 20f,
								this.Exterior.transform.position,
								-1,
								false
							});
						}
					}
					this.LeaveExtraScrap();
				}
				PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
				PLServer.Instance.CurrentCrewCredits += this.CreditsLeftBehind;
				PLGameProgressManager.Instance.OnCreditsEarned(this.CreditsLeftBehind);
				PLServer.Instance.AddToShipLog("CR", "+" + this.CreditsLeftBehind.ToString() + " Credits (from enemy ship kill)", Color.white, false, null, null, -1, 0);
				if (cachedFriendlyPlayerOfClass != null)
				{
					// Scavenger bonus is 5% of the credits per point of Talents[6]: 3 points on
					// 4000 credits adds 600.
					int bonusCredits = Mathf.RoundToInt(cachedFriendlyPlayerOfClass.Talents[6] * 0.05f * this.CreditsLeftBehind);
					PLServer.Instance.CurrentCrewCredits += bonusCredits;
					PLGameProgressManager.Instance.OnCreditsEarned(bonusCredits);
					if (bonusCredits > 0)
					{
						PLServer.Instance.AddToShipLog("CR", "+" + bonusCredits.ToString() + " Credits (from Scavenger bonus)", Color.white, false, null, null, -1, 0);
					}
				}
			}
			PhotonNetwork.Destroy(this.ShipRoot);
		}
	}

	/// <summary>
	/// Aggressiveness 1 gives 0.1 and 0 gives 1.
	/// </summary>
	public float GetChanceOfDiplomacy(PLShipInfoBase otherShip)
	{
		return 1f - this.BehaviorChance_Aggressiveness * 0.9f;
	}

	public float GetChanceOfTrade(PLShipInfoBase otherShip)
	{
		return 1f - this.BehaviorChance_Aggressiveness * 0.9f;
	}

	/// <summary>
	/// The science-lab target maps to ComputerSystem; unknown targets return null.
	/// </summary>
	public virtual PLMainSystem GetSystemFromETarget(ETarget inTarget)
	{
		switch (inTarget)
		{
		case ETarget.E_TARGET_ENGINEERING:
			return this.EngineeringSystem;
		case ETarget.E_TARGET_WEAPONS:
			return this.WeaponsSystem;
		case ETarget.E_TARGET_LIFESUPPORT:
			return this.LifeSupportSystem;
		case ETarget.E_TARGET_SCIENCELAB:
			return this.ComputerSystem;
		default:
			return null;
		}
	}

	/// <summary>
	/// Returns the first auto turret whose AutoTurretID matches, or null.
	/// </summary>
	public PLTurret GetAutoTurretAtID(int inID)
	{
		if (this.MyStats != null)
		{
			List<PLShipComponent> componentsOfType = this.MyStats.GetComponentsOfType(ESlotType.E_COMP_AUTO_TURRET, false);
			foreach (PLShipComponent plshipComponent in componentsOfType)
			{
				PLTurret plturret = plshipComponent as PLTurret;
				if (plturret != null && plturret.AutoTurretID == inID)
				{
					return plturret;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Regular turrets are searched before the main turret, and the first TurretID match wins.
	/// </summary>
	public PLTurret GetTurretAtID(int inID)
	{
		if (this.MyStats != null)
		{
			List<PLShipComponent> componentsOfType = this.MyStats.GetComponentsOfType(ESlotType.E_COMP_TURRET, false);
			componentsOfType.AddRange(this.MyStats.GetComponentsOfType(ESlotType.E_COMP_MAINTURRET, false));
			foreach (PLShipComponent plshipComponent in componentsOfType)
			{
				PLTurret plturret = plshipComponent as PLTurret;
				if (plturret != null && plturret.TurretID == inID)
				{
					return plturret;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// IDs 0 to 3 map to engineering, weapons, life support and computer, the order the four-slot
	/// loops in Update and TakeDamage use.
	/// </summary>
	public virtual PLMainSystem GetSystemFromID(int inID)
	{
		switch (inID)
		{
		case 0:
			return this.EngineeringSystem;
		case 1:
			return this.WeaponsSystem;
		case 2:
			return this.LifeSupportSystem;
		case 3:
			return this.ComputerSystem;
		default:
			return null;
		}
	}

	/// <summary>
	/// Drives thruster visuals from thrust, throttle and engineering health, and the small-thruster
	/// sound from how many manoeuvre nozzles fire.
	/// </summary>
	private void UpdateThrusters()
	{
		bool showThrusters = false;
		// For the local pawn's own ship, thrusters show only in the "Pilot" camera mode; other
		// ships always show them.
		if (PLNetworkManager.Instance.MyLocalPawn != null && this == PLNetworkManager.Instance.MyLocalPawn.CurrentShip)
		{
			showThrusters = (PLCameraSystem.Instance.GetModeString() == "Pilot");
		}
		else
		{
			showThrusters = true;
		}
		// Light, particle system and original colour are cached once per nozzle; an empty cache is
		// rebuilt on a later frame.
		if (this.AllReverseThrusterInfos.Count == 0)
		{
			foreach (GameObject gameObject in this.ReverseThrusters)
			{
				if (gameObject != null)
				{
					ThrusterInfo thrusterInfo = new ThrusterInfo();
					thrusterInfo.PS = gameObject.GetComponent<ParticleSystem>();
					thrusterInfo.Light = gameObject.GetComponent<Light>();
					if (thrusterInfo.Light != null)
					{
						thrusterInfo.OrigColor = thrusterInfo.Light.color;
					}
					else if (thrusterInfo.PS != null)
					{
						thrusterInfo.OrigColor = thrusterInfo.PS.startColor;
					}
					this.AllReverseThrusterInfos.Add(thrusterInfo);
				}
			}
		}
		if (this.AllThrusterInfos.Count == 0)
		{
			foreach (GameObject gameObject2 in this.Thrusters)
			{
				if (gameObject2 != null)
				{
					ThrusterInfo thrusterInfo2 = new ThrusterInfo();
					thrusterInfo2.PS = gameObject2.GetComponent<ParticleSystem>();
					thrusterInfo2.Light = gameObject2.GetComponent<Light>();
					if (thrusterInfo2.Light != null)
					{
						thrusterInfo2.OrigColor = thrusterInfo2.Light.color;
					}
					else if (thrusterInfo2.PS != null)
					{
						thrusterInfo2.OrigColor = thrusterInfo2.PS.startColor;
					}
					this.AllThrusterInfos.Add(thrusterInfo2);
				}
			}
		}
		foreach (ThrusterMatInfo thrusterMatInfo in this.ReverseThrusterRendererMaterials)
		{
			// Intensity is clamp01(0.5 * thrust * throttle * health); the reverse side negates
			// throttle. Thrust 1 and health 1 at throttle 0.8 give 0.4 forward and 0 reverse.
			float intensity = Mathf.Clamp01(0.5f * this.MyStats.ThrustOutputCurrent * -this.MyShipControl.Throttle * this.EngineeringSystem.GetHealthRatio());
			// Material glow scales up to 12 times and reaches full brightness at intensity 1/3 on
			// the reverse side, 1/4 on the forward side.
			Color color = Color.Lerp(thrusterMatInfo.OrigColor, Color.white, Mathf.Clamp01(intensity)) * Mathf.Clamp01(intensity * 3f) * 12f;
			thrusterMatInfo.Mat.color = color;
			thrusterMatInfo.Mat.SetColor("_EmissionColor", color);
		}
		foreach (ThrusterInfo thrusterInfo3 in this.AllReverseThrusterInfos)
		{
			float intensity2 = Mathf.Clamp01(0.5f * this.MyStats.ThrustOutputCurrent * -this.MyShipControl.Throttle * this.EngineeringSystem.GetHealthRatio());
			Color color2 = Color.Lerp(thrusterInfo3.OrigColor, Color.white, Mathf.Clamp01(intensity2 * 2f));
			if (!this.InWarp && showThrusters)
			{
				if (thrusterInfo3.Light != null)
				{
					thrusterInfo3.Light.color = color2;
					// At intensity 0.4 the nozzle light is 17.6 and the particles emit 260 per
					// second.
					thrusterInfo3.Light.intensity = intensity2 * 44f;
				}
				if (thrusterInfo3.PS != null)
				{
					thrusterInfo3.PS.startColor = color2;
					// Zero intensity stops emission outright rather than leaving the 100 baseline.
					if (intensity2 == 0f)
					{
						thrusterInfo3.PS.emissionRate = 0f;
					}
					else
					{
						thrusterInfo3.PS.emissionRate = 100f + intensity2 * 400f;
					}
				}
			}
			else
			{
				// In warp, or with thrusters hidden, lights and emission go to 0 while the cached
				// colours are kept.
				if (thrusterInfo3.Light != null)
				{
					thrusterInfo3.Light.intensity = 0f;
				}
				if (thrusterInfo3.PS != null)
				{
					thrusterInfo3.PS.emissionRate = 0f;
				}
			}
		}
		foreach (ThrusterMatInfo thrusterMatInfo2 in this.ThrusterRendererMaterials)
		{
			float intensity3 = Mathf.Clamp01(0.5f * this.MyStats.ThrustOutputCurrent * this.MyShipControl.Throttle * this.EngineeringSystem.GetHealthRatio());
			Color color3 = Color.Lerp(thrusterMatInfo2.OrigColor, Color.white, Mathf.Clamp01(intensity3 * 2f)) * Mathf.Clamp01(intensity3 * 4f) * 12f;
			thrusterMatInfo2.Mat.color = color3;
			thrusterMatInfo2.Mat.SetColor("_EmissionColor", color3);
		}
		foreach (ThrusterInfo thrusterInfo4 in this.AllThrusterInfos)
		{
			float intensity4 = Mathf.Clamp01(0.5f * this.MyStats.ThrustOutputCurrent * this.MyShipControl.Throttle * this.EngineeringSystem.GetHealthRatio());
			Color color4 = Color.Lerp(thrusterInfo4.OrigColor, Color.white, Mathf.Clamp01(intensity4 * 2f));
			if (!this.InWarp && showThrusters)
			{
				if (thrusterInfo4.Light != null)
				{
					thrusterInfo4.Light.color = color4;
					thrusterInfo4.Light.intensity = intensity4 * 44f;
				}
				if (thrusterInfo4.PS != null)
				{
					thrusterInfo4.PS.startColor = color4;
					if (intensity4 == 0f)
					{
						thrusterInfo4.PS.emissionRate = 0f;
					}
					else
					{
						thrusterInfo4.PS.emissionRate = 100f + intensity4 * 400f;
					}
				}
			}
			else
			{
				if (thrusterInfo4.Light != null)
				{
					thrusterInfo4.Light.intensity = 0f;
				}
				if (thrusterInfo4.PS != null)
				{
					thrusterInfo4.PS.emissionRate = 0f;
				}
			}
		}
		// Ambient light components are re-cached when the arrays' lengths differ.
		if (this.AmbientThrusters_Lights == null || this.AmbientThrusters.Length != this.AmbientThrusters_Lights.Length)
		{
			this.AmbientThrusters_Lights = new Light[this.AmbientThrusters.Length];
			for (int l = 0; l < this.AmbientThrusters.Length; l++)
			{
				this.AmbientThrusters_Lights[l] = this.AmbientThrusters[l].GetComponent<Light>();
			}
		}
		foreach (Light light in this.AmbientThrusters_Lights)
		{
			if (!this.InWarp && showThrusters)
			{
				// Ambient lights follow twice the thrust output up to 1, with a random flicker of
				// up to 0.05 either way.
				light.intensity = Mathf.Clamp01(this.MyStats.ThrustOutputCurrent * 2f) + UnityEngine.Random.Range(-0.05f, 0.05f);
			}
			else
			{
				light.intensity = 0f;
			}
		}
		// Manoeuvre nozzles are skipped while the local player is typing.
		if (!PLNetworkManager.Instance.IsTyping && this.ExteriorTransformCached != null && this.MyShipControl != null)
		{
			if (this.DirectionalThrusters_PS == null || this.DirectionalThrusters.Length != this.DirectionalThrusters_PS.Length)
			{
				this.DirectionalThrusters_PS = new ParticleSystem[this.DirectionalThrusters.Length];
				for (int m = 0; m < this.DirectionalThrusters.Length; m++)
				{
					this.DirectionalThrusters_PS[m] = this.DirectionalThrusters[m].GetComponent<ParticleSystem>();
				}
			}
			float smallThrusterAmount = 0f;
			// Input torque is turned into the ship's local frame, so the x, y and z tests below
			// are pitch, yaw and roll about the ship's own axes.
			Vector3 localTorque = Quaternion.Inverse(this.ExteriorTransformCached.rotation) * this.MyShipControl.InputTorque;
			for (int n = 0; n < this.DirectionalThrusters_PS.Length; n++)
			{
				ParticleSystem particleSystem = this.DirectionalThrusters_PS[n];
				if (particleSystem != null)
				{
					if (!showThrusters)
					{
						particleSystem.emissionRate = 0f;
						PLGlobal.SafeGameObjectSetActive(particleSystem.gameObject, false);
					}
					else
					{
						PLGlobal.SafeGameObjectSetActive(particleSystem.gameObject, true);
						float thrustAmount = 0f;
						Vector3 exhaustDir = -particleSystem.transform.forward;
						// Translation share: the cube of how well the nozzle's exhaust lines up
						// with the input direction, times 5; a full match gives 5.
						thrustAmount = Mathf.Pow(Mathf.Clamp01(Vector3.Dot(exhaustDir, this.MyShipControl.InputManueverTranslation.normalized)), 3f) * 5f;
						if (Mathf.Abs(localTorque.z) > 0.001f)
						{
							float rollDot = Vector3.Dot(exhaustDir, this.ExteriorTransformCached.up);
							if (Mathf.Abs(rollDot) > 0.2f)
							{
								bool rollSide = particleSystem.transform.localPosition.x > 0f;
								bool rollDir = rollDot < 0f;
								bool rollTorque = localTorque.z >= 0f;
								rollSide = !rollSide;
								rollDir = !rollDir;
								rollTorque = !rollTorque;
								// With the inverted flags, roll torque is added exactly when (side
								// == direction) equals the torque flag. Example: torque z -1 makes
								// the flag true; a nozzle at x = 2 with an up-dot of -0.5 makes
								// side and direction false, so it fires.
								if ((rollSide == rollTorque && rollDir == rollTorque && rollTorque) || (rollSide != rollTorque && rollDir != rollTorque && rollTorque))
								{
									thrustAmount += Mathf.Abs(localTorque.z);
								}
								else if ((rollSide != rollTorque && rollDir == rollTorque && !rollTorque) || (rollSide == rollTorque && rollDir != rollTorque && !rollTorque))
								{
									thrustAmount += Mathf.Abs(localTorque.z);
								}
							}
						}
						// Pitch uses the same combination of flags, with the nozzle's local z and
						// the up axis.
						if (Mathf.Abs(localTorque.x) > 0.001f)
						{
							float pitchDot = Vector3.Dot(exhaustDir, this.ExteriorTransformCached.up);
							if (Mathf.Abs(pitchDot) > 0.2f)
							{
								bool pitchSide = particleSystem.transform.localPosition.z < 0f;
								bool pitchDir = pitchDot > 0f;
								bool pitchTorque = localTorque.x <= 0f;
								pitchSide = !pitchSide;
								pitchDir = !pitchDir;
								pitchTorque = !pitchTorque;
								if ((pitchSide == pitchTorque && pitchDir == pitchTorque && pitchTorque) || (pitchSide != pitchTorque && pitchDir != pitchTorque && pitchTorque))
								{
									thrustAmount += Mathf.Abs(localTorque.x);
								}
								else if ((pitchSide != pitchTorque && pitchDir == pitchTorque && !pitchTorque) || (pitchSide == pitchTorque && pitchDir != pitchTorque && !pitchTorque))
								{
									thrustAmount += Mathf.Abs(localTorque.x);
								}
							}
						}
						// Yaw uses the same combination of flags, with the nozzle's local z and
						// the right axis.
						if (Mathf.Abs(localTorque.y) > 0.001f)
						{
							float yawDot = Vector3.Dot(exhaustDir, this.ExteriorTransformCached.right);
							if (Mathf.Abs(yawDot) > 0.2f)
							{
								bool yawSide = particleSystem.transform.localPosition.z > 0f;
								bool yawDir = yawDot > 0f;
								bool yawTorque = localTorque.y <= 0f;
								yawSide = !yawSide;
								yawDir = !yawDir;
								yawTorque = !yawTorque;
								if ((yawSide == yawTorque && yawDir == yawTorque && yawTorque) || (yawSide != yawTorque && yawDir != yawTorque && yawTorque))
								{
									thrustAmount += Mathf.Abs(localTorque.y);
								}
								else if ((yawSide != yawTorque && yawDir == yawTorque && !yawTorque) || (yawSide == yawTorque && yawDir != yawTorque && !yawTorque))
								{
									thrustAmount += Mathf.Abs(localTorque.y);
								}
							}
						}
						// Nozzles over 0.2 fire with random brightness and size, and each adds 0.1
						// toward the sound threshold.
						if (thrustAmount > 0.2f)
						{
							particleSystem.emissionRate = 300f;
							particleSystem.startColor = new Color(1f, 1f, 1f, Mathf.Clamp01(thrustAmount * 0.5f)) * UnityEngine.Random.value;
							particleSystem.startSize = 0.22f * Mathf.Clamp(UnityEngine.Random.value, 0.5f, 1f);
							smallThrusterAmount += 0.1f;
						}
						else
						{
							particleSystem.emissionRate = 0f;
						}
					}
				}
			}
			bool playSmallThrusters = false;
			// The sound needs more than 0.25, so at least three nozzles firing at once.
			if (smallThrusterAmount > 0.25f)
			{
				playSmallThrusters = true;
			}
			if (playSmallThrusters != this.playingSmallThrusterSFX)
			{
				this.playingSmallThrusterSFX = playSmallThrusters;
				if (this.playingSmallThrusterSFX)
				{
					PLMusic.PostEvent("play_ship_stargazer_external_thruster_small", this.Exterior);
				}
				else
				{
					PLMusic.PostEvent("stop_ship_stargazer_external_thruster_small", this.Exterior);
				}
			}
		}
	}

	/// <summary>
	/// Acts only on a change: it resets WarpCharge and calls the current game's BeginWarp or
	/// EndWarp, which assumes the game is a PLGameShip.
	/// </summary>
	public void SetInWarp(bool inWarp)
	{
		if (this.InWarp != inWarp)
		{
			this.InWarp = inWarp;
			this.WarpCharge = 0f;
			if (PLNetworkManager.Instance.CurrentGame != null)
			{
				if (this.InWarp)
				{
					((PLGameShip)PLNetworkManager.Instance.CurrentGame).BeginWarp();
				}
				else
				{
					((PLGameShip)PLNetworkManager.Instance.CurrentGame).EndWarp();
				}
			}
		}
	}

	/// <summary>
	/// The start time is in server milliseconds: the effect runs from +1500 to +4500 ms (see
	/// IsSupershieldActive), the end is set at +5000 and it is ready again at +30000.
	/// </summary>
	[PunRPC]
	public void ActivateSupershield(int time)
	{
		this.SuperShieldChargeReadyTime = time + 30000;
		this.SuperShieldActivateStartTime = time;
		this.SuperShieldActivateEndTime = time + 5000;
	}

	[PunRPC]
	public virtual void Captain_SetTargetShip(int inShipID)
	{
		this.CaptainTargetedShipID = inShipID;
	}

	[PunRPC]
	public virtual void Captain_SetAutoMode(bool inAutoMode)
	{
	}

	[PunRPC]
	public virtual void Captain_NameShip(string inName)
	{
		this.ShipName = inName;
	}

	/// <summary>
	/// Writing and reading must keep exactly the same order and types, because reading is
	/// positional; adding a field means adding it in the same place in both halves.
	/// </summary>
	public virtual void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		// Marks this view as serialized, which lets Update send its one-time sync requests.
		this.HasSerializedView = true;
		if (stream.isWriting)
		{
			stream.SendNext(this.TeamID);
			stream.SendNext(this.InWarp);
			stream.SendNext(this.ShipName);
			stream.SendNext(this.WarpTargetID);
			stream.SendNext(this.CaptainTargetedShipID);
			stream.SendNext(this.WarpChargeState_Levels[0]);
			stream.SendNext(this.WarpChargeState_Levels[1]);
			stream.SendNext(this.WarpChargeState_Levels[2]);
			stream.SendNext((int)this.WarpChargeStage);
			stream.SendNext(this.ShipID);
			stream.SendNext(this.HostileShips.ToArray());
			stream.SendNext(this.TagID);
			stream.SendNext(this.AlertLevel);
			stream.SendNext(this.NuclearLaunchStage);
			stream.SendNext(this.NumberOfFuelCapsules);
			stream.SendNext(this.ReactorCoolingEnabled);
			stream.SendNext(this.LastReactorMeltdownBeginTime);
			stream.SendNext(this.ReactorLastCoreEjectServerTime);
			stream.SendNext(this.WarpCapsuleIsLoaded);
			stream.SendNext(this.IsFlagged);
			stream.SendNext(this.FactionID);
			stream.SendNext(this.SelectedActorID);
			stream.SendNext(this.ModifierBitField);
			stream.SendNext(this.CoreInstability);
			if (this.MySensorObjectShip != null)
			{
				stream.SendNext(this.MySensorObjectShip.EMSignature);
			}
			else
			{
				// Writes 0 when there is no sensor object, so the reader still finds a float in
				// this position.
				stream.SendNext(0f);
			}
			stream.SendNext(this.SelectedDistressSignalNetID);
			stream.SendNext(this.DistressSignalActive);
			stream.SendNext(this.InertiaGeneratorState);
			stream.SendNext(this.ShieldFreqMode);
			stream.SendNext(this.CurrentShipControllerPlayerID);
			stream.SendNext(this.CurrentTurretControllerPlayerID[0]);
			stream.SendNext(this.CurrentTurretControllerPlayerID[1]);
			stream.SendNext(this.CurrentTurretControllerPlayerID[2]);
			stream.SendNext(this.CurrentTurretControllerPlayerID[3]);
			stream.SendNext(this.CurrentTurretControllerPlayerID[4]);
			stream.SendNext(this.AcidicAtmoBoostAlpha);
			stream.SendNext(this.SensorDishCapacitorCharge);
			return;
		}
		this.TeamID = (int)stream.ReceiveNext();
		// Goes through SetInWarp so a client runs the same warp begin and end steps as the master.
		this.SetInWarp((bool)stream.ReceiveNext());
		this.ShipName = (string)stream.ReceiveNext();
		this.WarpTargetID = (int)stream.ReceiveNext();
		int captainTargetedShipID = (int)stream.ReceiveNext();
		// Fields with a local edit time keep a local change for 2 s instead of letting the
		// incoming stream value overwrite it.
		if (Time.time - this.LastCaptainTargetedShipIDLocallyChangedTime > 2f)
		{
			this.CaptainTargetedShipID = captainTargetedShipID;
		}
		this.WarpChargeState_Levels[0] = (float)stream.ReceiveNext();
		this.WarpChargeState_Levels[1] = (float)stream.ReceiveNext();
		this.WarpChargeState_Levels[2] = (float)stream.ReceiveNext();
		this.WarpChargeStage = (EWarpChargeStage)((int)stream.ReceiveNext());
		// SetShipID ignores -1 and repeats, and registers the ship with the encounter manager when
		// the ID changes.
		this.SetShipID((int)stream.ReceiveNext());
		// The hostile list is replaced wholesale with the master's copy.
		this.HostileShips.Clear();
		this.HostileShips.AddRange((int[])stream.ReceiveNext());
		this.TagID = (int)stream.ReceiveNext();
		// Assigned through the setter, so abandoned ships ignore it and the set time is stamped
		// locally on change.
		this.AlertLevel = (int)stream.ReceiveNext();
		this.NuclearLaunchStage = (int)stream.ReceiveNext();
		this.NumberOfFuelCapsules = (int)stream.ReceiveNext();
		bool reactorCoolingEnabled = (bool)stream.ReceiveNext();
		if (Time.time - this.LastReactorCoolingToggleTime > 2f)
		{
			this.ReactorCoolingEnabled = reactorCoolingEnabled;
		}
		this.LastReactorMeltdownBeginTime = (int)stream.ReceiveNext();
		int reactorLastCoreEjectServerTime = (int)stream.ReceiveNext();
		if (Time.time - this.ReactorLastCoreEjectServerTimeEditTime > 2f)
		{
			this.ReactorLastCoreEjectServerTime = reactorLastCoreEjectServerTime;
		}
		bool warpCapsuleIsLoaded = (bool)stream.ReceiveNext();
		if (Time.time - this.WarpCapsuleIsLoadedEditTime > 2f)
		{
			this.WarpCapsuleIsLoaded = warpCapsuleIsLoaded;
		}
		this.IsFlagged = (bool)stream.ReceiveNext();
		this.FactionID = (int)stream.ReceiveNext();
		this.SelectedActorID = (string)stream.ReceiveNext();
		this.ModifierBitField = (int)stream.ReceiveNext();
		this.CoreInstability = (float)stream.ReceiveNext();
		float emsignature = (float)stream.ReceiveNext();
		if (this.MySensorObjectShip != null)
		{
			this.MySensorObjectShip.EMSignature = emsignature;
		}
		int selectedDistressSignalNetID = (int)stream.ReceiveNext();
		if (Time.time - this.SelectedDistressSignalNetIDEditTime > 2f)
		{
			this.SelectedDistressSignalNetID = selectedDistressSignalNetID;
		}
		bool distressSignalActive = (bool)stream.ReceiveNext();
		if (Time.time - this.DistressSignalActiveEditTime > 2f)
		{
			this.DistressSignalActive = distressSignalActive;
		}
		int inertiaGeneratorState = (int)stream.ReceiveNext();
		if (Time.time - this.InertiaGenEditTime > 2f)
		{
			this.InertiaGeneratorState = inertiaGeneratorState;
		}
		int shieldFreqMode = (int)stream.ReceiveNext();
		if (Time.time - this.LastShieldFreqModeSetTime > 2f)
		{
			this.ShieldFreqMode = shieldFreqMode;
		}
		// Controller IDs go through their setters, so piloting and turrets activate or deactivate
		// for the local player as the stream changes.
		this.SetShipControllerID((int)stream.ReceiveNext());
		this.SetTurretControllerID(0, (int)stream.ReceiveNext());
		this.SetTurretControllerID(1, (int)stream.ReceiveNext());
		this.SetTurretControllerID(2, (int)stream.ReceiveNext());
		this.SetTurretControllerID(3, (int)stream.ReceiveNext());
		this.SetTurretControllerID(4, (int)stream.ReceiveNext());
		this.AcidicAtmoBoostAlpha = (float)stream.ReceiveNext();
		this.SensorDishCapacitorCharge = (float)stream.ReceiveNext();
	}

	public virtual string GetShipTypeName()
	{
		return "N/A";
	}

	/// <summary>
	/// Ignores -1 and an unchanged ID; otherwise stores the ID and registers the ship with the
	/// encounter manager under it.
	/// </summary>
	public void SetShipID(int inID)
	{
		if (inID != -1 && this.ShipID != inID)
		{
			this.ShipID = inID;
			PLEncounterManager.Instance.RegisterShipInfo(this.ShipID, this);
		}
	}

	/// <summary>
	/// Draws a white panel with the type name and a two-column Hull and Shields readout; the
	/// readout is skipped without stats.
	/// </summary>
	public void DrawOverviewTab(Rect inRect)
	{
		Graphics.DrawTexture(inRect, PLGlobal.Instance.WhitePixel);
		GUI.Label(new Rect(inRect.x + 15f, inRect.y + 20f, 150f, 30f), this.GetShipTypeName(), PLGlobal.Instance.guiStyleShipOverviewBarLarge);
		float statsX = inRect.xMax - 265f;
		float statsY = inRect.y + 25f;
		float columnWidth = 100f;
		string text = string.Empty;
		string text2 = string.Empty;
		if (this.MyStats != null)
		{
			text += "Hull\n";
			text2 = text2 + this.MyStats.HullMax.ToString("0") + "\n";
			text += "Shields\n";
			text2 = text2 + this.MyStats.ShieldsMax.ToString("0") + "\n";
			GUI.Label(new Rect(statsX, statsY, 100f, 20f), text, PLGlobal.Instance.guiStyleShipOverviewBarStatsLeft);
			GUI.Label(new Rect(statsX + columnWidth, statsY, 100f, 20f), text2, PLGlobal.Instance.guiStyleShipOverviewBarStatsRight);
		}
	}

	/// <summary>
	/// Team 0 marks the player ship throughout this class.
	/// </summary>
	public bool GetIsPlayerShip()
	{
		return this.TeamID == 0;
	}

	/// <summary>
	/// True only from 1500 to 4500 ms after activation; the first 1500 ms are the charge-up shown
	/// by the particle effect in Update.
	/// </summary>
	public virtual bool IsSupershieldActive()
	{
		if (PLServer.Instance != null)
		{
			int elapsedMs = PLServer.Instance.GetEstimatedServerMs() - this.SuperShieldActivateStartTime;
			return elapsedMs < 4500 && elapsedMs > 1500;
		}
		return false;
	}

	public PLShipInfoBase TargetShip
	{
		get
		{
			return this.m_TargetShip;
		}
		set
		{
			this.m_TargetShip = value;
		}
	}

	public int MainTurretActivationTimeServerMilliseconds
	{
		get
		{
			return this.m_MainTurretActivationTimeServerMilliseconds;
		}
		set
		{
			this.m_MainTurretActivationTimeServerMilliseconds = value;
		}
	}

	public bool BroadcastingTradingChannel
	{
		get
		{
			return this.IsBroadcastingTradingChannel;
		}
		set
		{
			this.IsBroadcastingTradingChannel = value;
		}
	}

	/// <summary>
	/// Expires queued viruses and retries sending the rest to hostile ships this ship can detect,
	/// on the master only.
	/// </summary>
	public void UpdateVirusSendQueue()
	{
		if (PLServer.Instance != null)
		{
			// Expired IDs are collected and removed after the loop, so the queue is not modified
			// while it is being enumerated.
			List<int> list = new List<int>();
			foreach (int virusID in this.VirusSendQueue.ReverseDictionary.Values)
			{
				PLVirus plvirus = this.VirusSendQueue.Forward[virusID];
				if (plvirus != null && PLServer.Instance.GetEstimatedServerMs() - plvirus.InitialTime > plvirus.TimeLimitMs)
				{
					list.Add(virusID);
					Debug.Log("removing virus from send queue: id-" + virusID.ToString() + "   name-" + plvirus.Name);
				}
			}
			foreach (int key in list)
			{
				this.VirusSendQueue.Remove(key);
			}
			list.Clear();
			if (PLServer.Instance != null)
			{
				// A resend is due once 3000 ms have passed since LastVirusSendQueueTime.
				bool resendDue = !PLGlobal.WithinTimeLimit(PLServer.Instance.GetEstimatedServerMs(), this.LastVirusSendQueueTime, 3000);
				if (this.VirusSendQueue.ForwardDictionary.Values.Count > 0 && PLEncounterManager.Instance.GetCPEI() != null)
				{
					foreach (PLShipInfoBase plshipInfoBase in PLEncounterManager.Instance.AllShips.Values)
					{
						// Targets must be detected by this ship, uninfected and hostile; the
						// hostility check also adds them to HostileShips.
						if (plshipInfoBase != null && plshipInfoBase != this && plshipInfoBase.MySensorObjectShip != null && plshipInfoBase.MySensorObjectShip.IsDetectedBy(this) && !plshipInfoBase.IsInfected && this.ShouldBeHostileToShip(plshipInfoBase, true, true, true))
						{
							foreach (int queuedVirusID in this.VirusSendQueue.ForwardDictionary.Keys)
							{
								PLVirus plvirus2 = this.VirusSendQueue.Forward[queuedVirusID];
								if (!plvirus2.InfectionCompletedOnShips.Contains(plshipInfoBase.ShipID))
								{
									// A virus is tried when a resend is due, on its first send, or
									// every frame against a target whose cyber defence is 0.
									if (resendDue || !plvirus2.InitialSendDone || (plshipInfoBase.MyStats != null && plshipInfoBase.MyStats.CyberDefenseRating == 0f))
									{
										if (PhotonNetwork.isMasterClient)
										{
											// A success gets a fresh ID from the shared static
											// counter and is announced to all clients.
											if (plshipInfoBase.VirusAttemptSuccessful(plvirus2))
											{
												PLServer.Instance.photonView.RPC("VirusSuccess", PhotonTargets.All, new object[]
												{
													this.ShipID,
													plshipInfoBase.ShipID,
													queuedVirusID,
													PLShipInfoBase.ComponentIDCounter++
												});
											}
											else
											{
												// Failures count attempts per target ship, and other
												// clients receive the attempt number.
												if (!plvirus2.AttemptCounterMap.ContainsKey(plshipInfoBase.ShipID))
												{
													plvirus2.AttemptCounterMap.Add(plshipInfoBase.ShipID, 1);
												}
												else
												{
													plvirus2.AttemptCounterMap[plshipInfoBase.ShipID] = plvirus2.AttemptCounterMap[plshipInfoBase.ShipID] + 1;
												}
												PLServer.Instance.photonView.RPC("VirusBroadcastAttempt", PhotonTargets.Others, new object[]
												{
													this.ShipID,
													plshipInfoBase.ShipID,
													this.VirusSendQueue.Reverse[plvirus2],
													plvirus2.AttemptCounterMap[plshipInfoBase.ShipID],
													this.LastVirusSendQueueTime
												});
											}
										}
									}
								}
							}
						}
					}
					// Marks every queued virus as sent once, so later tries wait for the 3 s
					// resend unless the target's defence is 0.
					foreach (PLVirus plvirus3 in this.VirusSendQueue.ForwardDictionary.Values)
					{
						if (plvirus3 != null)
						{
							plvirus3.InitialSendDone = true;
						}
					}
					if (resendDue)
					{
						this.LastVirusSendQueueTime = PLServer.Instance.GetEstimatedServerMs();
					}
				}
			}
		}
	}

	/// <summary>
	/// Removes every virus component, iterating over a copy so the removal does not change the list
	/// being enumerated.
	/// </summary>
	public void RemoveHostileViruses()
	{
		List<PLShipComponent> list = new List<PLShipComponent>();
		list.AddRange(this.MyStats.GetComponentsOfType(ESlotType.E_COMP_VIRUS, false));
		foreach (PLShipComponent newItem in list)
		{
			this.MyStats.RemoveShipComponent(newItem);
		}
	}

	/// <summary>
	/// Clears the queue and tells other clients to do the same; an empty queue sends nothing.
	/// </summary>
	public void ClearSendQueue()
	{
		if (this.VirusSendQueue.ForwardDictionary.Count > 0)
		{
			this.VirusSendQueue.Clear();
			PLServer.Instance.photonView.RPC("ClearSendQueue", PhotonTargets.Others, new object[]
			{
				this.ShipID
			});
		}
	}

	/// <summary>
	/// Drives the four active-scan slots: the master sends progress every 5 s, and the first
	/// finished scan found is completed.
	/// </summary>
	public void UpdateActiveScans()
	{
		if (PhotonNetwork.isMasterClient && this.IsActiveScanInProgress() && Time.time - this.LastTimeSentActiveScanUpdateToClients > 5f)
		{
			this.LastTimeSentActiveScanUpdateToClients = Time.time;
			PLServer.Instance.photonView.RPC("ShipActiveScanUpdate", PhotonTargets.Others, new object[]
			{
				this.ShipID,
				this.GetActiveScanID(),
				this.GetActiveScanPercent()
			});
		}
		for (int i = 0; i < 4; i++)
		{
			// A scan finishes when its progress passes its total; break ends the loop, so later
			// slots do not advance this frame.
			if (this.ActiveScanSensorCurrentStatus[i] && this.ActiveScanSensorCurrentProgress[i] > this.ActiveScanTotalProgress[i])
			{
				this.ActiveScanSensorCurrentStatus[i] = false;
				switch ((EActiveScanType)i)
				{
				case EActiveScanType.EM_SWEEP:
					this.PerformEnhancedEMScan();
					break;
				case EActiveScanType.TARGETSHIP_COMPONENTS:
					if (this.ActiveScanTargetObject != null)
					{
						this.ActiveScanTargetObject.HasBeenScannedForShipComponents = true;
					}
					break;
				case EActiveScanType.TARGETSHIP_LIFEFORMS:
					if (this.ActiveScanTargetObject != null)
					{
						this.ActiveScanTargetObject.HasBeenScannedForLifeforms = true;
					}
					break;
				}
				break;
			}
			this.ActiveScanSensorCurrentProgress[i] += this.GetActiveScanSpeed((EActiveScanType)i) * Time.deltaTime;
		}
	}

	/// <summary>
	/// Starts the EM sweep on every client; Update ends it 10 s later.
	/// </summary>
	public void PerformEnhancedEMScan()
	{
		if (PhotonNetwork.isMasterClient)
		{
			base.photonView.RPC("NetworkedStartEnhancedEMScan", PhotonTargets.All, new object[0]);
		}
	}

	/// <summary>
	/// int.MinValue makes GetWarpTimerString show "00:00".
	/// </summary>
	[PunRPC]
	public virtual void SkipWarp()
	{
		this.LastBeginWarpServerTime = int.MinValue;
	}

	[PunRPC]
	public void NetworkedStartEnhancedEMScan()
	{
		this.LastEMSweepStartTime = Time.time;
	}

	[PunRPC]
	public void NetworkedEndEnhancedEMScan()
	{
		this.LastEMSweepStartTime = float.MinValue;
	}

	/// <summary>
	/// Collects teleport locations from ships, objects tagged "TLI" and manual boardable objects;
	/// in warp the list is empty.
	/// </summary>
	public List<PLTeleportationLocationInstance> GetAllTeleporterLocationInstances()
	{
		List<PLTeleportationLocationInstance> list = new List<PLTeleportationLocationInstance>();
		if (!this.InWarp)
		{
			foreach (PLShipInfoBase plshipInfoBase in PLEncounterManager.Instance.AllShips.Values)
			{
				if (plshipInfoBase != null && plshipInfoBase.transform != null && plshipInfoBase.MyTLI != null)
				{
					list.Add(plshipInfoBase.MyTLI);
				}
			}
			GameObject[] array = GameObject.FindGameObjectsWithTag("TLI");
			foreach (GameObject gameObject in array)
			{
				if (gameObject != null && gameObject.transform != null && gameObject.GetComponent<PLTeleportationLocationInstance>() != null)
				{
					list.Add(gameObject.GetComponent<PLTeleportationLocationInstance>());
				}
			}
			if (PLNetworkManager.Instance.CurrentGame != null && PLNetworkManager.Instance.CurrentGame.ManualBoardableSpaceObjects != null)
			{
				foreach (PLBoardableSpaceObject plboardableSpaceObject in PLNetworkManager.Instance.CurrentGame.ManualBoardableSpaceObjects)
				{
					if (plboardableSpaceObject != null && plboardableSpaceObject.MyTLI != null)
					{
						list.Add(plboardableSpaceObject.MyTLI);
					}
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Rebuilt each non-preview frame: every ship's sensor object plus the current encounter's
	/// sensor objects.
	/// </summary>
	private void UpdateSensorObjectList()
	{
		this.AllSensorObjects.Clear();
		if (PLEncounterManager.Instance.GetCPEI() != null)
		{
			foreach (PLShipInfoBase plshipInfoBase in PLEncounterManager.Instance.AllShips.Values)
			{
				if (plshipInfoBase != null)
				{
					this.AllSensorObjects.Add(plshipInfoBase.MySensorObjectShip);
				}
			}
			foreach (PLSensorObject plsensorObject in PLEncounterManager.Instance.GetCPEI().MySensorObjects)
			{
				if (plsensorObject != null)
				{
					this.AllSensorObjects.Add(plsensorObject);
				}
			}
		}
	}

	public List<PLSensorObject> GetAllSensorObjects()
	{
		return this.AllSensorObjects;
	}

	/// <summary>
	/// True if any of the four scan slots is running.
	/// </summary>
	public bool IsActiveScanInProgress()
	{
		for (int i = 0; i < 4; i++)
		{
			if (this.ActiveScanSensorCurrentStatus[i])
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the lowest running slot, or -1 when none is running.
	/// </summary>
	public int GetActiveScanID()
	{
		for (int i = 0; i < 4; i++)
		{
			if (this.ActiveScanSensorCurrentStatus[i])
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// ReactorOverheatDownTime follows the reactor's emergency cooldown time through Update, and
	/// the -99999 start makes this false.
	/// </summary>
	public bool IsReactorOverheated()
	{
		return Time.time - this.ReactorOverheatTime < this.ReactorOverheatDownTime;
	}

	/// <summary>
	/// Each speed is a base plus a share of the matching detection stat; EMDetection 1 gives 0.5
	/// for the EM sweep.
	/// </summary>
	public float GetActiveScanSpeed(EActiveScanType inType)
	{
		switch (inType)
		{
		case EActiveScanType.EM_SWEEP:
		default:
			return 0.2f + this.MyStats.EMDetection * 0.3f;
		case EActiveScanType.QT_SWEEP:
			return 0.2f + this.MyStats.QTDetection * 0.3f;
		case EActiveScanType.TARGETSHIP_LIFEFORMS:
			return 0.2f + this.MyStats.LFDetection * 0.3f;
		case EActiveScanType.TARGETSHIP_COMPONENTS:
			return 0.1f + this.MyStats.EMDetection * 0.2f;
		}
	}

	public float GetTotalSecondsForScanID(EActiveScanType inType)
	{
		float scanSpeed = this.GetActiveScanSpeed(inType);
		return this.ActiveScanTotalProgress[(int)inType] / scanSpeed;
	}

	/// <summary>
	/// Progress of the lowest running slot as a fraction of its total, or 0 with no scan.
	/// </summary>
	public float GetActiveScanPercent()
	{
		int scanID = this.GetActiveScanID();
		if (scanID != -1)
		{
			return this.ActiveScanSensorCurrentProgress[scanID] / this.ActiveScanTotalProgress[scanID];
		}
		return 0f;
	}

	public virtual string GetShipShortDesc()
	{
		return string.Empty;
	}

	public virtual string GetShipAttributes()
	{
		return string.Empty;
	}

	public virtual void ShipFinalCalculateStats(ref PLShipStats inStats)
	{
	}

	/// <summary>
	/// Uses the cached exterior transform and falls back to the origin when it is not set.
	/// </summary>
	public override Vector3 GetSpaceLoc()
	{
		return (!(this.ExteriorTransformCached != null)) ? Vector3.zero : this.ExteriorTransformCached.position;
	}

	public int TagID
	{
		get
		{
			return this.m_TagID;
		}
		set
		{
			this.m_TagID = value;
		}
	}

	public PLTrackerMissile SelectedMissileLauncher
	{
		get
		{
			return this.m_SelectedMissileLauncher;
		}
		set
		{
			this.m_SelectedMissileLauncher = value;
		}
	}

	public virtual void OnWarp()
	{
	}

	public float[] PowerPercent_SysIntConduits
	{
		get
		{
			return this.m_PowerPercent_SysIntConduits;
		}
		set
		{
			this.m_PowerPercent_SysIntConduits = value;
		}
	}

	public bool EnsureNoCrew
	{
		get
		{
			return this.ensureNoCrew;
		}
		set
		{
			this.ensureNoCrew = value;
		}
	}

	/// <summary>
	/// The base class writes nothing, so the array is empty unless a subclass overrides
	/// InternalAddDataForSaveIO.
	/// </summary>
	public byte[] GetAdditionalDataForSaveIO()
	{
		MemoryStream memoryStream = new MemoryStream();
		BinaryWriter bw = new BinaryWriter(memoryStream);
		this.InternalAddDataForSaveIO(bw);
		return memoryStream.ToArray();
	}

	/// <summary>
	/// A subclass must read in InternalReadDataForSaveIO exactly what its InternalAddDataForSaveIO
	/// wrote, in the same order.
	/// </summary>
	public void ReadAdditionalDataFromSaveIO(byte[] data)
	{
		MemoryStream input = new MemoryStream(data);
		BinaryReader br = new BinaryReader(input);
		this.InternalReadDataForSaveIO(br);
	}

	public virtual void InternalAddDataForSaveIO(BinaryWriter bw)
	{
	}

	public virtual void InternalReadDataForSaveIO(BinaryReader br)
	{
	}

	public float GetCloakedVisualAmt()
	{
		return this.CloakedVisualAmt;
	}

	public bool GetIsCloakingSystemActive()
	{
		return this.IsCloakingSystemActive;
	}

	public bool GetIsCloakingSystemBeingPrimed()
	{
		return this.IsCloakingSystemBeingPrimed;
	}

	public void SetIsCloakingSystemActive(bool inActive)
	{
		this.IsCloakingSystemActive = inActive;
	}

	public void SetIsCloakingSystemPriming(bool inPriming)
	{
		this.IsCloakingSystemBeingPrimed = inPriming;
	}

	public void SetCloakedVisualAmt(float inCloakingVisualAmt)
	{
		this.CloakedVisualAmt = inCloakingVisualAmt;
	}

	/// <summary>
	/// Adds one CPU from ten bands 0.1 wide. The roll is clamp01(0.5 * draw + 0.12 * chaos): a draw
	/// of 0.4 at chaos 2 gives 0.44, the science heal CPU; at chaos 7.5 or more every roll lands in
	/// the last band.
	/// </summary>
	public void AddRandomCPU(int offset)
	{
		PLRand shipDeterministicRand = PLShipInfoBase.GetShipDeterministicRand(this.PersistantShipInfo, 1 + offset);
		float roll = Mathf.Clamp01(shipDeterministicRand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
		if (roll < 0.1f)
		{
			this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_HEAT_BACKUP, 0), -1, ESlotType.E_COMP_NONE);
		}
		else if (roll < 0.2f)
		{
			this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_QUANTUM_CHARGER, 0), -1, ESlotType.E_COMP_NONE);
		}
		else if (roll < 0.3f)
		{
			this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_JUMP_PROCESSOR, 0), -1, ESlotType.E_COMP_NONE);
		}
		else if (roll < 0.4f)
		{
			this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_WARPCHARGE_BACKUP, 0), -1, ESlotType.E_COMP_NONE);
		}
		else if (roll < 0.5f)
		{
			this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_QUANTUM_SYS_HEAL_SCI, 0), -1, ESlotType.E_COMP_NONE);
		}
		else if (roll < 0.6f)
		{
			this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_QUANTUM_SYS_HEAL_ENG, 0), -1, ESlotType.E_COMP_NONE);
		}
		else if (roll < 0.7f)
		{
			this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_SHIELD_COPROCESSOR, 0), -1, ESlotType.E_COMP_NONE);
		}
		else if (roll < 0.8f)
		{
			this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_TARGETING, 0), -1, ESlotType.E_COMP_NONE);
		}
		else if (roll < 0.9f)
		{
			this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_TURRETCHARGE_BACKUP, 0), -1, ESlotType.E_COMP_NONE);
		}
		else
		{
			this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_THRUST_BACKUP, 0), -1, ESlotType.E_COMP_NONE);
		}
	}

	public List<PLProbeInstance> GetLaunchedProbes()
	{
		return this.LaunchedProbes;
	}

	/// <summary>
	/// Each point of Talents[53] cuts the cost by 10%: 3 points gives 0.175 charge.
	/// </summary>
	protected float GetProbeEnergyCost(int inPlayerIDOwner)
	{
		PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(inPlayerIDOwner);
		if (playerFromPlayerID != null)
		{
			return 0.25f * (1f - playerFromPlayerID.Talents[53] * 0.1f);
		}
		return 0.25f;
	}

	/// <summary>
	/// Same talent scaling: 3 points gives a 2.1 s cooldown.
	/// </summary>
	protected float GetProbeCooldown(int inPlayerIDOwner)
	{
		PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(inPlayerIDOwner);
		if (playerFromPlayerID != null)
		{
			return 3f * (1f - playerFromPlayerID.Talents[53] * 0.1f);
		}
		return 3f;
	}

	/// <summary>
	/// Runs on every client from SendFireProbeMsg's broadcast; each client checks cooldown and
	/// charge with its own values before spawning.
	/// </summary>
	[PunRPC]
	public void FireProbe(Vector3 startPos, Quaternion startRot, int startMs, int playerIDOwner, int endMs, Vector3 endPos)
	{
		float probeEnergyCost = this.GetProbeEnergyCost(playerIDOwner);
		float probeCooldown = this.GetProbeCooldown(playerIDOwner);
		if (Time.time - this.LastFireProbeTime > probeCooldown && this.SensorDishCapacitorCharge >= probeEnergyCost)
		{
			this.LastFireProbeTime = Time.time;
			// Firing drops a cloak that has been on for more than 4 s.
			if (Time.time - this.LastCloakingSystemActivatedTime > 4f)
			{
				this.SetIsCloakingSystemActive(false);
			}
			this.SensorDishCapacitorCharge -= probeEnergyCost;
			if (PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.CurrentShip == this && this.Exterior != null)
			{
				PLMusic.PostEvent("play_sx_ship_generic_probe_launch", this.Exterior.gameObject);
			}
			// The probe is instantiated from the "Probe" resource and added to LaunchedProbes,
			// which UpdateSensorDish uses for cloak and pickup checks.
			UnityEngine.Object @object = UnityEngine.Object.Instantiate(Resources.Load("Probe", typeof(GameObject)), startPos, startRot);
			GameObject gameObject = @object as GameObject;
			if (gameObject != null)
			{
				PLProbeInstance component = gameObject.GetComponent<PLProbeInstance>();
				if (component != null)
				{
					this.LaunchedProbes.Add(component);
					component.Setup(startPos, startRot, startMs, playerIDOwner, endMs, endPos);
				}
			}
		}
	}

	/// <summary>
	/// Shared by all ships; each successful virus takes the next value as its new component ID.
	/// </summary>
	public static int ComponentIDCounter = 0;

	/// <summary>
	/// One generator shared by all ships, used for the scrap shuffle in DestroySelf.
	/// </summary>
	private static System.Random rng = new System.Random();

	/// <summary>
	/// When true, the controller getters report -1 and Update skips the initial sync request.
	/// </summary>
	public bool IsShipInfoBase;

	public int GX_ID;

	public string ShipName;

	public EShipType ShipTypeID;

	[HideInInspector]
	public string SelectedActorID;

	public PLFlightAI MyFlightAI;

	private bool m_FlightAIEnabled;

	public PLPersistantShipInfo PersistantShipInfo;

	public int TeamID;

	public float VisibleDamage;

	private bool ensureNoCrew;

	public PLRace CurrentRace;

	[HideInInspector]
	public bool ReverseThrustEnabled;

	public PLTeleportationLocationInstance MyTLI;

	public PLSwarmCollider[] OptionalSwarmColliders;

	private List<ThrusterInfo> AllThrusterInfos = new List<ThrusterInfo>();

	private List<ThrusterInfo> AllReverseThrusterInfos = new List<ThrusterInfo>();

	public GameObject Shield;

	private GameObject CloakedShield;

	public Material ShieldMaterial;

	private Material CloakedShieldMaterial;

	private Texture2D CloakedShieldMaterial_CurrentBumpMapTexture;

	private bool CloakingShieldMaterial_loadedShaderHQ;

	public PLSensorObjectShip MySensorObjectShip;

	public int ShipExplosionID;

	public GameObject Exterior;

	public Rigidbody ExteriorRigidbody;

	public GameObject ShipRoot;

	protected string ThrusterSFXEventName = "thruster_looping";

	/// <summary>
	/// Whether the forward (0) and reverse (1) thruster loops are playing, so Update and
	/// AboutToBeDestroyed post stop only for running loops.
	/// </summary>
	private bool[] IsPlayingThrusterSFX = new bool[2];

	public GameObject[] DirectionalThrusters;

	[HideInInspector]
	public ParticleSystem[] DirectionalThrusters_PS;

	public GameObject[] Thrusters;

	public GameObject[] ThrusterRenderers;

	private List<ThrusterMatInfo> ThrusterRendererMaterials = new List<ThrusterMatInfo>();

	public GameObject[] ReverseThrusters;

	public GameObject[] ReverseThrusterRenderers;

	private List<ThrusterMatInfo> ReverseThrusterRendererMaterials = new List<ThrusterMatInfo>();

	public GameObject[] AmbientThrusters;

	public Light[] AmbientThrusters_Lights;

	public Transform[] RegularTurretPoints;

	public Transform[] AutoTurretPoints;

	public Transform MainTurretPoint;

	private float[] m_PowerPercent_SysIntConduits;

	protected float[] m_SysIntConduit_LocalChangeTime;

	protected float[] m_SysIntConduit_LocalChangeValue;

	public float AcidicAtmoBoostAlpha;

	public float CoreInstability;

	protected float Lifetime;

	private bool m_IsInfected;

	public bool AIControlled;

	public int CreditsLeftBehind;

	public bool DropScrap;

	private bool HasSentInitialSync;

	private float LastTimeSentActiveScanUpdateToClients;

	public EWarpChargeStage WarpChargeStage;

	public float[] WarpChargeState_Levels;

	public float WarpCharge;

	public float BehaviorChance_Bravery;

	public float BehaviorChance_Aggressiveness;

	public float[] WeaponPowerLevels = new float[2];

	public bool InWarp;

	public bool IsChargingWarp;

	public int WarpTargetID;

	public int LastBeginWarpServerTime;

	public float WarpTravelPercent;

	public float WarpTravelDist;

	private bool HasAkGameObjBeenSetup;

	public PLShipControl MyShipControl;

	public PLEngineeringSystem EngineeringSystem;

	public PLWeaponsSystem WeaponsSystem;

	public PLComputerSystem ComputerSystem;

	public PLLifeSupportSystem LifeSupportSystem;

	public PLPilotingSystem PilotingSystem;

	public PLShipStats MyStats;

	public bool playThrustFW;

	public bool playThrustRV;

	public float[] SystemPowerLevels;

	public float[] SystemPowerLevelEditTime;

	public float ReactorTotalPowerLimitPercent;

	public float ReactorTotalPowerLimitEditTime;

	public float ReactorCoolantLevelPercent;

	public float ReactorCoolingPumpStateEditTime;

	public int ReactorCoolingPumpState;

	public int NumberOfFuelCapsules;

	public bool ReactorCoolingEnabled;

	protected int CurrentShipControllerPlayerID = -1;

	// No player mans a turret at first (-1), as on the crewed ships (PLShipInfo.Awake): player 0 is the host.
	protected int[] CurrentTurretControllerPlayerID = new int[] { -1, -1, -1, -1, -1 };

	/// <summary>
	/// Server ms of the last core eject; Update waits 30 s between ejects.
	/// </summary>
	public int ReactorLastCoreEjectServerTime;

	public float ReactorLastCoreEjectServerTimeEditTime;

	public int LastReactorMeltdownBeginTime = int.MinValue;

	public bool WarpCapsuleIsLoaded;

	public float WarpCapsuleIsLoadedEditTime;

	/// <summary>
	/// Time of the last overheat; IsReactorOverheated compares against it.
	/// </summary>
	public float ReactorOverheatTime = -99999f;

	private float ReactorOverheatDownTime;

	public int SelectedDistressSignalNetID = -1;

	public float SelectedDistressSignalNetIDEditTime;

	public bool DistressSignalActive;

	public float DistressSignalActiveEditTime;

	protected float CloakedVisualAmt;

	[HideInInspector]
	public float LastCloakingSystemActivatedTime;

	protected float LastCloakingSystemBeginPrimedTime;

	protected bool IsCloakingSystemActive;

	protected bool IsCloakingSystemBeingPrimed;

	[HideInInspector]
	public float CloakingSystemPrimeAmt;

	[HideInInspector]
	public float LastCloakingSystemActivated_LocalTime;

	[HideInInspector]
	public float LastCloakingSystemPriming_LocalTime;

	public float SensorDishCapacitorCharge;

	/// <summary>
	/// May hold references to destroyed probes until UpdateSensorDish's occasional purge.
	/// </summary>
	protected List<PLProbeInstance> LaunchedProbes = new List<PLProbeInstance>();

	protected float LastFireProbeTime = 0f;

	public float[] SystemHealthLevels;

	public string[] SystemPowerNames;

	public int FactionID;

	public bool IsFlagged;

	public bool IsEmergencyCooling;

	public string[] ComputerPowerNames;

	public float[] ComputerPowerLevels;

	public bool HasShipTransformBeenSet;

	private float LastServerCheckInvTime;

	public Transform ExteriorTransformCached;

	private float LerpedShieldBaseIllum;

	private float TargetShieldBaseIllum;

	private int m_MainTurretActivationTimeServerMilliseconds = -1;

	public float LastEnergySphereActivationTime;

	private PLShipInfoBase m_TargetShip;

	public int VirusSendQueueCounter;

	/// <summary>
	/// Queued viruses by ID, with a reverse lookup from virus to ID that the attempt RPC uses.
	/// </summary>
	public PLDictionary<int, PLVirus> VirusSendQueue = new PLDictionary<int, PLVirus>();

	public int LastVirusSendQueueTime = -1;

	private float LastFullShipComponentForcedUdpateTime;

	/// <summary>
	/// -1 until the ship is tagged; tags run 0 to 25.
	/// </summary>
	private int m_TagID = -1;

	private bool FirstComponentUpdateIsDone;

	private bool HasSerializedView;

	protected float DragMultiplier = 1f;

	protected float AngDragMultiplier = 1f;

	public float HostileRange;

	public bool ShieldIsActive;

	public Mesh ShieldMesh;

	public float AuxOutputPowerAmount;

	public float[] AuxSystemPowerAmounts = new float[8];

	/// <summary>
	/// Eight aux bits; a set bit means IsAuxSystemActive is true for that slot.
	/// </summary>
	public byte AuxConfig;

	public float AuxConfig_LastLocalEditTime;

	public bool[] ActiveScanSensorCurrentStatus;

	public float[] ActiveScanSensorCurrentProgress;

	public float[] ActiveScanTotalProgress;

	public PLSensorObject ActiveScanTargetObject;

	public int NuclearLaunchStage;

	public PLNuclearDevice LoadedNuclearDevice;

	public PLNuke ActiveNuke;

	[HideInInspector]
	public PLCloakingSystemPanel CloakingPanel;

	public float LastFireNukeTime = float.MaxValue;

	protected Light[] ExteriorShipLights;

	private List<Light> ExteriorShipSpotLights = new List<Light>();

	protected bool AI_IsAutoAggressive;

	protected bool IsBroadcastingTradingChannel;

	private float TimeInWarp;

	public MeshRenderer[] HullPlatingRenderers;

	public int InertiaGeneratorState;

	public float InertiaGenEditTime;

	private int m_AlertLevel;

	public float LastAlertLevelSetTime;

	private float LastRandomRollForNullTargetTime;

	private string CurrentPlayingThrusterSFXName = string.Empty;

	public bool IsQuantumShieldActive;

	/// <summary>
	/// float.MaxValue at start means no sweep running.
	/// </summary>
	public float LastEMSweepStartTime = float.MaxValue;

	public int CaptainTargetedShipID = -1;

	public float LastCaptainTargetedShipIDLocallyChangedTime;

	public int ShieldFreqMode;

	public float LastShieldFreqModeSetTime;

	protected bool m_IsDrone;

	private PLTrackerMissile m_SelectedMissileLauncher;

	public float LastSelectedMissileLauncherLocallyEditTime;

	public float LastDamageRecievedTime;

	public float LastHullDamageRecievedTime;

	public float LastShldDamageRecievedTime;

	public float LastAIAutoYellowAlertSetupTime;

	protected bool ShouldUseExteriorRendererMeshAsHullMesh;

	private bool m_ShouldCreateDefaultComponents = true;

	protected MeshCollider ExteriorMeshCollider;

	/// <summary>
	/// Frames since leaving warp; Update and ShouldBeHostileToShip wait until it passes 5.
	/// </summary>
	private int outOfWarpFrameCounter;

	public float LerpedHullAlpha;

	public float LerpedShieldsAlpha;

	protected int m_InvadersOnboard;

	protected bool m_HasBeenDestroyed;

	public int FlightThrustMode;

	/// <summary>
	/// Supershield times are in server milliseconds, set by ActivateSupershield.
	/// </summary>
	public int SuperShieldChargeReadyTime;

	public int SuperShieldActivateStartTime;

	public int SuperShieldActivateEndTime;

	public float LastBoostDragTime;

	private GameObject Supershield_ChargePS;

	private ParticleSystem Supershield_ChargeParticleSystem;

	private GameObject SpacebrakePS;

	private ParticleSystem SpacebrakeParticleSystem;

	private float AI_LastActiveEMScanTime;

	protected Vector3 sensorDishEuler_AIInternal = Vector3.zero;

	protected PLHailTarget_Ship HailTargetShip;

	public int LastFrameDragLockedTime;

	/// <summary>
	/// Per-type damage sums for the current 10 s window; Update reads and decays them.
	/// </summary>
	private float PhysicalDamageCounter;

	private float EnergyDamageCounter;

	private float LastCounterReplaceTime;

	public float AvgEnergyDamageTakenInLast10Seconds;

	public float AvgPhysicalDamageTakenInLast10Seconds;

	public PLReactor MyReactor;

	public PLShieldGenerator MyShieldGenerator;

	public PLHull MyHull;

	public PLWarpDrive MyWarpDrive;

	public PLCloakingSystem MyCloakingSystem;

	/// <summary>
	/// One bit per EShipModifierType, streamed in OnPhotonSerializeView.
	/// </summary>
	private int ModifierBitField;

	private bool canPlayCloakStartSFX = true;

	private bool canPlayCloakEndSFX = true;

	/// <summary>
	/// ShipIDs this ship treats as hostile; the master prunes missing ships and streams the list.
	/// </summary>
	public List<int> HostileShips = new List<int>();

	/// <summary>
	/// Attacker ShipIDs already charged reputation, so each attacker costs reputation only once.
	/// </summary>
	protected List<int> AttackingShips_RepRemoved = new List<int>();

	/// <summary>
	/// Server-ms start time per weakness, int.MinValue when inactive; null until the first
	/// AddSensorWeakness.
	/// </summary>
	private int[] SensorWeaknessActiveStartTime;

	private int[] SensorWeaknessData;

	public float LastRecievedWeaknessTime;

	private bool playingSmallThrusterSFX;

	public float LastReactorCoolingToggleTime;

	/// <summary>
	/// Rebuilt in every non-preview Update; GetAllSensorObjects returns this same list.
	/// </summary>
	private List<PLSensorObject> AllSensorObjects = new List<PLSensorObject>();
}
