/*
 * Drives a networked NPC that alternates between standing at its spawn pose and wandering over the
 * A* graph. The master client makes the decisions, and the other clients follow state that is
 * streamed to them. Start records the home pose and picks a teleportation location, using a parent
 * ship's when there is one. Each Update uses a repeating time cycle to decide whether the NPC
 * should be home. It requests paths through the Seeker, which OnPathComplete stores, walks them
 * waypoint by waypoint with the CharacterController, and stops wandering while a dialogue actor is
 * active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class PLWanderer : PLMonoBehaviour
{
	protected override void Start()
	{
		base.Start();
		this.MyAnim = base.GetComponent<Animator>();
		if (this.MyAnim != null)
		{
			// Kept so the default controller can be restored after the home or walk overrides
			// replace it.
			this.defaultAnimController = base.GetComponent<Animator>().runtimeAnimatorController;
			this.currentAnimController = this.defaultAnimController;
			this.MyAnim.applyRootMotion = false;
		}
		this.PawnByVelocity = base.GetComponent<PLAnimatePawnByVelocity>();
		this.Seeker = base.GetComponent<Seeker>();
		this.HomePos = base.transform.position;
		this.HomeRot = base.transform.rotation;
		PLTeleportationLocationInstance tli = base.GetComponentInParent<PLTeleportationLocationInstance>();
		// With no location in the hierarchy, falls back to the one on the current game object.
		if (tli == null)
		{
			tli = PLNetworkManager.Instance.CurrentGame.GetComponent<PLTeleportationLocationInstance>();
		}
		this.MyCurrentTLI = tli;
		PLShipConnection shipConnection = base.GetComponentInParent<PLShipConnection>();
		if (shipConnection == null)
		{
			this.CurrentShip = null;
		}
		else
		{
			this.CurrentShip = shipConnection.MyShip;
			this.MyCurrentTLI = shipConnection.MyShip.MyTLI;
		}
		if (this.ConstantlyMakeNewPaths)
		{
			// Subtracting 240 to 300 seconds puts the first path attempt past the 60 second
			// success cooldown at once; float.MinValue does the same for constant repathing.
			this.LastSuccessfulPathTime = float.MinValue;
		}
		else
		{
			this.LastSuccessfulPathTime = Time.time - UnityEngine.Random.Range(240f, 300f);
		}
	}

	private IEnumerator DelayedRuntimeControllerSwitch(RuntimeAnimatorController runtimeAnim)
	{
		// Waits two end-of-frame points before swapping the controller, and re-enables the
		// animator even if the assignment throws.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		try
		{
			this.MyAnim.runtimeAnimatorController = runtimeAnim;
		}
		catch
		{
		}
		this.MyAnim.enabled = true;
	}

	protected override void Update()
	{
		base.Update();
		if (this.myPGEConstraint == null)
		{
			this.myPGEConstraint = new NNConstraint();
		}
		this.lifetime += Time.deltaTime;
		if (this.DialogueActorInstance != null)
		{
			// Rescans about once in 80 frames, keeping the closest non-null pawn within squared
			// distance 25 (5 units).
			if (UnityEngine.Random.Range(0, 80) == 8)
			{
				this.NearestPawn = null;
				float num = 25f;
				foreach (PLPawn plpawn in PLGameStatic.Instance.AllPawns)
				{
					if (plpawn != null)
					{
						float num2 = Vector3.SqrMagnitude(base.transform.position - plpawn.transform.position);
						if (num2 < num)
						{
							this.NearestPawn = plpawn;
							num = num2;
						}
					}
				}
			}
			// Three seconds without dialogue activity lets the master resume wandering; otherwise
			// wandering stops.
			if (Time.time - this.DialogueActorInstance.LastDialogueActorIsActiveTime > 3f)
			{
				if (PhotonNetwork.isMasterClient)
				{
					this.ShouldWander = true;
				}
			}
			else
			{
				if (PhotonNetwork.isMasterClient)
				{
					this.ShouldWander = false;
				}
				else if (Time.time - this.LastClientNotifiedMasterClientOfDialogue > 1f)
				{
					this.LastClientNotifiedMasterClientOfDialogue = Time.time;
					base.photonView.RPC("InformMasterClientOfChat", PhotonTargets.MasterClient, new object[0]);
				}
				if (this.NearestPawn != null && !this.AtHome)
				{
					// Flattens the pawn's position to the NPC's own height so the turn is purely
					// horizontal, easing in at a lerp factor of deltaTime * 0.5.
					Vector3 normalized = (Vector3.ProjectOnPlane(this.NearestPawn.transform.position, Vector3.up) + new Vector3(0f, base.transform.position.y, 0f) - base.transform.position).normalized;
					base.transform.rotation = Quaternion.Lerp(base.transform.rotation, PLGlobal.SafeLookRotation(normalized), Time.deltaTime * 0.5f);
				}
			}
		}
		// The CharacterController is switched on once, after the encounter reports the game
		// initialised with a hub ID.
		if (!this.Init && PLEncounterManager.Instance != null && PLEncounterManager.Instance.GetCPEI() != null && PLEncounterManager.Instance.GetCPEI().IsGameInitWithHubID())
		{
			this.Init = true;
			if (this.CharacterController != null && !this.CharacterController.enabled)
			{
				this.CharacterController.enabled = true;
			}
		}
		bool flag = false;
		// Home phase: for example CycleTimeFactor 1 and PercentTimeAtHome 30 make the first 30
		// seconds of every 100 the home phase.
		if (Time.time * this.CycleTimeFactor % 100f < this.PercentTimeAtHome)
		{
			flag = true;
			// Only on entering the home phase: drop the current path and clear the success time so
			// a path home is requested at once.
			if (this.lastShouldBeAtHome != flag)
			{
				this.LastSuccessfulPathTime = float.MinValue;
				this.Path = null;
			}
		}
		bool flag2 = false;
		// The score rises while within 4 units (0.4 per second) or 5 units (0.2 per second) and
		// falls at 2 per second farther out, clamped to 0..1.
		float num3 = Vector3.SqrMagnitude(this.HomePos - base.transform.position);
		if (num3 < 16f)
		{
			this.nearHomePosScore += Time.deltaTime * 0.4f;
		}
		else if (num3 < 25f)
		{
			this.nearHomePosScore += Time.deltaTime * 0.2f;
		}
		else
		{
			this.nearHomePosScore -= Time.deltaTime * 2f;
		}
		this.nearHomePosScore = Mathf.Clamp01(this.nearHomePosScore);
		// Near home means within about 2.45 units during the home phase and 2 units otherwise, or
		// about 2.5 seconds of accumulated nearness.
		if (num3 < (flag ? 6f : 4f) || this.nearHomePosScore > 0.99f)
		{
			flag2 = true;
		}
		if (this.AtHome)
		{
			this.ShouldWander = false;
		}
		// The graph entity is re-resolved about once in 200 frames so it follows the NPC if it
		// moves to another graph.
		if (UnityEngine.Random.Range(0, 200) == 1 || this.MyPGE == null)
		{
			this.MyPGE = PLPathfinder.GetInstance().GetPGEforTLIAndTransform(this.MyCurrentTLI, base.transform);
		}
		// On the master, repath when the path is empty or on a 1 in 6 chance, no more often than
		// every 1 to 2 seconds, and only 60 seconds after the last success unless repathing is
		// constant.
		if (this.MyPGE != null && PhotonNetwork.isMasterClient && (this.Path == null || this.Path.path == null || this.Path.path.Count == 0 || UnityEngine.Random.Range(0, 6) == 0) && Time.time - this.LastAttemptPathTime > UnityEngine.Random.Range(1f, 2f) && (Time.time - this.LastSuccessfulPathTime > 60f || this.ConstantlyMakeNewPaths))
		{
			this.LastAttemptPathTime = Time.time;
			Vector3 vector = Vector3.zero;
			if (flag)
			{
				vector = this.HomePos;
			}
			else if (this.StayWithinAreas != null && this.StayWithinAreas.Length > 0)
			{
				PLRadiusArea plradiusArea = this.StayWithinAreas[UnityEngine.Random.Range(0, this.StayWithinAreas.Length)];
				if (plradiusArea != null)
				{
					for (int i = 0; i < 10; i++)
					{
						float f = UnityEngine.Random.Range(0f, 6.28318548f);
						// Picks a point on the circle of the area's radius around a randomly
						// chosen area centre.
						Vector3 position = plradiusArea.transform.position + new Vector3(Mathf.Cos(f), 0f, Mathf.Sin(f)) * plradiusArea.Radius;
						GraphNode node = AstarPath.active.GetNearest(base.transform.position, PLBot.GetContraintForPGE(ref this.myPGEConstraint, this.MyPGE), null).node;
						if (node != null)
						{
							NNConstraint nnconstraint = NNConstraint.Default;
							// Constrains the search to the graph area of the node nearest the NPC,
							// so the destination is one it can reach.
							nnconstraint.constrainArea = true;
							nnconstraint.area = (int)node.Area;
							Vector3 clampedPosition = AstarPath.active.GetNearest(position, nnconstraint).clampedPosition;
							vector = clampedPosition;
							break;
						}
					}
				}
			}
			else
			{
				GraphNode node2 = AstarPath.active.GetNearest(base.transform.position, PLBot.GetContraintForPGE(ref this.myPGEConstraint, this.MyPGE), null).node;
				if (node2 != null)
				{
					List<GraphNode> reachableNodes = PathUtilities.GetReachableNodes(node2, -1);
					// One random point from all nodes reachable from the nearest node.
					List<Vector3> pointsOnNodes = PathUtilities.GetPointsOnNodes(reachableNodes, 1, 0f);
					vector = pointsOnNodes[0];
				}
			}
			// Vector3.zero means no destination was found, so nothing is requested.
			if (vector != Vector3.zero)
			{
				bool flag3 = true;
				if (flag3 && this.StayOutOfAreas != null)
				{
					PLRadiusArea[] stayOutOfAreas = this.StayOutOfAreas;
					for (int j = 0; j < stayOutOfAreas.Length; j++)
					{
						PLRadiusArea plradiusArea2 = stayOutOfAreas[j];
						if (plradiusArea2 != null)
						{
							float sqrMagnitude = (plradiusArea2.transform.position - vector).sqrMagnitude;
							// A destination inside any stay-out radius is discarded for this
							// attempt.
							if (sqrMagnitude < plradiusArea2.Radius * plradiusArea2.Radius)
							{
								flag3 = false;
								break;
							}
						}
					}
				}
				// Allows one outstanding request at a time and at most one every 3 seconds;
				// OnPathComplete clears the waiting flag.
				if (flag3 && Time.time - this.LastRequestPathTime > 3f && !this.WaitingForPathReturn)
				{
					this.LastRequestPathTime = Time.time;
					this.WaitingForPathReturn = true;
					this.Seeker.StartPath(base.transform.position, vector, new OnPathDelegate(this.OnPathComplete), PLBot.GetContraintForPGE(ref this.myPGEConstraint, this.MyPGE).graphMask);
				}
			}
		}
		if (this.lifetime > 0.5f)
		{
			if (PhotonNetwork.isMasterClient && this.MyPGE != null)
			{
				// AtHome requires both being near home and being in the home phase.
				bool flag4 = flag2 && flag;
				if (this.AtHome != flag4 || this.firstAtHomeAttempt)
				{
					// On the first check AtHome is false, so the NPC is snapped to its home pose
					// before AtHome takes its computed value.
					this.firstAtHomeAttempt = false;
					if (this.AtHome)
					{
						// Leaving home snaps onto the nearest graph node, so walking starts from a
						// valid node.
						GraphNode node3 = AstarPath.active.GetNearest(base.transform.position, PLBot.GetContraintForPGE(ref this.myPGEConstraint, this.MyPGE), null).node;
						if (node3 != null)
						{
							base.transform.position = (Vector3)node3.position;
						}
					}
					else
					{
						base.transform.position = this.HomePos;
						base.transform.rotation = this.HomeRot;
						// Other clients receive the home snap by RPC, since streamed positions
						// only correct large differences.
						base.photonView.RPC("ForcePosRotUpdate", PhotonTargets.Others, new object[]
						{
							this.HomePos,
							this.HomeRot
						});
					}
					this.AtHome = flag4;
				}
			}
			if (this.AtHome)
			{
				// At home the velocity-driven animation is off and the home controller override
				// plays; while wandering the walk override plays.
				if (this.PawnByVelocity.enabled)
				{
					this.PawnByVelocity.enabled = false;
				}
				if (this.HomeAnimControllerOverride != null && this.MyAnim != null && this.MyAnim.runtimeAnimatorController != this.HomeAnimControllerOverride && this.MyAnim.enabled)
				{
					this.MyAnim.runtimeAnimatorController = this.HomeAnimControllerOverride;
				}
			}
			else
			{
				if (!this.PawnByVelocity.enabled)
				{
					this.PawnByVelocity.enabled = true;
				}
				if (this.WalkAnimControllerOverride != null && this.MyAnim != null && this.MyAnim.runtimeAnimatorController != this.WalkAnimControllerOverride && this.MyAnim.enabled)
				{
					this.MyAnim.runtimeAnimatorController = this.WalkAnimControllerOverride;
				}
			}
		}
		// Gravity builds at 16 units/s² times GravityScale and is reset to -1 once grounded.
		this.yVel -= 16f * Time.deltaTime * this.GravityScale;
		Vector3 vector2 = Vector3.zero;
		if (PhotonNetwork.isMasterClient && PLEncounterManager.Instance != null && PLEncounterManager.Instance.GetCPEI() != null && PLEncounterManager.Instance.GetCPEI().IsGameInitWithHubID())
		{
			// Lifetime only counts on the master after game init, unlike lifetime, which counts
			// every frame.
			this.Lifetime += Time.deltaTime;
			if (this.Lifetime > 0.5f && this.Path != null)
			{
				if (this.ShouldWander)
				{
					if (this.Path.path.Count > this.CurrentPathIndex && this.Path.vectorPath.Count > this.CurrentPathIndex)
					{
						GraphNode graphNode = this.Path.path[this.CurrentPathIndex];
						Vector3 vector3 = this.Path.vectorPath[this.CurrentPathIndex];
						this.TargetPos = vector3;
					}
					else
					{
						// Past the last waypoint the NPC holds position and clears the success
						// time to request a new path.
						this.TargetPos = base.transform.position;
						if (PhotonNetwork.isMasterClient)
						{
							this.LastSuccessfulPathTime = float.MinValue;
						}
					}
				}
				else
				{
					this.TargetPos = base.transform.position;
				}
			}
		}
		if (this.TargetPos != Vector3.zero && this.ShouldWander)
		{
			float num4 = (base.transform.position - this.TargetPos).magnitude;
			Vector3 vector4 = Vector3.ProjectOnPlane(this.TargetPos, Vector3.up) + new Vector3(0f, base.transform.position.y, 0f);
			Vector3 normalized = Vector3.ProjectOnPlane(this.TargetPos - base.transform.position, Vector3.up).normalized;
			// Takes the smaller of the full distance and the distance to the target raised to the
			// NPC's own height.
			num4 = Mathf.Min((base.transform.position - vector4).magnitude, num4);
			Vector3 normalized2 = Vector3.ProjectOnPlane(base.transform.forward, Vector3.up).normalized;
			// The facing factor goes from 0 when facing sideways or away to 1 when facing the
			// target, so the NPC only advances toward it.
			float num5 = Mathf.Clamp(Vector3.Dot(normalized2, normalized), 0f, 1f);
			vector2 = Vector3.ProjectOnPlane(base.transform.forward, Vector3.up) * this.Speed * num5 * Mathf.Clamp(num4, 0.8f, 1.3f);
			// Caps the step at the remaining distance. With Speed 1.5 and facing the target: at 2
			// units 1.5*1.3 = 1.95, and at 0.6 units 1.5*0.8 = 1.2 capped to 0.6.
			vector2 = vector2.normalized * Mathf.Clamp(vector2.magnitude, 0f, num4);
			// The NPC turns only on about one frame in 80, snapping to face the target when it is
			// more than about 0.55 units away.
			if (UnityEngine.Random.Range(0, 80) == 0 && (vector4 - base.transform.position).sqrMagnitude > 0.3f)
			{
				base.transform.rotation = Quaternion.LookRotation((vector4 - base.transform.position).normalized);
			}
			// Only the master advances the waypoint index, once within
			// DistanceToNodeActivationRange.
			if (num4 < this.DistanceToNodeActivationRange && PhotonNetwork.isMasterClient)
			{
				this.CurrentPathIndex++;
			}
		}
		vector2.y += this.yVel;
		if (!this.AtHome)
		{
			this.CharacterController.SimpleMove(vector2);
		}
		if (this.CharacterController.isGrounded)
		{
			this.yVel = -1f;
		}
		this.lastShouldBeAtHome = flag;
	}

	public void OnPathComplete(Path p)
	{
		// A failed path keeps the previous one; the waiting flag is cleared in either case so
		// requests can resume.
		if (!p.error)
		{
			this.Path = p;
			this.CurrentPathIndex = 0;
			this.LastSuccessfulPathTime = Time.time;
		}
		this.WaitingForPathReturn = false;
	}

	private void Footstep()
	{
	}

	[PunRPC]
	private void InformMasterClientOfChat()
	{
		if (this.DialogueActorInstance != null)
		{
			this.DialogueActorInstance.LastDialogueActorIsActiveTime = Time.time;
		}
	}

	[PunRPC]
	private void ForcePosRotUpdate(Vector3 pos, Quaternion rot)
	{
		base.transform.position = pos;
		base.transform.rotation = rot;
		// The target is moved too, so movement does not pull the NPC back toward its previous
		// target.
		this.TargetPos = pos;
	}

	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		// The reader must take the four values in the same order: position, target, wander flag,
		// at-home flag.
		if (stream.isWriting)
		{
			stream.SendNext(base.transform.position);
			stream.SendNext(this.TargetPos);
			stream.SendNext(this.ShouldWander);
			stream.SendNext(this.AtHome);
			return;
		}
		try
		{
			Vector3 vector = (Vector3)stream.ReceiveNext();
			this.TargetPos = (Vector3)stream.ReceiveNext();
			this.ShouldWander = (bool)stream.ReceiveNext();
			this.AtHome = (bool)stream.ReceiveNext();
			// Received position is only applied when more than about 2.45 units off (squared 6).
			if (Vector3.SqrMagnitude(base.transform.position - vector) > 6f)
			{
				base.transform.position = vector;
			}
		}
		catch (InvalidCastException)
		{
		}
	}

	public PLTeleportationLocationInstance MyCurrentTLI;

	public PLShipInfo CurrentShip;

	public RuntimeAnimatorController HomeAnimControllerOverride;

	public RuntimeAnimatorController WalkAnimControllerOverride;

	private PLPathfinderGraphEntity MyPGE;

	/// <summary>
	/// A percentage of each 100-unit cycle of scaled time spent in the home phase.
	/// </summary>
	public float PercentTimeAtHome;

	public float CycleTimeFactor;

	public float CenterToFloor;

	private float LastRequestPathTime;

	private PLAnimatePawnByVelocity PawnByVelocity;

	private RuntimeAnimatorController defaultAnimController;

	private RuntimeAnimatorController currentAnimController;

	private Animator MyAnim;

	private bool WaitingForPathReturn;

	private Path Path;

	public Seeker Seeker;

	public CharacterController CharacterController;

	public PLDialogueActorInstance DialogueActorInstance;

	private bool Init;

	private int CurrentPathIndex;

	private float Lifetime;

	private float LastAttemptPathTime;

	/// <summary>
	/// Overwritten in Start.
	/// </summary>
	private float LastSuccessfulPathTime = -10000f;

	private bool ShouldWander;

	private bool AtHome;

	private float LastClientNotifiedMasterClientOfDialogue;

	private PLPawn NearestPawn;

	public float Speed = 1.5f;

	public float RotationSpeed = 1f;

	public float DistanceToNodeActivationRange = 0.5f;

	public float GravityScale = 1f;

	private Vector3 TargetPos;

	private Vector3 HomePos;

	private Quaternion HomeRot;

	private float yVel;

	private NNConstraint myPGEConstraint;

	public PLRadiusArea[] StayWithinAreas;

	public PLRadiusArea[] StayOutOfAreas;

	public bool ConstantlyMakeNewPaths;

	/// <summary>
	/// Smoothed 0..1 measure of how long the NPC has stayed near HomePos.
	/// </summary>
	private float nearHomePosScore;

	private bool lastShouldBeAtHome;

	private float lifetime;

	private bool firstAtHomeAttempt = true;
}
