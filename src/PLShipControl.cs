/*
 * Moves one ship's rigidbody each physics step, using one of three sources: local player input, AI
 * steering on the master client, or smoothing toward the last received network state. FixedUpdate
 * picks the source. When this client is authoritative (UpdateOthers), it broadcasts transform,
 * velocities and throttles every 0.07 s for a human pilot or 0.1 s for AI, and copies the sent
 * values into the target fields. On other clients, NetworkedShipMovement steers the body toward
 * those targets. Every frame, Update refreshes the cached proximity-mine list, the path, the
 * current node and one collision-sphere probe, whose push AIUpdate applies as force. Start must
 * run first to build the ray tables.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLShipControl : PLMonoBehaviour
{
	/// <summary>
	/// Returns the flag set during the last FixedUpdate: true when this client drove the ship that
	/// step and broadcast its state.
	/// </summary>
	public bool ShouldUpdateOthers()
	{
		return this.UpdateOthers;
	}

	/// <summary>
	/// FixedUpdate overwrites the backing field every step from the inertia thrust output, so a
	/// value set here only lasts until the next physics step.
	/// </summary>
	public float RotationSpeed
	{
		get
		{
			return this.rotationSpeed;
		}
		set
		{
			this.rotationSpeed = value;
		}
	}

	/// <summary>
	/// Seeds the target state from the rigidbody, or from the transform with zero velocities if
	/// there is no rigidbody. The first broadcast or smoothing step therefore starts from the
	/// ship's real pose, not the origin.
	/// </summary>
	private void Start()
	{
		this.MyRigidbody = base.GetComponent<Rigidbody>();
		if (this.MyRigidbody != null)
		{
			this.targetPos = this.MyRigidbody.position;
			this.targetRot = this.MyRigidbody.rotation;
			this.targetVel = this.MyRigidbody.velocity;
			this.targetAngVel = this.MyRigidbody.angularVelocity;
		}
		else
		{
			this.targetPos = base.transform.position;
			this.targetRot = base.transform.rotation;
			this.targetVel = Vector3.zero;
			this.targetAngVel = Vector3.zero;
		}
		// Whisker rays for AIUpdate in ship-local space: one straight ahead, four diagonals offset
		// 0.4 per axis, and four wide rays offset 1.6 sideways or vertically. After normalising,
		// (0.4,0.4,1) becomes about (0.35,0.35,0.87) and (1.6,0,1) about (0.85,0,0.53).
		this.AI_AvoidanceRaysRelDir = new Vector3[9];
		this.AI_AvoidanceRaysRelDist = new float[9];
		this.AI_AvoidanceRaysRelDir[0] = new Vector3(0f, 0f, 1f);
		this.AI_AvoidanceRaysRelDist[0] = 1000f;
		this.AI_AvoidanceRaysRelDir[1] = new Vector3(0.4f, 0.4f, 1f);
		this.AI_AvoidanceRaysRelDist[1] = 800f;
		this.AI_AvoidanceRaysRelDir[2] = new Vector3(-0.4f, 0.4f, 1f);
		this.AI_AvoidanceRaysRelDist[2] = 800f;
		this.AI_AvoidanceRaysRelDir[3] = new Vector3(0.4f, -0.4f, 1f);
		this.AI_AvoidanceRaysRelDist[3] = 800f;
		this.AI_AvoidanceRaysRelDir[4] = new Vector3(-0.4f, -0.4f, 1f);
		this.AI_AvoidanceRaysRelDist[4] = 800f;
		this.AI_AvoidanceRaysRelDir[5] = new Vector3(1.6f, 0f, 1f);
		this.AI_AvoidanceRaysRelDist[5] = 200f;
		this.AI_AvoidanceRaysRelDir[6] = new Vector3(-1.6f, 0f, 1f);
		this.AI_AvoidanceRaysRelDist[6] = 200f;
		this.AI_AvoidanceRaysRelDir[7] = new Vector3(0f, -1.6f, 1f);
		this.AI_AvoidanceRaysRelDist[7] = 200f;
		this.AI_AvoidanceRaysRelDir[8] = new Vector3(0f, 1.6f, 1f);
		this.AI_AvoidanceRaysRelDist[8] = 200f;
		// Indexing the array element and calling Normalize modifies the stored struct in place, so
		// no reassignment is needed.
		for (int i = 0; i < 9; i++)
		{
			this.AI_AvoidanceRaysRelDir[i].Normalize();
		}
		// Probe directions cycled one per call by UpdateCollisionAvoidanceSphere. Six are axis
		// vectors; the rest combine two axes and normalise to components of about 0.707.
		this.CollisionSphereVectors = new Vector3[16];
		this.CollisionSphereVectors[0] = new Vector3(1f, 0f, 0f);
		this.CollisionSphereVectors[1] = new Vector3(0f, 1f, 0f);
		this.CollisionSphereVectors[2] = new Vector3(0f, 0f, 1f);
		this.CollisionSphereVectors[3] = new Vector3(-1f, 0f, 0f);
		this.CollisionSphereVectors[4] = new Vector3(0f, -1f, 0f);
		this.CollisionSphereVectors[5] = new Vector3(0f, 0f, -1f);
		this.CollisionSphereVectors[6] = new Vector3(1f, 1f, 0f);
		this.CollisionSphereVectors[7] = new Vector3(0f, 1f, 1f);
		this.CollisionSphereVectors[8] = new Vector3(0f, 1f, 1f);
		this.CollisionSphereVectors[9] = new Vector3(-1f, -1f, 0f);
		this.CollisionSphereVectors[10] = new Vector3(0f, -1f, -1f);
		this.CollisionSphereVectors[11] = new Vector3(0f, -1f, -1f);
		this.CollisionSphereVectors[12] = new Vector3(-1f, 1f, 0f);
		this.CollisionSphereVectors[13] = new Vector3(0f, 1f, -1f);
		this.CollisionSphereVectors[14] = new Vector3(1f, -1f, 0f);
		this.CollisionSphereVectors[15] = new Vector3(0f, -1f, 1f);
		// Starts with no accumulated avoidance push.
		this.CollisionAvoidanceVectorSmoothed = Vector3.zero;
		for (int j = 0; j < this.CollisionSphereVectors.Length; j++)
		{
			this.CollisionSphereVectors[j].Normalize();
		}
	}

	/// <summary>
	/// A live projectile explodes on contact and skips the impact handling. Any other contact
	/// faster than 3 units/s plays local shield feedback. Only the master client applies collision
	/// damage, so the damage happens once per collision.
	/// </summary>
	private void OnCollisionEnter(Collision collision)
	{
		if (collision.collider.transform.CompareTag("Projectile"))
		{
			PLProjectile component = collision.collider.gameObject.GetComponent<PLProjectile>();
			if (component != null && component.GetLifeTime() > 0f)
			{
				// Uses the first contact point and normal, so the explosion sits on this hull at
				// the hit location.
				component.Explode(this.ShipInfo, collision.contacts[0].point, collision.contacts[0].normal);
				return;
			}
		}
		else if (collision.relativeVelocity.magnitude > 3f)
		{
			if (collision.contacts.Length > 0)
			{
				// Places the effect 2.5% of the way from the contact point toward the ship's
				// centre.
				Vector3 vector = Vector3.Lerp(collision.contacts[0].point, base.transform.position, 0.025f);
				if (this.ShipInfo.ShieldIsActive)
				{
					// Light intensity grows with impact speed: 50 gives 0.5, and 100 or more gives
					// the full 1.
					PLGlobal.Instance.CreateShieldEffectLight(vector, base.transform, Mathf.Clamp01(collision.relativeVelocity.magnitude * 0.01f), this.ShipInfo);
				}
			}
			if (this.ShipInfo.ShieldIsActive)
			{
				PLMusic.PostEvent("play_ship_generic_impact", base.gameObject);
			}
			if (PhotonNetwork.isMasterClient)
			{
				PLShipInfoBase componentInParent = collision.collider.GetComponentInParent<PLShipInfoBase>();
				// Damage rises 20 per unit of speed above 20 and is clamped to 1..500. For
				// example, 30 gives (30-20)*20 = 200, anything up to 20.05 gives the minimum 1,
				// and 45 or more hits the 500 cap.
				float num = Mathf.Clamp((collision.relativeVelocity.magnitude - 20f) * 20f, 1f, 500f);
				// The attacker is the ship that owns the other collider, or null when the collider
				// belongs to no ship.
				this.ShipInfo.TakeDamage(num, true, EDamageType.E_COLLISION, UnityEngine.Random.Range(0f, 1f), -1, componentInParent, -1);
			}
		}
	}

	/// <summary>
	/// Blends the facing toward the velocity direction. The blend weight is speed*0.025 clamped to
	/// 0..1 and then scaled by 0.9: speed 20 gives 0.45, and 40 or more gives at most 0.9, so some
	/// facing always remains.
	/// </summary>
	private Vector3 GetForwardVelNormalized()
	{
		return Vector3.Lerp(this._transform.forward, this._rigidbody.velocity.normalized, Mathf.Clamp01(this._rigidbody.velocity.magnitude * 0.025f) * 0.9f);
	}

	/// <summary>
	/// Finds the smallest value over each consecutive segment of LatestSolution. A single-node path
	/// has no segment and leaves float.MaxValue, which triggers a replan in AIPathingUpdate. A null
	/// or empty path stores 0 so that check never fires.
	/// </summary>
	private void UpdateMinDistToPath()
	{
		if (this.LatestSolution != null && this.LatestSolution.Count > 0)
		{
			this.MinDistToPath = float.MaxValue;
			PathNode pathNode = null;
			// Pairs each node with the one before it; the first iteration only records the start
			// node.
			foreach (PathNode pathNode2 in this.LatestSolution)
			{
				if (pathNode != null)
				{
					this.MinDistToPath = Mathf.Min(this.MinDistToPath, PLGlobal.ClosestSqDistBetweenSegmentAndPoint(pathNode.Position, pathNode2.Position, base.transform.position));
				}
				pathNode = pathNode2;
			}
		}
		else
		{
			this.MinDistToPath = 0f;
		}
	}

	/// <summary>
	/// Runs every frame on every client, whoever controls the ship. It refreshes the target, maybe
	/// replans, picks the node to steer at, and samples one avoidance probe.
	/// </summary>
	private void AIPathingUpdate()
	{
		this.UpdateMinDistToPath();
		if (PLNetworkManager.Instance != null && PLNetworkManager.Instance.CurrentGame != null && this.ShipInfo != null && !this.ShipInfo.InWarp)
		{
			PLGameShip plgameShip = PLNetworkManager.Instance.CurrentGame as PLGameShip;
			if (this.ShipInfo.TargetShip != null)
			{
				// When TargetShip becomes null, AITarget keeps the last target's transform.
				this.AITarget = this.ShipInfo.TargetShip.Exterior.transform;
			}
			if (plgameShip != null)
			{
				// Replans at most once every 5 s, and only with a target. It does so when there is
				// no path, when the path is farther than 160000 by UpdateMinDistToPath, or on a
				// random roll: Range(0,4000) < 2 passes about once per 2000 frames.
				if (Time.time - this.LastPathCreationTime > 5f && this.AITarget != null && (this.LatestSolution == null || UnityEngine.Random.Range(0, 4000) < 2 || this.MinDistToPath > 160000f))
				{
					Vector3 position = base.transform.position;
					Vector3 position2 = this.AITarget.position;
					PathNode closestNodeToPoint = plgameShip.SectorSpacePathNetwork.GetClosestNodeToPoint(position, float.MinValue, true);
					PathNode closestNodeToPoint2 = plgameShip.SectorSpacePathNetwork.GetClosestNodeToPoint(position2, float.MinValue, true);
					// If either end has no nearby node, the old path and LastPathCreationTime
					// stay, so the replan is retried on the next frame.
					if (closestNodeToPoint != null && closestNodeToPoint2 != null)
					{
						this.LastPathCreationTime = Time.time;
						this.LatestSolution = plgameShip.SectorSpacePathNetwork.GetPathToNode(closestNodeToPoint, closestNodeToPoint2);
					}
				}
				// The nearest network node becomes current only within 200 units (squared distance
				// 40000).
				PathNode closestNodeToPoint3 = plgameShip.SectorSpacePathNetwork.GetClosestNodeToPoint(base.transform.position, float.MinValue, true);
				if (closestNodeToPoint3 != null && (closestNodeToPoint3.Position - base.transform.position).sqrMagnitude < 40000f)
				{
					this.CurrentNode = closestNodeToPoint3;
				}
				// The path scan below overrides that choice with the last node, in path order,
				// that has an unobstructed linecast from the ship.
				if (this.LatestSolution != null)
				{
					foreach (PathNode pathNode in this.LatestSolution)
					{
						if (!Physics.Linecast(base.transform.position, pathNode.Position))
						{
							this.CurrentNode = pathNode;
						}
					}
				}
			}
		}
		// Debug lines only appear in the editor's scene view.
		PathNode pathNode2 = null;
		if (this.LatestSolution != null)
		{
			foreach (PathNode pathNode3 in this.LatestSolution)
			{
				if (pathNode2 != null)
				{
					Debug.DrawLine(pathNode2.Position, pathNode3.Position);
				}
				pathNode2 = pathNode3;
			}
		}
		// Casts a single probe per frame, so covering all 16 directions takes 16 frames.
		this.UpdateCollisionAvoidanceSphere();
	}

	private void Update()
	{
		// Toggles between manual mode, where pitch comes straight from the stick, and assisted
		// mode, where FixedUpdate turns the ship toward the camera.
		if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.flight_mode))
		{
			this.m_ManualMode = !this.m_ManualMode;
		}
		if (this.ShipInfo != null)
		{
			// TimeSinceWarp stays at 0 during warp. Player and AI torque are held back until it
			// passes 1 s.
			if (this.ShipInfo.InWarp)
			{
				this.TimeSinceWarp = 0f;
			}
			else
			{
				this.TimeSinceWarp += Time.deltaTime;
			}
			if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.toggle_throttle_mode))
			{
				// Mode 0 snaps throttle to -1, 0 or 1 each step. Mode 1 lets the throttle buttons
				// ramp it by one per second.
				if (this.ShipInfo.FlightThrustMode == 1)
				{
					this.ShipInfo.FlightThrustMode = 0;
				}
				else
				{
					this.ShipInfo.FlightThrustMode = 1;
				}
			}
		}
		// Rebuilds the mine list every 5 s. The list is cleared first, so it stays empty whenever
		// GetCPEI returns null.
		if (Time.time - this.LastProxMineUpdateTime > 5f)
		{
			this.LastProxMineUpdateTime = Time.time;
			this.ProximityMines.Clear();
			if (PLEncounterManager.Instance.GetCPEI() != null)
			{
				int countOfSpecialNetObjects = PLSpecialEncounterNetObject.GetCountOfSpecialNetObjects();
				for (int i = 0; i < countOfSpecialNetObjects; i++)
				{
					PLSpecialEncounterNetObject objectAtID = PLSpecialEncounterNetObject.GetObjectAtID(i);
					if (objectAtID != null)
					{
						PLProximityMine plproximityMine = objectAtID as PLProximityMine;
						if (plproximityMine != null)
						{
							this.ProximityMines.Add(plproximityMine);
						}
					}
				}
			}
		}
		// Decays the avoidance push toward zero by deltaTime each frame. At 60 fps it loses about
		// 1.7% per frame and halves in about 0.7 s.
		this.CollisionAvoidanceVectorSmoothed = Vector3.Lerp(this.CollisionAvoidanceVectorSmoothed, Vector3.zero, Time.deltaTime);
		this.AIPathingUpdate();
		// Editor-only visualisation of the AI target velocity and the flight AI's nearest line
		// point.
		if (Application.isEditor && this.MyRigidbody != null && this.ShipInfo.CurrentRace != null)
		{
			Debug.DrawLine(base.transform.position, base.transform.position + this.AI_TargetVel * 20f);
			if (this.ShipInfo.MyFlightAI != null)
			{
				Debug.DrawLine(base.transform.position, this.ShipInfo.MyFlightAI.NearestPosOnLineToShip, Color.magenta);
			}
		}
	}

	private void FixedUpdate()
	{
		this.Debug_LastFixedUpdateTime = Time.time;
		if (this.ShipInfo == null)
		{
			return;
		}
		// Rotation strength is recomputed each step as 10000 times the inertia thrust output, so
		// output 0.5 gives 5000.
		this.rotationSpeed = 10000f * this.ShipInfo.MyStats.InertiaThrustOutputCurrent;
		this.UpdateOthers = false;
		PLPlayer plplayer = null;
		if (PLServer.Instance != null)
		{
			plplayer = PLServer.Instance.GetPlayerFromPlayerID(this.ShipInfo.GetCurrentShipControllerPlayerID());
		}
		// A local human pilot always makes this client authoritative. Otherwise, clients other
		// than the master follow the network. On the master, a ship piloted by a remote human who
		// is not a bot also follows the network. AI ships, bot-piloted ships and ships with
		// controller ID -1 (when a server exists) are driven here.
		if (!this.AIControlled && plplayer != null && plplayer == PLNetworkManager.Instance.LocalPlayer)
		{
			this.UpdateOthers = true;
		}
		else if (!PhotonNetwork.isMasterClient || (!this.AIControlled && (PLServer.Instance == null || this.ShipInfo.GetCurrentShipControllerPlayerID() != -1) && (plplayer == null || !plplayer.IsBot)))
		{
			this.NetworkedShipMovement();
		}
		else
		{
			this.UpdateOthers = true;
		}
		// Records whether AIUpdate ran this step; the flag decides FlightAIEnabled at the end.
		bool flag = false;
		if (this.UpdateOthers)
		{
			this.Debug_LastUpdateOthersTime = Time.time;
			// During warp the authoritative side turns the ship toward the target sector, measured
			// from the current hub, and marks its transform as set.
			if (this.ShipInfo.InWarp)
			{
				PLShipInfo plshipInfo = this.ShipInfo as PLShipInfo;
				if (PLGlobal.Instance.Galaxy != null && PLServer.Instance != null && PLServer.Instance.GetCurrentHubID() != -1 && this.ShipInfo.WarpTargetID != -1 && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(this.ShipInfo.WarpTargetID) && PLGlobal.Instance.Galaxy.AllSectorInfos.ContainsKey(PLServer.Instance.GetCurrentHubID()))
				{
					PLSectorInfo plsectorInfo = PLGlobal.Instance.Galaxy.AllSectorInfos[this.ShipInfo.WarpTargetID];
					PLSectorInfo plsectorInfo2 = PLGlobal.Instance.Galaxy.AllSectorInfos[PLServer.Instance.GetCurrentHubID()];
					if (plsectorInfo != null && plsectorInfo2 != null)
					{
						// Remaps the galaxy offset (x,y,z) to (x,-z,y) before building the look
						// rotation.
						Vector3 vector = plsectorInfo.Position - plsectorInfo2.Position;
						vector = new Vector3(vector.x, -vector.z, vector.y);
						Quaternion quaternion = PLGlobal.SafeLookRotation(vector.normalized);
						// The dot is 1 when the ship is aligned with the warp heading. The torque
						// scale is 1.5*(0.2+0.9*clamp01(1-dot)): 0.3 when aligned, and 1.65 at 90
						// degrees or beyond.
						float num = Vector3.Dot((quaternion * Vector3.forward).normalized, this.ShipInfo.MyShipControl._rigidbody.transform.forward);
						this.InputTorque = PLGlobal.RotateRigidbodyWithTorque(this.ShipInfo.MyShipControl._rigidbody, quaternion, 1.5f * (0.2f + 0.9f * Mathf.Clamp01(1f - num)));
						if (plshipInfo != null && plshipInfo.WarpObjectAlpha < 0.99f)
						{
							// Pushes along the warp heading only while the warp object's alpha is
							// below 0.99.
							this._rigidbody.AddForce(vector.normalized * 600f * Time.fixedDeltaTime);
						}
					}
				}
				this.ShipInfo.HasShipTransformBeenSet = true;
			}
			// Broadcasts are unreliable and rate-limited. Mirroring the sent values into the
			// target fields means smoothing starts from the latest state if this client stops
			// being authoritative.
			if (this.AIControlled && Time.time > this.LastTransformUpdateTime + 0.1f || !this.AIControlled && Time.time > this.LastTransformUpdateTime + 0.07f)
			{
				if (this.MyRigidbody != null)
				{
					Quaternion rotation = this.MyRigidbody.rotation;
					Vector3 position = this.MyRigidbody.position;
					PLServer.Instance.SendUnreliableShipPositionUpdateToOthers(this.ShipInfo.ShipID, position, rotation, this.MyRigidbody.velocity, this.MyRigidbody.angularVelocity, this.Throttle, this.InertiaThrottle, this.ManeuverThrottle);
					this.ShipInfo.HasShipTransformBeenSet = true;
					this.targetPos = position;
					this.targetRot = rotation;
					this.targetVel = this.MyRigidbody.velocity;
					this.targetAngVel = this.MyRigidbody.angularVelocity;
				}
				else
				{
					PLServer.Instance.SendUnreliableShipPositionUpdateToOthers(this.ShipInfo.ShipID, base.transform.position, base.transform.rotation, Vector3.zero, Vector3.zero, this.Throttle, this.InertiaThrottle, this.ManeuverThrottle);
					this.targetPos = base.transform.position;
					this.targetRot = base.transform.rotation;
					this.targetVel = Vector3.zero;
					this.targetAngVel = Vector3.zero;
				}
				this.LastTransformUpdateTime = Time.time;
			}
			// A non-AI ship with no pilot reports idle throttles.
			if (plplayer == null && !this.AIControlled)
			{
				this.Throttle = 0f;
				this.InertiaThrottle = 0f;
				this.ManeuverThrottle = 0f;
			}
			if (!this.ShipInfo.InWarp && PLServer.Instance != null)
			{
				// Bot pilots and AI ships steer only on the master client. Inputs are cleared
				// first so AIUpdate's torque and forces are not mixed with stale player input.
				if (plplayer != null && plplayer.IsBot)
				{
					if (PhotonNetwork.isMasterClient)
					{
						this.InputTorque = Vector3.zero;
						this.InputTranslation = Vector3.zero;
						this.InputManueverTranslation = Vector3.zero;
						this.AIUpdate();
						flag = true;
					}
				}
				else if (this.AIControlled)
				{
					if (PhotonNetwork.isMasterClient)
					{
						this.InputTorque = Vector3.zero;
						this.InputTranslation = Vector3.zero;
						this.InputManueverTranslation = Vector3.zero;
						this.AIUpdate();
						flag = true;
					}
				}
				else if (this.ControlEnabled && !PLNetworkManager.Instance.IsTyping && PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0 && PLTabMenu.Instance != null && !PLTabMenu.Instance.TabMenuActive)
				{
					float virtualAxis = PLInput.GetVirtualAxis(PLInput.EInputActionName.flight_right, PLInput.EInputActionName.flight_left, PLInput.EInputActionName.joystick_horizontal);
					float virtualAxis2 = PLInput.GetVirtualAxis(PLInput.EInputActionName.flight_forward, PLInput.EInputActionName.flight_back, PLInput.EInputActionName.joystick_vertical);
					float virtualAxis3 = PLInput.GetVirtualAxis(PLInput.EInputActionName.flight_roll_right, PLInput.EInputActionName.flight_roll_left, PLInput.EInputActionName.joystick_roll);
					float virtualAxis4 = PLInput.GetVirtualAxis(PLInput.EInputActionName.dirmanu_flight_right, PLInput.EInputActionName.dirmanu_flight_left, PLInput.EInputActionName.dirmanu_joystick_horizontal);
					float virtualAxis5 = PLInput.GetVirtualAxis(PLInput.EInputActionName.dirmanu_flight_forward, PLInput.EInputActionName.dirmanu_flight_back, PLInput.EInputActionName.dirmanu_joystick_vertical);
					float virtualAxis6 = PLInput.GetVirtualAxis(PLInput.EInputActionName.dirmanu_flight_roll_right, PLInput.EInputActionName.dirmanu_flight_roll_left, PLInput.EInputActionName.dirmanu_joystick_roll);
					// Each component measures misalignment with the camera: yaw as ship forward
					// against camera right, pitch as ship up against camera forward, roll as ship
					// right against camera up. Each is 0 when the ship faces the way the camera
					// looks.
					Vector3 vector2 = new Vector3(Vector3.Dot(this._transform.forward, PLCameraSystem.GetACamera().transform.right), Vector3.Dot(this._transform.up, PLCameraSystem.GetACamera().transform.forward), Vector3.Dot(this._transform.right, PLCameraSystem.GetACamera().transform.up));
					float axis = PLInput.Instance.GetAxis(PLInput.EInputActionName.throttle_override);
					// A valid override axis sets the throttle directly. Without it, mode 0 resets
					// throttle to 0 each step and the buttons below raise it again while held.
					if (PLInput.Instance.IsAxisEnabledAndValid(PLInput.EInputActionName.throttle_override))
					{
						this.Throttle = axis;
					}
					else
					{
						if (this.ShipInfo.FlightThrustMode == 0)
						{
							this.Throttle = 0f;
						}
						this.InertiaThrottle = 0f;
						this.ManeuverThrottle = 0f;
					}
					this.InputTorque = Vector3.zero;
					this.InputTranslation = Vector3.zero;
					this.InputManueverTranslation = Vector3.zero;
					// Directional-maneuver axes translate along forward, right and up. Each term
					// is scaled by maneuver output and the engineering health ratio.
					this.InputManueverTranslation += this._transform.forward * virtualAxis5 * this.m_OtherTranslationForceScale * this.ShipInfo.MyStats.ManeuverThrustOutputCurrent * this.ShipInfo.EngineeringSystem.GetHealthRatio();
					this.InputManueverTranslation += this._transform.right * virtualAxis4 * this.m_OtherTranslationForceScale * this.ShipInfo.MyStats.ManeuverThrustOutputCurrent * this.ShipInfo.EngineeringSystem.GetHealthRatio();
					this.InputManueverTranslation += this._transform.up * virtualAxis6 * this.m_OtherTranslationForceScale * this.ShipInfo.MyStats.ManeuverThrustOutputCurrent * this.ShipInfo.EngineeringSystem.GetHealthRatio();
					// Sums the absolute axes and caps the total: 0.5 and 0.7 give 1.
					this.ManeuverThrottle = Mathf.Clamp01(Mathf.Abs(virtualAxis5) + Mathf.Abs(virtualAxis4) + Mathf.Abs(virtualAxis6));
					if (PLInput.Instance.GetButton(PLInput.EInputActionName.maneuver_mode_hold))
					{
						// Adding (main - dirmanu) on top of the earlier dirmanu term leaves a net
						// translation equal to the main axis alone.
						this.InputManueverTranslation += this._transform.forward * (virtualAxis2 - virtualAxis5) * this.m_OtherTranslationForceScale * this.ShipInfo.MyStats.ManeuverThrustOutputCurrent * this.ShipInfo.EngineeringSystem.GetHealthRatio();
						this.InputManueverTranslation += this._transform.right * (virtualAxis - virtualAxis4) * this.m_OtherTranslationForceScale * this.ShipInfo.MyStats.ManeuverThrustOutputCurrent * this.ShipInfo.EngineeringSystem.GetHealthRatio();
						this.InputManueverTranslation += this._transform.up * (virtualAxis3 - virtualAxis6) * this.m_OtherTranslationForceScale * this.ShipInfo.MyStats.ManeuverThrustOutputCurrent * this.ShipInfo.EngineeringSystem.GetHealthRatio();
						this.ManeuverThrottle = Mathf.Clamp01(Mathf.Abs(virtualAxis2) + Mathf.Abs(virtualAxis) + Mathf.Abs(virtualAxis3));
						// In assisted mode, holding maneuver still rotates the ship toward the
						// camera; manual mode gives no torque at all.
						if (!this.m_ManualMode && this.TimeSinceWarp > 1f)
						{
							this.InputTorque += this._transform.up * vector2.x * -1f * this.ShipInfo.EngineeringSystem.GetHealthRatio();
							this.InputTorque += this._transform.right * vector2.y * -1f * this.ShipInfo.EngineeringSystem.GetHealthRatio();
							this.InputTorque += this._transform.forward * vector2.z * -1f * this.ShipInfo.EngineeringSystem.GetHealthRatio();
							this._rigidbody.AddTorque(this.InputTorque * this.rotationSpeed);
						}
					}
					else
					{
						// Roll axis drives torque about forward (negated) and yaw axis about up.
						// Pitch comes from the stick in manual mode, or from the camera's pitch
						// error otherwise.
						this.InputTorque += this._transform.forward * virtualAxis3 * -1f * this.ShipInfo.EngineeringSystem.GetHealthRatio();
						this.InputTorque += this._transform.up * virtualAxis * this.ShipInfo.EngineeringSystem.GetHealthRatio();
						if (this.m_ManualMode)
						{
							this.InputTorque += this._transform.right * virtualAxis2 * this.ShipInfo.EngineeringSystem.GetHealthRatio();
						}
						else
						{
							this.InputTorque += this._transform.right * vector2.y * -1f * this.ShipInfo.EngineeringSystem.GetHealthRatio();
						}
						if (this.TimeSinceWarp > 1f)
						{
							this._rigidbody.AddTorque(this.InputTorque * this.rotationSpeed);
						}
						this._rigidbody.AddForce(this.InputTranslation);
					}
					// In assisted mode, a forward stick past 0.1 also counts as full throttle, and
					// past -0.1 backward as reverse.
					if (PLInput.Instance.GetButton(PLInput.EInputActionName.full_throttle) || (!this.m_ManualMode && virtualAxis2 > 0.1f))
					{
						if (this.ShipInfo.FlightThrustMode == 0)
						{
							this.Throttle = 1f;
						}
						else
						{
							this.Throttle += Time.deltaTime;
						}
					}
					else if (PLInput.Instance.GetButton(PLInput.EInputActionName.full_reverse_throttle) || (!this.m_ManualMode && virtualAxis2 < -0.1f))
					{
						if (this.ShipInfo.FlightThrustMode == 0)
						{
							this.Throttle = -1f;
						}
						else
						{
							this.Throttle -= Time.deltaTime;
						}
					}
					// Snapping in mode 0: a magnitude above 0.2 becomes ±1 and anything else
					// becomes 0. An override axis of 0.5 therefore gives 1, and 0.1 gives 0.
					if (this.ShipInfo.FlightThrustMode == 0)
					{
						if (Mathf.Abs(this.Throttle) > 0.2f)
						{
							this.Throttle = Mathf.Sign(this.Throttle);
						}
						else
						{
							this.Throttle = 0f;
						}
					}
					if (this.ShipInfo.ReverseThrustEnabled)
					{
						this.Throttle = Mathf.Clamp(this.Throttle, -1f, 1f);
					}
					else
					{
						// Without reverse thrust, a negative throttle becomes backward maneuver
						// thrust, replacing any maneuver translation, and the throttle itself is
						// clamped to 0..1.
						if (this.Throttle < 0f)
						{
							this.InputManueverTranslation = this._transform.forward * this.Throttle * this.m_OtherTranslationForceScale * this.ShipInfo.MyStats.ManeuverThrustOutputCurrent * this.ShipInfo.EngineeringSystem.GetHealthRatio();
							this.ManeuverThrottle = -this.Throttle;
						}
						this.Throttle = Mathf.Clamp(this.Throttle, 0f, 1f);
					}
					// Reports how hard the ship is being turned, clamped to 0..1.
					this.InertiaThrottle = Mathf.Clamp01(this.InputTorque.magnitude);
					// Main engine force scales with thrust output and throttle. The maneuver force
					// computed above is applied together with it in one AddForce.
					this.InputTranslation += this._transform.forward * this.m_ForwardTranslationForceScale * this.ShipInfo.MyStats.ThrustOutputCurrent * this.Throttle;
					this._rigidbody.AddForce(this.InputTranslation + this.InputManueverTranslation);
				}
			}
		}
		// Enables the flight AI only when AIUpdate ran this step on the master client.
		if (this.ShipInfo != null && this.ShipInfo.MyFlightAI != null)
		{
			this.ShipInfo.FlightAIEnabled = (flag && PhotonNetwork.isMasterClient);
		}
	}

	/// <summary>
	/// Runs only once an update for this ship has been received. It snaps the body when it is too
	/// far off, otherwise it steers velocities toward the dead-reckoned target.
	/// </summary>
	private void NetworkedShipMovement()
	{
		this.Debug_LastNetworkedShipPosTime = Time.time;
		if (this.MyRigidbody == null)
		{
			return;
		}
		Vector3 vector = this.targetPos - this.MyRigidbody.position;
		float magnitude = vector.magnitude;
		if (PLServer.Instance != null && PLServer.Instance.LastShipUpdateRecieveTime.ContainsKey(this.ShipInfo.ShipID))
		{
			// Snaps on the first update, or when the body stays 100+ units or more than 25 degrees
			// away for over 0.2 s. Brief spikes only advance TimeOutOfBounds.
			if (magnitude >= 100f || Quaternion.Angle(this.targetRot, this._transform.rotation) > 25f || this.firstUpdate)
			{
				this.TimeOutOfBounds += Time.fixedDeltaTime;
				if (this.TimeOutOfBounds > 0.2f || this.firstUpdate)
				{
					this.TimeOutOfBounds = 0f;
					// Turns kinematic on around the teleport so setting position and rotation
					// directly does not feed into the physics step. Velocities are restored
					// afterwards.
					this._rigidbody.isKinematic = true;
					this._rigidbody.position = this.targetPos;
					this._rigidbody.rotation = this.targetRot;
					this._rigidbody.isKinematic = false;
					this._rigidbody.velocity = this.targetVel;
					this._rigidbody.angularVelocity = this.targetAngVel;
					this.firstUpdate = false;
				}
			}
			else
			{
				this.TimeOutOfBounds = 0f;
			}
			float num = -(PLServer.Instance.GetEstimatedServerMs() - PLServer.Instance.LastShipUpdateRecieveTime[this.ShipInfo.ShipID]);
			num /= 1000f;
			// Positional catch-up speed is 80*(clamp01(distance*0.05))^2: 10 units gives 20, and
			// 20 or more gives 80.
			float num2 = 80f * Mathf.Pow(Mathf.Clamp01(magnitude * 0.05f), 2f);
			// The angle is never negative, so the clamp yields 0..8. With rotationSpeed 5000, an
			// error of 8 degrees or more gives 4.
			float num3 = 0.0001f * this.rotationSpeed * Mathf.Clamp(Quaternion.Angle(this.targetRot, this._transform.rotation), -8f, 8f);
			// Dead-reckons the target forward by its velocity each step, so the body chases where
			// the ship should be now.
			this.targetPos += this.targetVel * Time.fixedDeltaTime;
			// Both correction scales ease toward their new values at a rate of 8 per second, which
			// avoids sudden jolts.
			this.LerpedAngVelScale = Mathf.Lerp(this.LerpedAngVelScale, num3, Time.fixedDeltaTime * 8f);
			this.LerpedVelScale = Mathf.Lerp(this.LerpedVelScale, num2, Time.fixedDeltaTime * 8f);
			Vector3 vector2 = this.targetRot * Vector3.forward;
			Vector3 vector3 = this.targetRot * Vector3.up;
			vector2.Normalize();
			vector3.Normalize();
			// Misalignment terms as in RotateRigidbodyWithTorque: target forward on the ship's
			// right axis for yaw and up axis for pitch, and ship right on the target up axis for
			// roll.
			float num4 = Vector3.Dot(vector2, base.transform.right);
			float num5 = Vector3.Dot(vector2, base.transform.up);
			float num6 = Vector3.Dot(base.transform.right, vector3);
			Vector3 vector4 = this._transform.up * num4 + this._transform.right * -num5 + this._transform.forward * -num6;
			Vector3 vector5 = vector.normalized * this.LerpedVelScale;
			// Overshoots target velocity by 10% plus the positional correction. Slerping at
			// 5*fixedDeltaTime closes 10% of the gap per 0.02 s step.
			this._rigidbody.velocity = Vector3.Slerp(this._rigidbody.velocity, this.targetVel * 1.1f + vector5, Time.fixedDeltaTime * 5f);
			this._rigidbody.angularVelocity = Vector3.Slerp(this._rigidbody.angularVelocity, this.targetAngVel * 1.1f + vector4 * this.LerpedAngVelScale, Time.fixedDeltaTime * 5f);
		}
	}

	/// <summary>
	/// Probes one sphere direction per call, up to 2 + 8*speed units (speed 10 gives 82), against
	/// layer mask 1. Each hit adds a push along the surface normal.
	/// </summary>
	private void UpdateCollisionAvoidanceSphere()
	{
		RaycastHit raycastHit = default(RaycastHit);
		if (this.MyRigidbody == null)
		{
			return;
		}
		float magnitude = this.MyRigidbody.velocity.magnitude;
		this.CollisionAvoidanceSphereMaxDist = 2f + magnitude * 8f;
		Vector3 vector = this.CollisionSphereVectors[this.CollisionSphereVectorIndex];
		if (Physics.Linecast(base.transform.position, base.transform.position + vector * this.CollisionAvoidanceSphereMaxDist, out raycastHit, 1))
		{
			if (float.IsNaN(raycastHit.normal.x) || float.IsNaN(raycastHit.normal.y) || float.IsNaN(raycastHit.normal.z))
			{
				Debug.Log("hitInfo.normal is NaN");
			}
			if (float.IsNaN(raycastHit.point.x) || float.IsNaN(raycastHit.point.y) || float.IsNaN(raycastHit.point.z))
			{
				Debug.Log("hitInfo.point is NaN");
			}
			float num = 1f;
			// When moving faster than 1, probes are weighted by alignment with velocity, but never
			// below 0.2, so side and rear hits still push.
			if (magnitude > 1f)
			{
				num = Mathf.Clamp(Vector3.Dot(this.MyRigidbody.velocity.normalized, vector), 0.2f, 1f);
			}
			// The push falls off with the square of the free fraction of the probe: a hit at half
			// range gives 950*0.25 = 237.5 times the weight.
			this.CollisionAvoidanceVectorSmoothed += raycastHit.normal * 950f * num * Mathf.Pow((this.CollisionAvoidanceSphereMaxDist - Vector3.Magnitude(raycastHit.point - base.transform.position)) / this.CollisionAvoidanceSphereMaxDist, 2f);
		}
		// Advances and wraps the index, so the probes cycle through the whole set.
		this.CollisionSphereVectorIndex++;
		this.CollisionSphereVectorIndex %= this.CollisionSphereVectors.Length;
	}

	/// <summary>
	/// Adds torque only about the ship's forward axis, from how much the ship's right axis leans
	/// along the target up. Returns the unscaled torque direction; it returns zero without a
	/// rigidbody.
	/// </summary>
	public static Vector3 RotateRigidbodyWithTorque_RollOnly(Rigidbody inRigidbody, Quaternion targetRot, float ForceScale)
	{
		if (inRigidbody != null)
		{
			Vector3 vector = targetRot * Vector3.forward;
			Vector3 vector2 = targetRot * Vector3.up;
			vector.Normalize();
			vector2.Normalize();
			float num = 0f;
			float num2 = 0f;
			float num3 = Vector3.Dot(inRigidbody.transform.right, vector2);
			Vector3 vector3 = inRigidbody.transform.up * num + inRigidbody.transform.right * -num2 + inRigidbody.transform.forward * -num3;
			inRigidbody.AddTorque(vector3 * ForceScale);
			return vector3;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Adds yaw and pitch torque from the target forward's components on the ship's right and up
	/// axes, with no roll. Returns the unscaled torque direction.
	/// </summary>
	public static Vector3 RotateRigidbodyWithTorque_WithoutRoll(Rigidbody inRigidbody, Quaternion targetRot, float ForceScale)
	{
		if (inRigidbody != null)
		{
			Vector3 vector = targetRot * Vector3.forward;
			Vector3 vector2 = targetRot * Vector3.up;
			vector.Normalize();
			vector2.Normalize();
			float num = Vector3.Dot(vector, inRigidbody.transform.right);
			float num2 = Vector3.Dot(vector, inRigidbody.transform.up);
			float num3 = 0f;
			Vector3 vector3 = inRigidbody.transform.up * num + inRigidbody.transform.right * -num2 + inRigidbody.transform.forward * -num3;
			inRigidbody.AddTorque(vector3 * ForceScale);
			return vector3;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Draws the current node as two spheres and the latest collision probe ray in the scene view
	/// during play.
	/// </summary>
	private void OnDrawGizmos()
	{
		if (Application.isPlaying)
		{
			if (this.CurrentNode != null)
			{
				Gizmos.DrawWireSphere(this.CurrentNode.Position, 20f);
				Gizmos.DrawWireSphere(this.CurrentNode.Position, 40f);
			}
			Gizmos.DrawLine(base.transform.position, base.transform.position + this.CollisionSphereVectors[this.CollisionSphereVectorIndex] * this.CollisionAvoidanceSphereMaxDist);
		}
	}

	/// <summary>
	/// Sets forces and torque for AI or bot flight on the master. Whiskers and nearby mines first
	/// bend AI_Throttle and the override factor. Then the ship follows path nodes when the target
	/// is out of sight, or flies directly using AI_TargetRot, AI_Throttle and AI_Manuever.
	/// </summary>
	private void AIUpdate()
	{
		this.InertiaThrottle = 0f;
		this.ManeuverThrottle = this.AI_Manuever.magnitude;
		if (this._rigidbody == null)
		{
			this.AI_Throttle = 0f;
			return;
		}
		// Casts one whisker per interval, rotated into the ship's facing, with length 5 + 2*speed.
		// At speed 20 a ray reaches 45 units.
		if (Time.time - this.AI_LastAvoidanceRayRaycastFixedTime > this.AI_LastAvoidanceRayRaycastDelayMin)
		{
			this.GetForwardVelNormalized();
			float num = 5f + this.MyRigidbody.velocity.magnitude * 2f;
			Vector3 end = this.ShipInfo.Exterior.transform.position + PLGlobal.SafeLookRotation(this.ShipInfo.Exterior.transform.forward) * this.AI_AvoidanceRaysRelDir[this.AI_CurrentAvoidanceRayCalcIndex] * num;
			RaycastHit raycastHit = default(RaycastHit);
			int num2 = 1;
			if (Physics.Linecast(this.ShipInfo.Exterior.transform.position, end, out raycastHit, num2))
			{
				// A hit raises the override factor, bends the avoidance vector 40% toward the
				// surface normal, and eases AI_Throttle toward that vector's forward component,
				// which is negative when a wall faces the ship.
				this.AI_CollisionAvoidance_OverrideFactor += this.AI_LastAvoidanceRayRaycastDelayMin * 18f;
				this.AI_CollisionAvoidance_NewVelocity = Vector3.Lerp(this.AI_CollisionAvoidance_NewVelocity, raycastHit.normal, 0.4f);
				this.AI_Throttle = Mathf.Lerp(this.AI_Throttle, Vector3.Dot(this.AI_CollisionAvoidance_NewVelocity, this.ShipInfo.Exterior.transform.forward), Time.fixedDeltaTime);
			}
			this.AI_LastAvoidanceRayRaycastFixedTime = Time.time;
			this.AI_CurrentAvoidanceRayCalcIndex++;
			if (this.AI_CurrentAvoidanceRayCalcIndex >= 9)
			{
				this.AI_CurrentAvoidanceRayCalcIndex = 0;
			}
		}
		foreach (PLProximityMine plproximityMine in this.ProximityMines)
		{
			if (!(plproximityMine == null) && !plproximityMine.Exploded)
			{
				// Compares squared distance to squared mine range, so a ratio below 4 means within
				// twice the range. At 1.5 times the range the ratio is 2.25, adding weight
				// proportional to 1.75.
				float sqrMagnitude = (this.ShipInfo.Exterior.transform.position - plproximityMine.transform.position).sqrMagnitude;
				Vector3 normalized = (this.ShipInfo.Exterior.transform.position - plproximityMine.transform.position).normalized;
				float num3 = sqrMagnitude / (plproximityMine.Range * plproximityMine.Range);
				if (num3 < 4f)
				{
					this.AI_CollisionAvoidance_OverrideFactor += Time.fixedTime * (4f - num3);
					this.AI_CollisionAvoidance_NewVelocity = Vector3.Lerp(this.AI_CollisionAvoidance_NewVelocity, normalized, 0.4f);
					this.AI_Throttle = Mathf.Lerp(this.AI_Throttle, Vector3.Dot(this.AI_CollisionAvoidance_NewVelocity, this.ShipInfo.Exterior.transform.forward), Time.fixedDeltaTime);
				}
			}
		}
		// Decays the factor and maps it into 0.01..0.71.
		this.AI_CollisionAvoidance_OverrideFactor = 0.01f + Mathf.Clamp01(Mathf.Lerp(this.AI_CollisionAvoidance_OverrideFactor, 0f, Time.fixedDeltaTime)) * 0.7f;
		Quaternion aitargetRot = this.AI_TargetRot;
		float num4 = 0f;
		// A player ship with no target ship, in any priority type other than the three listed,
		// gets no forward throttle from the AI.
		if (this.ShipInfo.TargetShip == null && this.ShipInfo.GetIsPlayerShip() && this.ShipInfo.MyFlightAI.CurrentPriorityType != BLPilotAI.PriorityType.HOLD_HORIZONTAL_OFFSET && this.ShipInfo.MyFlightAI.CurrentPriorityType != BLPilotAI.PriorityType.PUSHOFFCOURSE && this.ShipInfo.MyFlightAI.CurrentPriorityType != BLPilotAI.PriorityType.HOMEUNITSPREFERENCE)
		{
			num4 = 0f;
		}
		else
		{
			num4 = this.AI_Throttle;
		}
		// When line of sight to the target is blocked, the ship steers to a path node. The last
		// visible path node wins, falling back to the current node or the path start.
		if (this.AITarget != null && Physics.Linecast(base.transform.position, this.AITarget.position, 1))
		{
			Debug.DrawLine(base.transform.position, this.AITarget.position, Color.red);
			if (this.LatestSolution != null)
			{
				foreach (PathNode pathNode in this.LatestSolution)
				{
					if (!Physics.Linecast(base.transform.position, pathNode.Position))
					{
						this.CurrentNode = pathNode;
					}
				}
			}
			PathNode pathNode2 = null;
			if (this.CurrentNode != null)
			{
				pathNode2 = this.CurrentNode;
			}
			else if (this.LatestSolution != null && this.LatestSolution.Count > 0)
			{
				pathNode2 = this.LatestSolution[0];
			}
			if (pathNode2 != null)
			{
				if (this.TimeSinceWarp > 1f)
				{
					Vector3 vector = Vector3.zero;
					vector += PLShipControl.RotateRigidbodyWithTorque_WithoutRoll(this._rigidbody, Quaternion.LookRotation((pathNode2.Position - base.transform.position).normalized), this.rotationSpeed * 2f * this.ShipInfo.EngineeringSystem.GetHealthRatio());
					vector += PLShipControl.RotateRigidbodyWithTorque_RollOnly(this._rigidbody, aitargetRot, this.rotationSpeed * 2f * this.ShipInfo.EngineeringSystem.GetHealthRatio());
					// Turns the engine-sound throttle fully on or off, depending on whether the
					// combined torque direction exceeds a squared magnitude of 0.1.
					this.InertiaThrottle = ((vector.sqrMagnitude > 0.1f) ? 1f : 0f);
				}
				// Thrust scales with distance*0.3 clamped to 0.1..1, so it is full beyond about
				// 3.3 units. It is then multiplied by how squarely the ship faces the node, which
				// turns negative and brakes when the node is behind.
				float num5 = Mathf.Clamp(Vector3.Magnitude(pathNode2.Position - base.transform.position) * 0.3f, 0.1f, 1f);
				num5 *= Vector3.Dot(base.transform.forward, (pathNode2.Position - base.transform.position).normalized);
				this._rigidbody.AddForce(this.CollisionAvoidanceVectorSmoothed + num5 * base.transform.forward * this.m_ForwardTranslationForceScale * this.ShipInfo.MyStats.ThrustOutputCurrent * this.ShipInfo.EngineeringSystem.GetHealthRatio());
			}
			else
			{
				this._rigidbody.AddForce(this.CollisionAvoidanceVectorSmoothed);
			}
		}
		else
		{
			if (this.AITarget != null)
			{
				Debug.DrawLine(base.transform.position, this.AITarget.position, Color.green);
			}
			float num6 = 0.1f;
			if (this.ShipInfo.TargetShip != null)
			{
				num6 = Vector3.Dot(base.transform.forward, (this.ShipInfo.TargetShip.Exterior.transform.position - base.transform.position).normalized);
			}
			// Direct flight: avoidance push, forward thrust and maneuver thrust are summed, then
			// all are scaled by engineering health.
			this._rigidbody.AddForce((this.CollisionAvoidanceVectorSmoothed + num4 * this.ShipInfo.Exterior.transform.forward.normalized * this.m_ForwardTranslationForceScale * this.ShipInfo.MyStats.ThrustOutputCurrent + this.AI_Manuever * this.m_OtherTranslationForceScale * this.ShipInfo.MyStats.ManeuverThrustOutputCurrent) * this.ShipInfo.EngineeringSystem.GetHealthRatio());
			Vector3 vector2 = aitargetRot * Vector3.forward;
			Vector3 vector3 = aitargetRot * Vector3.up;
			vector2.Normalize();
			vector3.Normalize();
			float num7 = Vector3.Dot(vector2, base.transform.right);
			float num8 = Vector3.Dot(vector2, base.transform.up);
			float num9 = Vector3.Dot(base.transform.right, vector3);
			Vector3 vector4 = this._transform.up * num7 + this._transform.right * -num8 + this._transform.forward * -num9;
			if (this.TimeSinceWarp > 1f)
			{
				// Torque direction follows the alignment error, with strength clamp(error*220,
				// 0.03, 1). An error of 0.002 gives 0.44, and anything above about 0.0045 gives
				// full strength.
				this._rigidbody.AddTorque(vector4.normalized * Mathf.Clamp(vector4.magnitude * 220f, 0.03f, 1f) * this.rotationSpeed * this.ShipInfo.EngineeringSystem.GetHealthRatio());
			}
			this.InertiaThrottle = vector4.magnitude;
			this.InputTorque = vector4;
		}
		// Eases the reported throttle toward the AI's throttle at a rate of one per second of
		// physics time.
		this.Throttle = Mathf.Lerp(this.Throttle, num4, Time.fixedDeltaTime);
	}

	/// <summary>
	/// Every update path dereferences this; FixedUpdate returns early while it is null.
	/// </summary>
	public PLShipInfoBase ShipInfo;

	/// <summary>
	/// On the authoritative side this mirrors the last broadcast. On followers
	/// NetworkedShipMovement advances it by targetVel each step.
	/// </summary>
	public Vector3 targetPos;

	public Vector3 targetVel;

	public Vector3 targetAngVel;

	public Quaternion targetRot;

	private float targetRoll;

	private float targetYaw;

	private float LastTransformUpdateTime;

	public bool ControlEnabled;

	public bool AIControlled;

	public bool ShowSectorsPilot;

	/// <summary>
	/// After human input the range is -1..1 with reverse thrust enabled, and 0..1 otherwise.
	/// </summary>
	public float Throttle;

	public float InertiaThrottle;

	public float ManeuverThrottle;

	public Vector3 randomVelocitySmooth;

	private float LerpedRollOffset;

	private float TargetRollOffset;

	public GameObject FlightRingRoll;

	public GameObject FlightRingYaw;

	public GameObject FlightRingPitch;

	/// <summary>
	/// True means stick pitch drives the ship directly; false means the ship turns toward the
	/// camera.
	/// </summary>
	public bool m_ManualMode;

	private float rotationSpeed;

	// Force per unit of thrust output: with the full-health drag of 0.3, a hull of mass 500 at full throttle settles
	// near the top speed PLShipInfoBase allows (150 x thrust).
	protected float m_ForwardTranslationForceScale = 22500f;

	/// <summary>
	/// Same scale as forward thrust, applied to maneuver output for strafing and AI_Manuever.
	/// </summary>
	protected float m_OtherTranslationForceScale = 22500f;

	public float TimeSinceWarp;

	/// <summary>
	/// Forces an immediate snap to the target state on the first networked step.
	/// </summary>
	private bool firstUpdate = true;

	private float LerpedVelScale;

	private float LerpedAngVelScale;

	/// <summary>
	/// Physics time spent continuously far from the target; reset on every snap or return within
	/// bounds.
	/// </summary>
	private float TimeOutOfBounds;

	public Vector3 AI_TargetVel;

	public Quaternion AI_TargetRot;

	public float AI_Throttle;

	public Vector3 AI_Manuever;

	/// <summary>
	/// Indexed together with AI_AvoidanceRaysRelDist; both hold nine entries to match
	/// AI_NumAvoidanceRays.
	/// </summary>
	public Vector3[] AI_AvoidanceRaysRelDir;

	public float[] AI_AvoidanceRaysRelDist;

	private const float AI_WhiskerFanAngleOffset = 0.4f;

	private const int AI_NumAvoidanceRays = 9;

	private int AI_CurrentAvoidanceRayCalcIndex;

	private float AI_LastAvoidanceRayRaycastFixedTime;

	private float AI_LastAvoidanceRayRaycastDelayMin;

	/// <summary>
	/// Raised by whisker and mine hits, then decayed and remapped into 0.01..0.71 every AIUpdate.
	/// </summary>
	public float AI_CollisionAvoidance_OverrideFactor;

	private Vector3 AI_CollisionAvoidance_NewVelocity;

	public Vector3 InputTorque;

	public Vector3 InputTranslation;

	public Vector3 InputManueverTranslation;

	/// <summary>
	/// Recomputed at the start of every FixedUpdate that has ShipInfo.
	/// </summary>
	private bool UpdateOthers;

	public float Debug_LastNetworkedShipPosTime;

	public float Debug_LastFixedUpdateTime;

	public float Debug_LastUpdateOthersTime;

	/// <summary>
	/// Ordered node list from start to goal; consecutive nodes form the segments measured by
	/// UpdateMinDistToPath.
	/// </summary>
	public List<PathNode> LatestSolution;

	private float LastPathCreationTime;

	/// <summary>
	/// 0 when there is no path, and float.MaxValue when the path has fewer than two nodes.
	/// </summary>
	private float MinDistToPath;

	private Transform AITarget;

	private PathNode CurrentNode;

	/// <summary>
	/// Grows from sphere probe hits, decays in Update and is applied as force only in AIUpdate.
	/// </summary>
	private Vector3 CollisionAvoidanceVectorSmoothed;

	private Vector3[] CollisionSphereVectors;

	/// <summary>
	/// Always kept below CollisionSphereVectors.Length by the modulo.
	/// </summary>
	private int CollisionSphereVectorIndex;

	private float CollisionAvoidanceSphereMaxDist;

	/// <summary>
	/// Rebuilt every 5 s by Update; AIUpdate skips null or exploded mines.
	/// </summary>
	public List<PLProximityMine> ProximityMines;

	private float LastProxMineUpdateTime;

	public float TEMP_TurretRotMod;

	private Rigidbody MyRigidbody;
}
