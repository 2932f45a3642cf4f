/*
 * Bandit walker that carries networked ground turrets and lobs curved missiles. The master client
 * spawns one turret per TurretLocs slot on the first Update and keeps them in MyTurrets so OnDeath
 * can destroy them. The owner picks the nearest hostile pawn and broadcasts Startup the first time
 * it finds one. It then paces around its spawn point and, after startup, fires four-shot bursts
 * from the BurstShot coroutine. Each shot whose arc passes a sphere-cast check goes out as the
 * FireProj RPC, which every client turns into a curved bolt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PLBanditLandDrone : PLCreature
{
	private List<PLGroundTurret> MyTurrets = new List<PLGroundTurret>();

	public Transform[] TurretLocs;

	public Transform MoveDir;

	private bool createdTurrets;

	public GameObject ProjPrefab;

	private bool HasStartupBeenHandled;

	private float LastFireProjTime;

	public Transform FireLoc;

	private Vector3 startPosition;

	private float yAngVel;

	private float LastUpdateTurningTime;

	private float LastUpdateAITime;

	private float SmoothForward;

	private float RandomTargetYRot;

	protected float TimeStartupHandled = float.MinValue;

	public float AnimSpeed = 1f;

	private float m_RangedDamage = 15f;

	public override string GetName()
	{
		return "Bandit Land Drone";
	}

	protected override void Start()
	{
		base.Start();
		MaxHealth = 1400f;
		Health = MaxHealth;
		m_Armor = 13f;
		DestroyWhenDead_Seconds = 20f;
		DisplayTextHeight = 5f;
		startPosition = base.transform.position;
	}//protected override void Start()

	public override void OnTurretAttach(PLGroundTurret turret, int inAttachID)
	{
		base.OnTurretAttach(turret, inAttachID);
		// inAttachID indexes TurretLocs, so it must be a valid slot. The turret is snapped onto
		// that slot with zero local offset and rotation and unit scale.
		turret.transform.parent = TurretLocs[inAttachID];
		turret.transform.localPosition = Vector3.zero;
		turret.transform.localRotation = Quaternion.identity;
		turret.transform.localScale = Vector3.one;
		turret.Owner = this;
		turret.gameObject.AddComponent<PLGroundTurretTargeting_AllPlayers>();
	}//public override void OnTurretAttach(PLGroundTurret turret, int inAttachID)

	protected override void OnDeath()
	{
		base.OnDeath();
		// MyTurrets is filled only on the master client, so other clients destroy nothing here.
		// Null entries are skipped.
		for (int i = 0; i < MyTurrets.Count; i++)
		{
			if (MyTurrets[i] != null)
			{
				PhotonNetwork.Destroy(MyTurrets[i].gameObject);
			}
		}
		MyTurrets.Clear();
	}//protected override void OnDeath()

	protected override void SetupTargetRot()
	{
	}

	protected override void Update()
	{
		base.Update();
		// createdTurrets makes this run once. Slot 0 gets the reversed prefab and every other slot
		// the regular one. The instantiation data carries this drone's CombatTargetID and the slot
		// index.
		if (PhotonNetwork.isMasterClient && !createdTurrets)
		{
			createdTurrets = true;
			int num = 0;
			Transform[] turretLocs = TurretLocs;
			foreach (Transform transform in turretLocs)
			{
				object[] data = new object[2] { CombatTargetID, num };
				GameObject gameObject = PhotonNetwork.Instantiate((num != 0) ? "NetworkPrefabs/GroundTurret_BanditLandDrone" : "NetworkPrefabs/GroundTurret_BanditLandDrone_Reversed", transform.position, transform.rotation, 0, data);
				num++;
				MyTurrets.Add(gameObject.GetComponent<PLGroundTurret>());
			}
		}
		base.transform.rotation = Quaternion.Euler(0f, base.transform.rotation.eulerAngles.y, 0f);
		PLPawn pLPawn = null;
		// Squared cutoff of 450 at Alertness 0, about 21 units. After startup, a pawn with recent
		// line of sight scores at 10% and can be picked from about 67 units.
		float num2 = 450f + Alertness * 16000f;
		if (Lifetime > 1f && !IsDead)
		{
			float num3 = 0f;
			SmoothForward = Mathf.Lerp(SmoothForward, DeltaPositionSmooth.magnitude, Mathf.Clamp01(Time.deltaTime * 10f));
			bool flag = false;
			if (photonView.isMine)
			{
				foreach (PLPawn allPawn in PLGameStatic.Instance.AllPawns)
				{
					if (!(allPawn != null) || allPawn.GetIsFriendly() == GetIsFriendly() || allPawn.IsDead || allPawn.PreviewPawn || allPawn.Cloaked)
					{
						continue;
					}
					float num4 = Vector3.SqrMagnitude(base.transform.position - allPawn.transform.position);
					if (HasStartupBeenHandled && HadRecentLOSSuccessToTarget(allPawn))
					{
						num4 *= 0.1f;
					}
					if (num4 < num2)
					{
						num2 = num4;
						pLPawn = allPawn;
					}
				}
				if ((bool)pLPawn)
				{
					if (!HasStartupBeenHandled)
					{
						// This is sent every frame a target exists until the Startup RPC has set
						// HasStartupBeenHandled on this client.
						photonView.RPC("Startup", PhotonTargets.All);
					}
					Vector3 zero = Vector3.zero;
					float sqrMagnitude = Vector3.SqrMagnitude(startPosition - base.transform.position);
					Vector3 normalized = Vector3.ProjectOnPlane(startPosition - base.transform.position, Vector3.up).normalized;
					Vector3 normalized2 = Vector3.ProjectOnPlane(MoveDir.forward, Vector3.up).normalized;
					// Dot of the flat heading with the flat direction home. Above 0.85 means the
					// drone faces within about 32 degrees of its start point.
					float num5 = Vector3.Dot(normalized, normalized2);
					// flag permits walking: freely within 10 units of the start, and beyond that
					// only while facing home. Otherwise num3 becomes the yaw toward the start, so
					// the drone turns back.
					if (sqrMagnitude < 100f)
					{
						flag = true;
					}
					else if (num5 > 0.85f)
					{
						flag = true;
					}
					if (flag)
					{
						num3 = MoveDir.rotation.eulerAngles.y;
					}
					else if (sqrMagnitude < 100f)
					{
						num3 = RandomTargetYRot;
					}
					else
					{
						num3 = PLGlobal.SafeLookRotation(normalized).eulerAngles.y;
						RandomTargetYRot = UnityEngine.Random.value * 360f;
					}
					// A burst needs more than 5 seconds since startup and more than 7 since the
					// last burst began.
					if (Time.time - TimeStartupHandled > 5f && HasStartupBeenHandled && Time.time - LastFireProjTime > 7f)
					{
						LastFireProjTime = Time.time;
						StartCoroutine(BurstShot(4, 0.7f, pLPawn));
					}
				}
				else
				{
					MyAnim.SetFloat("Forward", 0f);
					MyCharacterController.SimpleMove(Vector3.zero);
					num3 = MoveDir.rotation.eulerAngles.y;
				}
			}
			else
			{
				// Non-owners take their turn target from TargetRot minus 45 degrees. flag stays
				// false, so they never walk.
				num3 = TargetRot.eulerAngles.y - 45f;
			}
			// Turning is refreshed at most twice a second: to −1 or 1 when the target yaw differs
			// from MoveDir's by more than a degree, and to 0 otherwise.
			if (Time.time - LastUpdateTurningTime > 0.5f)
			{
				LastUpdateTurningTime = Time.time;
				if (Mathf.Abs(num3 - MoveDir.rotation.eulerAngles.y) > 1f)
				{
					MyAnim.SetFloat("Turning", (num3 < MoveDir.rotation.eulerAngles.y) ? (-1) : 1);
				}
				else
				{
					MyAnim.SetFloat("Turning", 0f);
				}
			}
			// Forward movement at 3.2 units per second happens only while not turning and with
			// flag set.
			if (MyAnim.GetFloat("Turning") == 0f)
			{
				if (flag)
				{
					MyCharacterController.SimpleMove(MoveDir.forward * 3.2f);
					MyAnim.SetFloat("Forward", AnimSpeed);
				}
				else
				{
					MyCharacterController.SimpleMove(Vector3.zero);
					MyAnim.SetFloat("Forward", 0f);
				}
			}
			else
			{
				MyCharacterController.SimpleMove(Vector3.zero);
				MyAnim.SetFloat("Forward", 0f);
			}
		}
		if (IsDead)
		{
			MyAnim.SetFloat("Forward", 0f);
			MyAnim.SetFloat("Turning", 0f);
		}
	}

	private IEnumerator BurstShot(int numberOfShots, float inDelay, PLPawnBase target)
	{
		int loops = 0;
		while (loops < numberOfShots)
		{
			if (target != null)
			{
				Vector3 start = FireLoc.position;
				Vector3 end = target.transform.position;
				Vector3 mid = (start + end) * 0.5f + Vector3.up * UnityEngine.Random.Range(5f, 30f);
				Vector3 pos = start;
				Vector3 prevPos = start;
				float totalLen = 0f;
				float tValid = 0f;
				int curveResolution = 10;
				// Samples 11 points at t = 0, 0.1 … 1, sphere-casting each segment and waiting a
				// frame after each clear one. The radius grows from 0.05 at the ends to 0.55 at t
				// = 0.5; t = 0.2 gives 0.25. The first blocked segment ends the scan, leaving
				// tValid at the last clear t.
				for (int i = 0; i <= curveResolution; i++)
				{
					float t = i / (float)curveResolution;
					prevPos = PLBot.CalculatePositionOnQuadraticCurve(start, end, mid, t);
					float mag = (prevPos - pos).magnitude;
					totalLen += mag;
					float radius = 0.05f + (0.5f - Mathf.Abs(0.5f - t));
					if (!Physics.SphereCast(new Ray(pos, (prevPos - pos).normalized), radius, mag, GetCurrentRaycastCollisionMask()))
					{
						tValid = t;
					}
					else
					{
						break;
					}
					pos = prevPos;
					yield return new WaitForEndOfFrame();
				}
				// Fires only if the arc is clear to at least t = 0.9 and the sampled length
				// exceeds 4 units. The RPC reads FireLoc's position now, which can be several
				// frames after the start used in the check.
				if (tValid >= 0.9f && totalLen > 4f)
				{
					PhotonView view = photonView;
					string methodName = "FireProj";
					PhotonTargets target2 = PhotonTargets.All;
					object[] data = new object[4]
					{
						FireLoc.position,
						end,
						mid,
						-1
					};
					object[] parameters = data;
					int index = 3;
					PLCombatTarget pLCombatTarget = this;
					int boltIDCounter = pLCombatTarget.BoltIDCounter;
					pLCombatTarget.BoltIDCounter = boltIDCounter + 1;
					parameters[index] = boltIDCounter;
					view.RPC(methodName, target2, data);
				}
			}
			// The wait and the count advance whether or not a shot went out, so four shots span at
			// least 2.8 seconds.
			yield return new WaitForSeconds(inDelay);
			loops++;
		}
	}

	[PunRPC]
	public void Startup()
	{
		HasStartupBeenHandled = true;
		MyAnim.SetTrigger("Startup");
		TimeStartupHandled = Time.time;
	}//public void Startup()

	[PunRPC]
	protected virtual void FireProj(Vector3 start, Vector3 end, Vector3 mid, int newBoltID)
	{
		GameObject gameObject = CreateBoltGO();
		PLBolt_MissileCurve component = gameObject.GetComponent<PLBolt_MissileCurve>();
		component.DamageDone = m_RangedDamage;
		component.Setup(start, end, Vector3.zero, Vector3.zero, null, this, newBoltID, null);
		// MidPoint is assigned after Setup, using the raised midpoint chosen by the owner.
		component.MidPoint = mid;
		Transform[] componentsInChildren = gameObject.GetComponentsInChildren<Transform>();
		foreach (Transform transform in componentsInChildren)
		{
			if ((bool)MyCurrentTLI && MyCurrentTLI.MyShipInfo == null)
			{
				transform.gameObject.layer = 10;
			}
			else
			{
				transform.gameObject.layer = 11;
			}
		}
	}//protected virtual void FireProj(Vector3 start, Vector3 end, Vector3 mid, int newBoltID)

	protected virtual GameObject CreateBoltGO()
	{
		return UnityEngine.Object.Instantiate(ProjPrefab);
	}//protected virtual GameObject CreateBoltGO()
}
