/*
 * Drives a networked search drone inside a ship. On the master client, a coroutine runs about once
 * a second and picks a destination from the unvisited nodes of the pathfinding area the drone
 * started in, then asks the Seeker for a path. Update follows that path, marks nodes within 4
 * units as visited, and each frame chooses one nearby target to scan, in a fixed priority order. A
 * scan that turns up contraband sends the InvestigationFailed RPC; the drone then flashes red and,
 * five seconds later, flags the ship and destroys itself. Covering most of the area or living past
 * 120 seconds also destroys it, while other clients only ease toward the pose and scan point the
 * master sends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;
using Pathfinding.RVO;

public class PLCUInvestigatorDrone : PLCombatTarget
{
	/// <summary>
	/// Destination node of the current main path. Null means the coroutine should choose a new one;
	/// the coroutine clears it once the current path has been walked to its end.
	/// </summary>
	private GraphNode NextMainPathPos;
	/// <summary>
	/// Integer graph positions of nodes the drone has passed within 4 units. They are excluded as
	/// path destinations and counted toward search completion; Contains makes each lookup a linear
	/// scan.
	/// </summary>
	private List<Int3> visitedNodes = new List<Int3>();
	/// <summary>
	/// Objects already scanned to completion. Every target search skips these, so each object can
	/// finish a scan at most once.
	/// </summary>
	private List<GameObject> investigatedGOs = new List<GameObject>();

	private Seeker seeker;
	private Path currentPath;
	/// <summary>
	/// Index into currentPath.vectorPath of the waypoint being approached; OnPathComplete resets it
	/// to 0 for each new path.
	/// </summary>
	public int currentPathIndex = 0;
	/// <summary>
	/// Set while a Seeker request is outstanding so the coroutine never starts a second one before
	/// OnPathComplete runs.
	/// </summary>
	private bool pathRequestInProgress = false;

	public Vector3 targetPos;

	public GameObject ScanGridRoot; // Has Base GS Positions / Rotations
	public ParticleSystem GridScanX;
	public ParticleSystem GridScanY;
	public ParticleSystem GridScanZ;
	public ParticleSystem Scan;
	public ParticleSystem ScanOutline;

	/// <summary>
	/// Time.time of the last finished scan. Every scan branch waits 0.33 s after it before rolling
	/// again.
	/// </summary>
	float lastInvestigateActionCompletedTime;

	bool ContrabandFound;
	/// <summary>
	/// Seconds since contraband was found; Update resets it to 0 on every frame while
	/// ContrabandFound is false.
	/// </summary>
	float ContrabandFound_TimeSince;

	/// <summary>
	/// Filled once in Start. These are the last-resort scan targets and the only ones chosen
	/// without a graph linecast check.
	/// </summary>
	List<Component> ComponentsToCasuallyInvestigate = new List<Component>();
	Transform currentInvestigationTarget;

	float LastTimeSentNetUpdate;
	Vector3 LastNetPos;
	Quaternion LastNetRot;
	/// <summary>
	/// Vector3.zero doubles as the "no scan target" signal, so a target lying exactly at the origin
	/// reads as none on remote clients.
	/// </summary>
	public Vector3 LastNetScanPos;

	/// <summary>
	/// Connected pathfinding area the drone searches. It stays 0 until the coroutine finds the
	/// nearest node, so Update and the gizmos filter on area 0 until then.
	/// </summary>
	uint AreaIndex = 0;

	public bool IsPlayingScanSFX = false;


	protected override void Start()
	{
		base.Start();

		// The coroutine waits 0.8–1 s before its first pass, so seeker, assigned below, is set
		// before it is used.
		StartCoroutine(MainPathRoutine());

		seeker = this.GetComponent<Seeker>();

		// SFX Stuff
		MyLights = this.GetComponentsInChildren<Light>();
		// Default colours are kept so Update can restore each light every frame while no
		// contraband has been found.
		MyLights_DefaultColors = new Color[MyLights.Length];
		for (int i = 0; i < MyLights.Length; i++)
		{
			MyLights_DefaultColors[i] = MyLights[i].color;
		}

		if (CurrentShip != null && CurrentShip.InteriorDynamic != null)
		{
			this.ComponentsToCasuallyInvestigate.AddRange(CurrentShip.InteriorDynamic.GetComponentsInChildren<PLUIScreen>());
			this.ComponentsToCasuallyInvestigate.AddRange(CurrentShip.InteriorDynamic.GetComponentsInChildren<PLWarpFuelBoostLever>());
			this.ComponentsToCasuallyInvestigate.AddRange(CurrentShip.InteriorDynamic.GetComponentsInChildren<PLExosuitVisualAsset>());
			this.ComponentsToCasuallyInvestigate.AddRange(CurrentShip.InteriorDynamic.GetComponentsInChildren<PLSystemInstance>());
			this.ComponentsToCasuallyInvestigate.AddRange(CurrentShip.InteriorDynamic.GetComponentsInChildren<PLNukeActivator>());
			this.ComponentsToCasuallyInvestigate.AddRange(CurrentShip.InteriorDynamic.GetComponentsInChildren<PLStartupSwitch>());
			this.ComponentsToCasuallyInvestigate.AddRange(CurrentShip.InteriorDynamic.GetComponentsInChildren<PLReactorInstance>());
			this.ComponentsToCasuallyInvestigate.AddRange(CurrentShip.InteriorDynamic.GetComponentsInChildren<PLReactorCoreEjectStation>());
			this.ComponentsToCasuallyInvestigate.AddRange(CurrentShip.InteriorDynamic.GetComponentsInChildren<PLReactorSafetyPanel>());
		}
		if (CurrentShip != null && CurrentShip.InteriorStatic != null)
		{
			this.ComponentsToCasuallyInvestigate.AddRange(CurrentShip.InteriorStatic.GetComponentsInChildren<PLUIScreen>());
			this.ComponentsToCasuallyInvestigate.AddRange(CurrentShip.InteriorStatic.GetComponentsInChildren<PLWarpFuelBoostLever>());
			this.ComponentsToCasuallyInvestigate.AddRange(CurrentShip.InteriorStatic.GetComponentsInChildren<PLExosuitVisualAsset>());
			this.ComponentsToCasuallyInvestigate.AddRange(CurrentShip.InteriorStatic.GetComponentsInChildren<PLSystemInstance>());
			this.ComponentsToCasuallyInvestigate.AddRange(CurrentShip.InteriorStatic.GetComponentsInChildren<PLNukeActivator>());
			this.ComponentsToCasuallyInvestigate.AddRange(CurrentShip.InteriorStatic.GetComponentsInChildren<PLStartupSwitch>());
			this.ComponentsToCasuallyInvestigate.AddRange(CurrentShip.InteriorStatic.GetComponentsInChildren<PLReactorInstance>());
			this.ComponentsToCasuallyInvestigate.AddRange(CurrentShip.InteriorStatic.GetComponentsInChildren<PLReactorCoreEjectStation>());
			this.ComponentsToCasuallyInvestigate.AddRange(CurrentShip.InteriorStatic.GetComponentsInChildren<PLReactorSafetyPanel>());
		}

		PLMusic.PostEvent("play_sx_npc_investigator_idle", gameObject);
		PLMusic.PostEvent("play_sx_npc_investigator_emote", gameObject);

	}

	public override bool ShouldShowInHUD()
	{
		return false;
	}

	/// <summary>
	/// Only non-master clients read these values, easing toward them in Update.
	/// </summary>
	public override void NetworkUpdate(Vector3 pos, Quaternion rot)
	{
		this.LastNetPos = pos;
		this.LastNetRot = rot;
	}

	public void OnDrawGizmos()
	{
		// Editor view of search coverage: nodes in the drone's area are drawn green once visited
		// and red otherwise.
		PLPathfinderGraphEntity currentPGE = PLPathfinder.GetInstance().GetPGEforTLIAndTransform(MyCurrentTLI, this.transform);
		if (currentPGE != null)
		{
			currentPGE.Graph.GetNodes(
			node =>
			{
				if (node.Area == AreaIndex)
				{
					if (this.visitedNodes.Contains(node.position))
					{
						Gizmos.color = Color.green;
					}
					else
					{
						Gizmos.color = Color.red;
					}
					Gizmos.DrawSphere((Vector3)node.position, 0.5f);
				}
				return true;
			}
			);
		}
		Gizmos.color = Color.white;
	}

	/// <summary>
	/// Runs on every client, so the red flashing in Update and the contraband sound play
	/// everywhere. The master has already set ContrabandFound before sending this.
	/// </summary>
	[PunRPC]
	public void InvestigationFailed()
	{
		this.ContrabandFound = true;
		PLMusic.PostEvent("play_sx_npc_investigator_contraband", gameObject);
		for (int i = 0; i < MyLights.Length; i++)
		{
			MyLights[i].intensity = 10;
		}
	}

	/// <summary>
	/// Stops the looping sounds started in Start and by the scan toggle at the end of Update.
	/// </summary>
	void OnDestroy()
	{
		if (IsPlayingScanSFX)
		{ PLMusic.PostEvent("stop_sx_npc_investigator_scan", gameObject); }
		PLMusic.PostEvent("stop_sx_npc_investigator_idle", gameObject);
	}


	private Vector3 prevSpd = Vector3.zero;
	private float currentVel = 0;
	private Light[] MyLights;
	private Color[] MyLights_DefaultColors;
	protected override void Update()
	{
		base.Update();

		// prevSpd holds last frame's position, so this is speed in units per second. For example,
		// moving 0.05 units in a 0.02 s frame gives 2.5, which is sent to the audio parameter.
		this.currentVel = ((this.transform.position - this.prevSpd).magnitude) / Time.deltaTime;
		prevSpd = this.transform.position;
		PLMusic.SetRTPCValue("investigator_speed", currentVel);

		for (int i = 0; i < MyLights.Length; i++)
		{
			if (!this.ContrabandFound)
			{
				MyLights[i].color = MyLights_DefaultColors[i];
			}
			else
			{
				// The brightness factor swings between 0.4 and 1.0 at about 6.4 cycles per second
				// (40 / 2π).
				MyLights[i].color = Color.red * (0.7f + 0.3f * Mathf.Sin(Time.time * 40));
			}
		}

		if (ContrabandFound)
		{
			ContrabandFound_TimeSince += Time.deltaTime;
			// Every client counts the time, but only the master acts after 5 s: it flags the ship,
			// warns all crews, sets CrewFactionID to -1 and destroys the drone.
			if (ContrabandFound_TimeSince > 5 && PhotonNetwork.isMasterClient)
			{
				this.CurrentShip.IsFlagged = true;
				PLServer.Instance.photonView.RPC("AddCrewWarning", PhotonTargets.All, new object[] { "Contraband Found!", Color.red, 0, "[SRCH]" });
				PLServer.Instance.CrewFactionID = -1;
				PhotonNetwork.Destroy(this.gameObject);
			}
		}
		else
		{
			ContrabandFound_TimeSince = 0;
		}

		if (PhotonNetwork.isMasterClient)
		{
			if (!ContrabandFound)
			{
				PLPathfinderGraphEntity currentPGE = PLPathfinder.GetInstance().GetPGEforTLIAndTransform(MyCurrentTLI, this.transform);
				if (currentPGE != null)
				{
					// A single pass counts the area's nodes and marks those within 4 units
					// (squared distance 16) as visited.
					int nodesCountInArea = 0;
					currentPGE.Graph.GetNodes(
					node =>
					{
						if (node.Area == AreaIndex)
						{
							if (Vector3.SqrMagnitude((Vector3)node.position - this.transform.position) < 16)
							{
								if (!visitedNodes.Contains(node.position))
								{
									visitedNodes.Add(node.position);
								}
							}
							nodesCountInArea++;
						}
						return true;
					}
					);

					// The search ends when visited nodes reach 80% of the area, rounded, after at
					// least 5 s of lifetime, or in any case after 120 s. Example: 37 nodes gives
					// RoundToInt(29.6) = 30 visited needed.
					if ((visitedNodes.Count >= Mathf.RoundToInt(nodesCountInArea * 0.8f) && Lifetime > 5) || Lifetime > 120)
					{
						PLServer.Instance.photonView.RPC("AddCrewWarning", PhotonTargets.All, new object[] { "Search Complete!", Color.blue, 0, "[SRCH]" });
						PhotonNetwork.Destroy(this.gameObject);
					}

					// Stays true unless a fake wall, the poster, a locker or a cargo display is
					// chosen. Only while it is true does the drone keep moving along its path, so
					// those targets make it hover.
					bool ScanningPipes = true;
					float minPipeDistSq = 25f;
					float minTargetDistSq = 25f;
					// The target is chosen again every frame. Each null check below searches one
					// category only if every earlier category found nothing, which sets the
					// priority order.
					currentInvestigationTarget = null;

					CargoObjectDisplay CarryDInvestigationTarget = null;
					PLLocker LockerInvestigationTarget = null;
					PLFakeWall FakeWallInvestigationTarget = null;
					bool isPosterInvestigationTarget = false;

					if (currentInvestigationTarget == null)
					{
						minTargetDistSq = 25;
						foreach (PLFakeWall fw in CurrentShip.GetFakeWalls())
						{
							// Candidates are skipped when the graph linecast between them and the
							// drone reports an obstruction; the nearest one within 5 units
							// (squared 25) wins.
							if (fw != null && !investigatedGOs.Contains(fw.gameObject) && !currentPGE.Graph.Linecast(fw.transform.position, this.transform.position))
							{
								float trackingDist = Vector3.SqrMagnitude(fw.transform.position - this.transform.position);
								if (trackingDist < minTargetDistSq)
								{
									minTargetDistSq = trackingDist;
									currentInvestigationTarget = fw.transform;
									FakeWallInvestigationTarget = fw;
									ScanningPipes = false;
								}
							}
						}
					}

					if (currentInvestigationTarget == null)
					{

						Transform secretPoster = this.CurrentShip.GetSecretPoster();
						if (secretPoster != null)
						{

							if (!investigatedGOs.Contains(secretPoster.gameObject))
							{

								if (!currentPGE.Graph.Linecast(secretPoster.position, this.transform.position))
								{
									float trackingDist = Vector3.SqrMagnitude(secretPoster.position - this.transform.position);
									// The poster must be closer than 5 units, because
									// minTargetDistSq can only have kept its starting value of 25
									// to reach this point.
									if (trackingDist < minTargetDistSq)
									{
										minTargetDistSq = trackingDist;
										currentInvestigationTarget = secretPoster.transform;
										isPosterInvestigationTarget = true;
										ScanningPipes = false;
									}
								}
							}
						}

					}

					if (currentInvestigationTarget == null)
					{
						// Lockers use a 3-unit bound (squared 9). Cargo displays and pawns inherit
						// it, since this value is only lowered when a locker matches, and in that
						// case they are not searched.
						minTargetDistSq = 9f;
						foreach (PLLocker fw in CurrentShip.GetLockers())
						{
							if (fw != null && !investigatedGOs.Contains(fw.gameObject) && !currentPGE.Graph.Linecast(fw.transform.position, this.transform.position))
							{
								float trackingDist = Vector3.SqrMagnitude(fw.transform.position - this.transform.position);
								if (trackingDist < minTargetDistSq)
								{
									minTargetDistSq = trackingDist;
									currentInvestigationTarget = fw.transform;
									LockerInvestigationTarget = fw;
									ScanningPipes = false;
								}
							}
						}
					}

					if (currentInvestigationTarget == null)
					{
						foreach (CargoObjectDisplay carryDisplay in CurrentShip.GetCODs())
						{
							// A display qualifies only if it is shown, holds an item and has a
							// display object, which is the object that gets scanned.
							if (carryDisplay != null && !carryDisplay.Hidden && carryDisplay.DisplayedItem != null && carryDisplay.DisplayObj != null && !investigatedGOs.Contains(carryDisplay.DisplayObj.gameObject) && !currentPGE.Graph.Linecast(carryDisplay.DisplayObj.transform.position, this.transform.position))
							{
								float trackingDist = Vector3.SqrMagnitude(carryDisplay.DisplayObj.transform.position - this.transform.position);
								if (trackingDist < minTargetDistSq)
								{
									minTargetDistSq = trackingDist;
									currentInvestigationTarget = carryDisplay.DisplayObj.transform;
									CarryDInvestigationTarget = carryDisplay;
									ScanningPipes = false;
								}
							}
						}
					}

					if (currentInvestigationTarget == null)
					{
						foreach (PLPawn pp in PLGameStatic.Instance.AllPawns)
						{
							// Pawns are considered only when they are in the drone's own TLI.
							if (pp != null && pp.MyCurrentTLI == MyCurrentTLI && !investigatedGOs.Contains(pp.gameObject) && !currentPGE.Graph.Linecast(pp.transform.position, this.transform.position))
							{
								float trackingDist = Vector3.SqrMagnitude(pp.transform.position - this.transform.position);
								if (trackingDist < minTargetDistSq)
								{
									minTargetDistSq = trackingDist;
									currentInvestigationTarget = pp.transform;
								}
							}
						}
					}

					if (currentInvestigationTarget == null)
					{
						// Uses its own 5-unit bound, minPipeDistSq, and no linecast check.
						foreach (Component comp in ComponentsToCasuallyInvestigate)
						{
							if (comp != null && !investigatedGOs.Contains(comp.gameObject))
							{
								float trackingDist = Vector3.SqrMagnitude(comp.transform.position - this.transform.position);
								if (trackingDist < minPipeDistSq)
								{
									minPipeDistSq = trackingDist;
									currentInvestigationTarget = comp.transform;
								}
							}
						}
					}

					// Movement Code
					Vector3 dirToWard = Vector3.zero;
					if (ScanningPipes && currentPath != null)
					{
						// Each waypoint is raised by 0.5 and counts as reached within 1 unit.
						// Position then eases toward it at a rate of 5·deltaTime with a 0.4-unit
						// sine bob; at 60 fps that is about 8% of the gap per frame.
						if (currentPath.vectorPath.Count > currentPathIndex)
						{
							targetPos = currentPath.vectorPath[currentPathIndex] + Vector3.up * 0.5f;
							if (Vector3.SqrMagnitude(targetPos - this.transform.position) < 1f)
							{
								currentPathIndex += 1;
							}
							dirToWard = (targetPos - this.transform.position).normalized;
							this.transform.position = Vector3.Lerp(this.transform.position, this.targetPos + new Vector3(0, Mathf.Sin(Time.time) * 0.4f, 0), Mathf.Clamp01(Time.deltaTime * 5f));
						}
					}

					// The grid, beam and outline effects show only while a target exists; the
					// outline follows the beam's active state.
					PLGlobal.SafeGameObjectSetActive(ScanGridRoot, currentInvestigationTarget != null);
					PLGlobal.SafeGameObjectSetActive(this.Scan.gameObject, currentInvestigationTarget != null);
					PLGlobal.SafeGameObjectSetActive(this.ScanOutline.gameObject, Scan.gameObject.activeSelf);

					bool StealPlayerContraband = false;

					if (currentInvestigationTarget != null)
					{
						// Beam lifetime scales with distance, so a target 10 units away gives 2 s.
						this.Scan.startLifetime = Vector3.Distance(currentInvestigationTarget.position, this.transform.position) * 0.2f;
						this.ScanOutline.startLifetime = Scan.startLifetime;

						// The grid is sized from the target's renderer bounds. A 2×1×3 box gives
						// lifetimes 2, 1 and 3, and local offsets of X −2, Y 1.5 and Z −3.
						Renderer rr = currentInvestigationTarget.GetComponentInChildren<Renderer>();
						if (rr != null)
						{
							ScanGridRoot.transform.position = rr.bounds.center;
							ScanGridRoot.transform.rotation = Quaternion.identity;
							GridScanX.startLifetime = rr.bounds.size.x;
							GridScanY.startLifetime = rr.bounds.size.y;
							GridScanZ.startLifetime = rr.bounds.size.z;
						}
						else
						{
							ScanGridRoot.transform.position = currentInvestigationTarget.position;
							ScanGridRoot.transform.rotation = Quaternion.identity;
							GridScanX.startLifetime = 1;
							GridScanY.startLifetime = 1;
							GridScanZ.startLifetime = 1;
						}

						GridScanX.transform.localPosition = new Vector3(GridScanX.startLifetime * -1, 0, 0);
						GridScanY.transform.localPosition = new Vector3(0, GridScanY.startLifetime + 0.5f, 0);
						GridScanZ.transform.localPosition = new Vector3(0, 0, GridScanZ.startLifetime * -1);

						// After the 0.33 s cooldown each branch rolls once per frame, with odds of
						// 1/1500 for walls and the poster, 1/120 for cargo, 1/130 for lockers and
						// 1/40 otherwise. At 60 fps a fake wall takes about 25 s on average. A
						// success adds the target to investigatedGOs, so the next frame moves on
						// to another target.
						if (isPosterInvestigationTarget || FakeWallInvestigationTarget != null)
						{
							if (Time.time - lastInvestigateActionCompletedTime > 0.33f)
							{
								if (UnityEngine.Random.Range(0, 1500) == 0 && !investigatedGOs.Contains(currentInvestigationTarget.gameObject))
								{
									investigatedGOs.Add(currentInvestigationTarget.gameObject);
									this.lastInvestigateActionCompletedTime = Time.time;

									bool IsContraband = false;
									// Walls and the poster are judged by the hidden-cargo slot.
									// Any contraband there gives only a 20% chance of being caught
									// on each completed scan.
									PLSlot hiddenCargoSlot = this.CurrentShip.MyStats.GetSlot(ESlotType.E_COMP_HIDDENCARGO);
									foreach (PLShipComponent plsc in hiddenCargoSlot)
									{
										if (plsc != null && plsc.Contraband)
										{
											IsContraband = true;
											break;
										}
									}

									if (IsContraband)
									{
										if (UnityEngine.Random.Range(0, 100) < 20)
										{
											StealPlayerContraband = true;
										}
									}
								}
							}
						}
						else if (CarryDInvestigationTarget != null)
						{
							if (Time.time - lastInvestigateActionCompletedTime > 0.33f)
							{
								if (UnityEngine.Random.Range(0, 120) == 0 && !investigatedGOs.Contains(currentInvestigationTarget.gameObject))
								{
									investigatedGOs.Add(currentInvestigationTarget.gameObject);
									this.lastInvestigateActionCompletedTime = Time.time;
									if (CarryDInvestigationTarget.DisplayedItem != null && CarryDInvestigationTarget.DisplayedItem.Contraband)
									{
										StealPlayerContraband = true;
									}
								}
							}
						}
						else if (LockerInvestigationTarget != null)
						{
							if (Time.time - lastInvestigateActionCompletedTime > 0.33f)
							{
								LockerInvestigationTarget.LastIsCursorOverTime = Time.frameCount;
								if (UnityEngine.Random.Range(0, 130) == 0 && !investigatedGOs.Contains(currentInvestigationTarget.gameObject))
								{
									investigatedGOs.Add(currentInvestigationTarget.gameObject);
									this.lastInvestigateActionCompletedTime = Time.time;

									// Locker contents come from the owning class's info, indexed
									// by ClassID. The break leaves only the inner list, but the
									// flag stays set.
									PLServerClassInfo ClassOwnerOfLocker = PLServer.Instance.ClassInfos[LockerInvestigationTarget.ClassID];
									foreach (List<PLPawnItem> itemlist in ClassOwnerOfLocker.ClassLockerInventory.GetAllItems(true))
									{
										foreach (PLPawnItem plpi in itemlist)
										{
											if (plpi != null && plpi.Contraband)
											{
												StealPlayerContraband = true; break;
											}
										}
									}
								}
							}
						}
						else
						{ // Pipes and other Vent Closeups
							if (Time.time - lastInvestigateActionCompletedTime > 0.33f)
							{
								if (UnityEngine.Random.Range(0, 40) == 0 && !investigatedGOs.Contains(currentInvestigationTarget.gameObject))
								{
									investigatedGOs.Add(currentInvestigationTarget.gameObject);
									this.lastInvestigateActionCompletedTime = Time.time;
								}
							}
						}

						// Fires at most once. It is skipped on a ship that is already flagged, and
						// the local flag is set before the RPC so later frames cannot send it
						// again.
						if (StealPlayerContraband && !this.CurrentShip.IsFlagged && !ContrabandFound)
						{
							ContrabandFound = true;
							photonView.RPC("InvestigationFailed", PhotonTargets.All);
						}

						// Turns toward a scan target at 9·deltaTime, faster than the 2·deltaTime
						// used to face the path direction.
						this.transform.rotation = Quaternion.Lerp(this.transform.rotation, Quaternion.LookRotation(currentInvestigationTarget.position - this.transform.position), Mathf.Clamp01(Time.deltaTime * 9f));
					}
					else if (dirToWard != Vector3.zero)
					{
						this.transform.rotation = Quaternion.Lerp(this.transform.rotation, Quaternion.LookRotation(dirToWard), Mathf.Clamp01(Time.deltaTime * 2));
					}

				}

				// Runs only while no contraband has been found, so after that the last scan point
				// stays in place.
				if (currentInvestigationTarget != null)
				{
					this.LastNetScanPos = currentInvestigationTarget.position;
				}
				else
				{
					this.LastNetScanPos = Vector3.zero;

				}
			}

		}
		else
		{ // Non Master Clients
			// Remote clients never simulate; they ease position at 5·deltaTime and rotation at
			// 8·deltaTime toward the last pose received.
			this.transform.position = Vector3.Lerp(this.transform.position, this.LastNetPos, Mathf.Clamp01(Time.deltaTime * 5));
			this.transform.rotation = Quaternion.Lerp(this.transform.rotation, this.LastNetRot, Mathf.Clamp01(Time.deltaTime * 8));
		}

		if (PhotonNetwork.isMasterClient)
		{ if (Time.time - LastTimeSentNetUpdate > 0.1f)
			{
				LastTimeSentNetUpdate = Time.time;
				PLServer.Instance.SendUnreliableInvestigatorUpdateToOthers(this.CombatTargetID, this.transform.position, this.transform.rotation, LastNetScanPos);
			}
		}

		if (!PhotonNetwork.isMasterClient)
		{ // Sync Object active and scanner gridLines
			// Remote clients have no target bounds, so the grid sits 0.5 above the scan point at
			// unit size.
			PLGlobal.SafeGameObjectSetActive(ScanGridRoot, LastNetScanPos != Vector3.zero);
			PLGlobal.SafeGameObjectSetActive(Scan.gameObject, ScanGridRoot.activeSelf);
			PLGlobal.SafeGameObjectSetActive(ScanOutline.gameObject, Scan.gameObject.activeSelf);

			if (LastNetScanPos != Vector3.zero)
			{
				this.Scan.startLifetime = Vector3.Distance(LastNetScanPos, this.transform.position) * 0.2f;
				this.ScanOutline.startLifetime = Scan.startLifetime;

				ScanGridRoot.transform.position = LastNetScanPos + Vector3.up * 0.5f;
				ScanGridRoot.transform.rotation = Quaternion.identity;
				GridScanX.startLifetime = 1;
				GridScanY.startLifetime = 1;
				GridScanZ.startLifetime = 1;

			}

		}

		// Scan sound events are posted only when the grid's active state changes, which keeps
		// IsPlayingScanSFX in step with it.
		if (ScanGridRoot.activeSelf != IsPlayingScanSFX)
		{
			if (ScanGridRoot.activeSelf)
			{ PLMusic.PostEvent("play_sx_npc_investigator_scan", gameObject); }
			else
			{ PLMusic.PostEvent("stop_sx_npc_investigator_scan", gameObject); }
			IsPlayingScanSFX = ScanGridRoot.activeSelf;
		}
	}

	/// <summary>
	/// Seeker callback. A failed path leaves the previous path and index in place. The in-progress
	/// flag is always cleared so the coroutine can request again.
	/// </summary>
	public void OnPathComplete(Path p)
	{
		if (!p.error)
		{
			currentPath = p;
			currentPathIndex = 0;
		}
		PLMusic.PostEvent("play_sx_npc_investigator_emote", gameObject);
		pathRequestInProgress = false;
	}

	IEnumerator MainPathRoutine()
	{
		bool setupAreaIndex = false;
		while (Application.isPlaying)
		{
			// Each pass waits a random 0.8–1 s, and only the master does any work.
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.8f, 1));
			if (PhotonNetwork.isMasterClient)
			{
				PLPathfinderGraphEntity currentPGE = PLPathfinder.GetInstance().GetPGEforTLIAndTransform(MyCurrentTLI, this.transform);
				if (currentPGE != null)
				{

					if (!setupAreaIndex)
					{
						// The area is fixed from the first nearest node found and is not updated
						// afterwards.
						var closest = currentPGE.Graph.GetNearest(this.transform.position);
						if (closest.node != null)
						{
							AreaIndex = closest.node.Area;
							setupAreaIndex = true;
						}
					}

					if (setupAreaIndex)
					{
						if (NextMainPathPos == null)
						{
							GraphNode closestUnvisitedNode = null;
							float distClosestUnvisitedNode = float.MaxValue;
							currentPGE.Graph.GetNodes(
							node =>
							{
								// Each in-area node is considered with a 1-in-3 chance, so the
								// destination is the nearest of a random subset of unvisited
								// nodes. It may be null if none are picked, and then the next pass
								// tries again.
								if (node.Area == AreaIndex && NextMainPathPos == null && UnityEngine.Random.Range(0, 3) == 0)
								{
									if (!visitedNodes.Contains(node.position))
									{
										float trackingDist = Vector3.SqrMagnitude((Vector3)node.position - this.transform.position);
										if (trackingDist < distClosestUnvisitedNode)
										{
											distClosestUnvisitedNode = trackingDist;
											closestUnvisitedNode = node;
										}
									}
								}
								return true;
							}
							);

							NextMainPathPos = closestUnvisitedNode;
							// If a request is still pending, the chosen node is kept without a new
							// request. The next pass then clears it again if the current path is
							// already finished.
							if (NextMainPathPos != null && pathRequestInProgress == false)
							{
								pathRequestInProgress = true;
								seeker.StartPath(this.transform.position, (Vector3)NextMainPathPos.position, OnPathComplete);
							}
						}

						else
						{ // Check if we're done with the current path
							// A missing, empty or fully walked path clears the destination, so the
							// next pass picks a new one.
							if (currentPath == null || currentPath.vectorPath == null || currentPath.vectorPath.Count == 0 || currentPathIndex >= currentPath.vectorPath.Count)
							{
								NextMainPathPos = null;
							}
						}
					}
				}
			}
		}
	}

}
