/*
 * Handles ship view switching between interior and exterior rendering, damage side effects,
 * teardown and Photon state sync for the ship. ShowInterior, HideExterior and ShowExterior toggle
 * the same exterior renderer list but never touch renderers tagged "Shield". TakeDamage runs the
 * base damage first, then derives camera shake and light dimming from the result, and on the
 * master client may spread fire or send a collision notification. Startup switchboard switches 0
 * and 2 gate rotation damping and shield charging. OnPhotonSerializeView must read values in
 * exactly the order it writes them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using Random = UnityEngine.Random;

public partial class PLShipInfo : PLShipInfoBase
{
	public override bool ShouldShowExteriorComponents()
	{
		// True when the exterior is shown, or when the camera is in "LocalPawn" mode watching a
		// pawn aboard this ship.
		return this.ShowingExterior || (PLNetworkManager.Instance.ViewedPawn != null && PLCameraSystem.Instance.GetModeString() == "LocalPawn" && PLNetworkManager.Instance.ViewedPawn.CurrentShip == this);
	}

	/// <summary>
	/// AllFires can hold null entries, so Count would overstate live fires; TakeDamage caps fire
	/// spreading on this count.
	/// </summary>
	public int CountNonNullFires()
	{
		int num = 0;
		foreach (PLFire plfire in this.AllFires.Values)
		{
			if (plfire != null)
			{
				num++;
			}
		}
		return num;
	}

	public virtual void OnIsNewStartingShip()
	{
		// A new game's ship starts in its first sector, which gives no XP.
		FirstVistedSector = true;
	}

	/// <summary>
	/// A spot suits a fire only if the nearest pathfinding node, raised 0.2 units, and the spot can
	/// see each other in both directions.
	/// </summary>
	public bool IsGoodFireLoc(Vector3 inPos)
	{
		PLPathfinderGraphEntity pgeforTLIAndPosition = PLPathfinder.GetInstance().GetPGEforTLIAndPosition(this.MyTLI, inPos);
		Pathfinding.NNInfo nearest = pgeforTLIAndPosition.Graph.GetNearest(inPos);
		if (nearest.node != null)
		{
			Vector3 vector = (Vector3)nearest.node.position;
			vector.y += 0.2f;
			if (PLGlobal.LineOfSight(inPos, vector, false, true, 0.1f) && PLGlobal.LineOfSight(vector, inPos, false, true, 0.1f))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Each of the three items takes the next server-wide inventory ID (post-increment), so IDs
	/// stay unique across players.
	/// </summary>
	public virtual void CreateDefaultItemsForEnemyBotPlayer(PLPlayer inPlayer)
	{
		PLPawnInventory myInventory = inPlayer.MyInventory;
		PLServer instance = PLServer.Instance;
		myInventory.UpdateItem(instance.PawnInvItemIDCounter++, 2, 0, 0, 1);
		PLPawnInventory myInventory2 = inPlayer.MyInventory;
		PLServer instance2 = PLServer.Instance;
		myInventory2.UpdateItem(instance2.PawnInvItemIDCounter++, 3, 0, 0, 2);
		PLPawnInventory myInventory3 = inPlayer.MyInventory;
		PLServer instance3 = PLServer.Instance;
		myInventory3.UpdateItem(instance3.PawnInvItemIDCounter++, 4, 0, 0, 3);
	}

	protected override bool InertiaRotationDampingDisabled()
	{
		// Damping is off only when a switchboard exists and its switch 0 is off; without a
		// switchboard damping stays on.
		return this.StartupSwitchBoard != null && !this.StartupSwitchBoard.GetLateStatus(0);
	}

	public override void AboutToBeDestroyed()
	{
		base.AboutToBeDestroyed();
		if (this.MyTLI != null)
		{
			this.MyTLI.AboutToBeDestroyed();
		}
		if (this.IsPlayingResearchProgressSFX)
		{
			PLMusic.PostEvent("stop_sx_ship_generic_research_progress", this.ResearchWorldRoot.gameObject);
		}
		// Releases the pilot seat and turret slots 0 to 4 so no player stays bound to a destroyed
		// ship.
		this.SetShipControllerID(-1);
		this.SetTurretControllerID(0, -1);
		this.SetTurretControllerID(1, -1);
		this.SetTurretControllerID(2, -1);
		this.SetTurretControllerID(3, -1);
		this.SetTurretControllerID(4, -1);
		if (this.ShipRoot != null)
		{
			Debug.Log(this.ShipRoot.name + ": AboutToBeDestroyed()");
		}
		if (PLServer.Instance != null)
		{
			using (List<PLPlayer>.Enumerator enumerator = PLServer.Instance.AllPlayers.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					PLPlayer plplayer = enumerator.Current;
					// Only pawns on this ship's sub-hub are removed, which needs MyTLI; without it
					// no pawn is destroyed.
					if (!(plplayer == null) && !(plplayer.GetPawn() == null) && !(this.MyTLI == null) && plplayer.SubHubID == this.MyTLI.SubHubID)
					{
						// The master client removes bot pawns, and each client removes its own
						// local player's pawn.
						if (PhotonNetwork.isMasterClient && plplayer.IsBot)
						{
							PhotonNetwork.Destroy(plplayer.GetPawn().photonView);
							Debug.Log("destroying bot pawn - PID: " + plplayer.GetPlayerID().ToString());
						}
						else if (plplayer == PLNetworkManager.Instance.LocalPlayer)
						{
							PhotonNetwork.Destroy(plplayer.GetPawn().photonView);
						}
					}
				}
			}
		}
		UnityEngine.Object.Destroy(this.InteriorStatic);
		UnityEngine.Object.Destroy(this.InteriorDynamic);
		if (this.MyScreenBase != null && this.MyScreenBase.ScreenRoot != null)
		{
			UnityEngine.Object.Destroy(this.MyScreenBase.ScreenRoot.gameObject);
		}
		this.MyCreatedPlayers.Clear();
	}

	/// <summary>
	/// Leaves the hull renderer enabled but drawing only its shadow, so the hull still casts
	/// shadows while the camera is inside.
	/// </summary>
	protected virtual void HideExteriorMeshRenderer()
	{
		if (this.ExteriorMeshRenderer != null)
		{
			this.ExteriorMeshRenderer.enabled = true;
			this.ExteriorMeshRenderer.shadowCastingMode = ShadowCastingMode.ShadowsOnly;
		}
	}

	public void ShowInterior()
	{
		this.ShowingExterior = false;
		foreach (MeshRenderer meshRenderer in this.ExteriorRenderers)
		{
			// Shield renderers and the main hull renderer are skipped; the hull is handled by
			// HideExteriorMeshRenderer.
			if (meshRenderer.tag != "Shield" && meshRenderer != this.ExteriorMeshRenderer)
			{
				meshRenderer.enabled = false;
			}
		}
		this.HideExteriorMeshRenderer();
		if (this.ExteriorShipLights != null)
		{
			foreach (Light light in this.ExteriorShipLights)
			{
				light.enabled = true;
			}
		}
		if (!this.InteriorStatic.activeSelf)
		{
			this.InteriorStatic.SetActive(true);
		}
		if (!this.InteriorDynamic.activeSelf)
		{
			this.InteriorDynamic.SetActive(true);
		}
	}

	public override void OnCalculateStatsFinal(PLShipStats inStats)
	{
		if (this.StartupSwitchBoard != null && !this.StartupSwitchBoard.GetLateStatus(2))
		{
			inStats.ShieldsChargeRate = 0f;
		}
	}

	[PunRPC]
	public void DoClaimRemovedVisuals()
	{
		this.LastClaimRemovedTime = Time.time;
	}

	public void HideExterior()
	{
		// Unlike ShowInterior this does not clear ShowingExterior, leaves the hull renderer alone
		// and turns the lights off.
		foreach (MeshRenderer meshRenderer in this.ExteriorRenderers)
		{
			if (meshRenderer.tag != "Shield" && meshRenderer != this.ExteriorMeshRenderer)
			{
				meshRenderer.enabled = false;
			}
		}
		if (this.ExteriorShipLights != null)
		{
			foreach (Light light in this.ExteriorShipLights)
			{
				light.enabled = false;
			}
		}
	}

	public void ShowExterior()
	{
		this.ShowingExterior = true;
		foreach (MeshRenderer meshRenderer in this.ExteriorRenderers)
		{
			if (meshRenderer.tag != "Shield")
			{
				meshRenderer.enabled = true;
			}
		}
		if (this.ExteriorShipLights != null)
		{
			foreach (Light light in this.ExteriorShipLights)
			{
				light.enabled = true;
			}
		}
		if (this.ExteriorMeshRenderer != null)
		{
			this.ExteriorMeshRenderer.enabled = true;
			this.ExteriorMeshRenderer.shadowCastingMode = ShadowCastingMode.On;
		}
		if (!this.Exterior.activeSelf)
		{
			this.Exterior.SetActive(true);
		}
	}

	public override Vector3 GetShipSoundEffectLocation()
	{
		if (this.InteriorDynamic != null)
		{
			return this.InteriorDynamic.transform.position;
		}
		return base.GetShipSoundEffectLocation();
	}

	public override float TakeDamage(float dmg, bool bottomHit, EDamageType dmgType, float randomNum, int SystemTargetID, PLShipInfoBase attackingShip, int turretID)
	{
		// In god mode the base damage is skipped entirely and zero is returned.
		if (!this.IsGodModeActive)
		{
			float num = base.TakeDamage(dmg, bottomHit, dmgType, randomNum, SystemTargetID, attackingShip, turretID);
			// Camera shake mixes raw and applied damage, e.g. dmg 1000 with 200 applied gives 0.06
			// + 1.8 = 1.86.
			float num2 = dmg * 6E-05f;
			num2 += num * 0.009f;
			// Random.Range(0, 20) yields 0 to 19, so fire damage spreads a new fire 10% of the
			// time, and only while fewer than 20 fires exist.
			if (dmgType == EDamageType.E_FIRE && PhotonNetwork.isMasterClient && this.ShipPathNetwork != null && Random.Range(0, 20) < 2 && this.CountNonNullFires() < 20)
			{
				PLPathNode randomNode = this.ShipPathNetwork.GetRandomNode();
				if (randomNode != null)
				{
					PhotonView photonView = PLServer.Instance.photonView;
					string methodName = "ClientCreateFireAtLoc";
					PhotonTargets target = PhotonTargets.All;
					object[] array = new object[3];
					array[0] = this.ShipID;
					// The fire is placed one unit below a random path node.
					array[1] = randomNode.transform.position - Vector3.up;
					object[] array2 = array;
					int index = 2;
					PLServer instance = PLServer.Instance;
					// The current counter value becomes this fire's ID and the counter advances,
					// so every client gets the same unique ID.
					int serverFireIDCounter = instance.ServerFireIDCounter;
					instance.ServerFireIDCounter = serverFireIDCounter + 1;
					array2[index] = serverFireIDCounter;
					photonView.RPC(methodName, target, array);
				}
			}
			// Only heavy collisions (over 100 damage) on the player ship, piloted by a human on
			// team 0, raise a notification.
			if (base.GetIsPlayerShip() && PhotonNetwork.isMasterClient && dmgType == EDamageType.E_COLLISION && dmg > 100f)
			{
				PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(this.CurrentShipControllerPlayerID);
				if (playerFromPlayerID != null && playerFromPlayerID.TeamID == 0 && !playerFromPlayerID.IsBot)
				{
					PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(0);
					// The cached class 0 player is told, unless that player was the pilot.
					if (cachedFriendlyPlayerOfClass != null && playerFromPlayerID != cachedFriendlyPlayerOfClass)
					{
						PLServer.Instance.photonView.RPC("AddNotification", cachedFriendlyPlayerOfClass.GetPhotonPlayer(), new object[]
						{
							"[PL] has damaged the ship in a collision",
							playerFromPlayerID.GetPlayerID(),
							PLServer.Instance.GetEstimatedServerMs() + 6000,
							true
						});
					}
				}
			}
			// Lights dim with damage, e.g. 200 applied and 1000 raw gives 0.7 + 1.0, clamped to 1,
			// so LightAlpha becomes 0.
			this.LightAlpha = 1f - Mathf.Clamp01(num * 0.0035f + dmg * 0.001f);
			if (PLNetworkManager.Instance.CurrentGame != null)
			{
				foreach (PLPawn plpawn in PLGameStatic.Instance.AllPawns)
				{
					if (plpawn.CurrentShip == this)
					{
						plpawn.CameraShake = num2;
					}
				}
			}
			return num;
		}
		return 0f;
	}

	[PunRPC]
	public void AttemptToSitInCaptainsChair(int playerID)
	{
		// ID -1 empties the chair; otherwise the seat is taken only if it is empty or the
		// requester has class ID 0, who can displace anyone.
		PLPlayer playerFromPlayerID = PLServer.Instance.GetPlayerFromPlayerID(playerID);
		if (playerID == -1)
		{
			this.CaptainsChairPlayerID = -1;
			return;
		}
		if (this.CaptainsChairPlayerID == -1 || (playerFromPlayerID != null && playerFromPlayerID.GetClassID() == 0))
		{
			this.CaptainsChairPlayerID = playerID;
		}
	}

	public virtual void DoNukeLaunch(int inTargetShipID, PLNuclearDevice device)
	{
		// The projectile is spawned over the network at NukeProjPoint and takes its range and
		// damage from the device.
		GameObject gameObject = PhotonNetwork.Instantiate("NetworkPrefabs/Nuke", this.NukeProjPoint.position, this.NukeProjPoint.rotation, 0);
		gameObject.transform.rotation = this.NukeProjPoint.rotation;
		gameObject.GetComponent<PLNuke>().TargetShipID = inTargetShipID;
		gameObject.GetComponent<PLNuke>().OwnerShipID = this.ShipID;
		gameObject.GetComponent<PLNuke>().Range = device.Range;
		gameObject.GetComponent<PLNuke>().MaxDamage = device.MaxDamage;
		PLMusic.PostEvent("play_ship_generic_weapon_nuke_shoot", gameObject);
	}

	public override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		base.OnPhotonSerializeView(stream, info);
		if (stream.isWriting)
		{
			// The receive branch reads these values back in this exact order, so any addition must
			// go in the same position on both sides.
			stream.SendNext(this.WarpDriveIsPrimed);
			stream.SendNext(this.ShipOSIsBooted);
			stream.SendNext(this.CrewControlEnabled);
			stream.SendNext(this.AutoTarget);
			stream.SendNext(this.BlindJumpUnlocked);
			stream.SendNext(this.TeamID);
			stream.SendNext(this.LastBeginBlindWarpServerTime);
			stream.SendNext(this.WarpTravelDist);
			stream.SendNext(this.CaptainsChairPlayerID);
			stream.SendNext(this.SalvageComp_ID);
			stream.SendNext(this.InteriorLocID);
			if (this.MyTLI != null)
			{
				stream.SendNext(this.MyTLI.SubHubID);
			}
			else
			{
				// -1 marks a missing MyTLI, and the receiver then leaves its own sub-hub ID
				// unchanged.
				stream.SendNext(-1);
			}
			stream.SendNext(this.TargetHailTargetID);
			int num = 5;
			if (base.GetIsPlayerShip())
			{
				num = 2;
			}
			// The heavier block is sent on about one update in five, or one in two for the player
			// ship, led by a flag telling the reader whether it follows.
			if (Random.Range(0, num) == 0)
			{
				stream.SendNext(true);
				// Exactly 16 conduit values are always written, zeros if the array is null,
				// keeping the stream length fixed.
				for (int i = 0; i < 16; i++)
				{
					if (this.PowerPercent_SysIntConduits != null)
					{
						stream.SendNext(this.PowerPercent_SysIntConduits[i]);
					}
					else
					{
						stream.SendNext(0f);
					}
				}
				int num2 = 0;
				for (int j = 0; j < this.MyAmmoRefills.Length; j++)
				{
					if (this.MyAmmoRefills[j] != null)
					{
						num2++;
					}
				}
				// The count of non-null refills goes first so the reader knows how many amounts
				// follow.
				stream.SendNext(num2);
				for (int k = 0; k < this.MyAmmoRefills.Length; k++)
				{
					if (this.MyAmmoRefills[k] != null)
					{
						stream.SendNext(this.MyAmmoRefills[k].SupplyAmount);
					}
				}
				stream.SendNext(this.SensorDishTargetShipID);
				stream.SendNext(this.SensorDishControllerPlayerID);
				return;
			}
			stream.SendNext(false);
			return;
		}
		try
		{
			this.WarpDriveIsPrimed = (bool)stream.ReceiveNext();
			this.ShipOSIsBooted = (bool)stream.ReceiveNext();
			this.CrewControlEnabled = (bool)stream.ReceiveNext();
			bool autoTarget = (bool)stream.ReceiveNext();
			// A value the captain changed locally within the last 2 seconds is not overwritten by
			// the incoming one.
			if (Time.time - this.LastCaptainAutoTargetLocallyChangedTime > 2f)
			{
				this.AutoTarget = autoTarget;
			}
			this.BlindJumpUnlocked = (bool)stream.ReceiveNext();
			this.TeamID = (int)stream.ReceiveNext();
			this.LastBeginBlindWarpServerTime = (int)stream.ReceiveNext();
			this.WarpTravelDist = (float)stream.ReceiveNext();
			this.CaptainsChairPlayerID = (int)stream.ReceiveNext();
			int salvageComp_ID = (int)stream.ReceiveNext();
			if (Time.time - this.LastLocalSalvageCompIDChangedTime > 2f)
			{
				this.SalvageComp_ID = salvageComp_ID;
			}
			this.InteriorLocID = (int)stream.ReceiveNext();
			int num = (int)stream.ReceiveNext();
			if (num != -1 && this.MyTLI != null)
			{
				this.MyTLI.SubHubID = num;
			}
			this.TargetHailTargetID = (int)stream.ReceiveNext();
			if ((bool)stream.ReceiveNext())
			{
				for (int i = 0; i < 16; i++)
				{
					float num2 = (float)stream.ReceiveNext();
					// Each conduit keeps a local change made within the last second; the value is
					// still read so the stream stays aligned.
					if (this.PowerPercent_SysIntConduits != null && Time.time - this.m_SysIntConduit_LocalChangeTime[i] > 1f)
					{
						this.PowerPercent_SysIntConduits[i] = num2;
					}
				}
				int num3 = (int)stream.ReceiveNext();
				for (int j = 0; j < num3; j++)
				{
					float supplyAmount = (float)stream.ReceiveNext();
					// The j-th received amount goes to refill slot j when that slot exists and is
					// not null.
					if (this.MyAmmoRefills.Length > j && this.MyAmmoRefills[j] != null)
					{
						this.MyAmmoRefills[j].SupplyAmount = supplyAmount;
					}
				}
				this.SensorDishTargetShipID = (int)stream.ReceiveNext();
				this.SensorDishControllerPlayerID = (int)stream.ReceiveNext();
			}
		}
		catch (InvalidCastException)
		{
		}
	}

	public static bool hasPlayedCloakOn = false;
	public static bool hasPlayedCloakPower = false;

	private static List<PLShipInfo> AllShipInfosWithInteriors = new List<PLShipInfo>();
}
