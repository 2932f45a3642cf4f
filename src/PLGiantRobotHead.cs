/*
 * Drives a networked head that stays dark until a pawn it has line of sight to comes within range,
 * then turns toward the nearest such pawn and fires a beam. The Photon owner picks the target,
 * wakes the head, rotates it and sends the Fire RPC to every client. Other clients only ease
 * toward the rotation received in OnPhotonSerializeView. Fire plays effects on every client, but
 * only the master client applies damage. The awake flag is mirrored into the encounter's
 * persistent data, and Update relies on the material arrays that Start fills.
 */
using System;
using System.Linq;
using UnityEngine;
public class PLGiantRobotHead : PLCombatTarget
{
	protected override void Start()
	{
		base.Start();
		// Renderer.materials hands back per-renderer material instances, so recoloring them below
		// affects only this head; the original colors are cached so the awake state can restore
		// them.
		this.MyMaterials = new Material[base.GetComponent<Renderer>().materials.Length];
		this.MyMaterials_DefaultColor = new Color[base.GetComponent<Renderer>().materials.Length];
		this.MyMaterials_DefaultColor_Emission = new Color[base.GetComponent<Renderer>().materials.Length];
		for (int i = 0; i < this.MyMaterials.Length; i++)
		{
			this.MyMaterials[i] = base.GetComponent<Renderer>().materials[i];
			this.MyMaterials_DefaultColor[i] = base.GetComponent<Renderer>().materials[i].GetColor("_Color");
			this.MyMaterials_DefaultColor_Emission[i] = base.GetComponent<Renderer>().materials[i].GetColor("_EmissionColor");
		}
		this.Flare.GlobalBrightness = 0f;
	}

	protected override void Update()
	{
		base.Update();
		if (this.MyPEI != null)
		{
			// Runs once, on the first frame that has a MyPEI, loading the stored flag; a missing
			// or unparsable entry becomes "False".
			if (!this.PEISetupComplete)
			{
				this.PEISetupComplete = true;
				if (!this.MyPEI.MyPersistantData.MiscPersistantData.ContainsKey("GiantRobotHead_HasAwakened"))
				{
					this.MyPEI.MyPersistantData.MiscPersistantData["GiantRobotHead_HasAwakened"] = false.ToString();
				}
				bool hasAwakened;
				if (bool.TryParse(this.MyPEI.MyPersistantData.MiscPersistantData["GiantRobotHead_HasAwakened"], out hasAwakened))
				{
					this.HasAwakened = hasAwakened;
				}
				else
				{
					this.MyPEI.MyPersistantData.MiscPersistantData["GiantRobotHead_HasAwakened"] = false.ToString();
					this.HasAwakened = false;
				}
			}
			// Written every frame so that waking up is stored as "True" in the persistent data.
			this.MyPEI.MyPersistantData.MiscPersistantData["GiantRobotHead_HasAwakened"] = this.HasAwakened.ToString();
		}
		if (this.HasAwakened)
		{
			for (int i = 0; i < this.MyMaterials.Length; i++)
			{
				this.MyMaterials[i].SetColor("_Color", this.MyMaterials_DefaultColor[i]);
				// (sin + 1) * 0.5 ranges from 0 to 1, so emission pulses between black and its
				// default color about once every 1.05 seconds (2π / 6).
				this.MyMaterials[i].SetColor("_EmissionColor", this.MyMaterials_DefaultColor_Emission[i] * (Mathf.Sin(Time.time * 6f) + 1f) * 0.5f);
			}
		}
		else
		{
			for (int j = 0; j < this.MyMaterials.Length; j++)
			{
				this.MyMaterials[j].SetColor("_Color", Color.black);
				this.MyMaterials[j].SetColor("_EmissionColor", Color.black);
			}
		}
		this.Flare.GlobalScale = Mathf.Lerp(this.Flare.GlobalScale, (!this.HasAwakened) ? 0f : 20f, Mathf.Clamp01(Time.deltaTime));
		// At the awake target scale of 20, this gives a light intensity of 2.
		this.FlareLight.intensity = this.Flare.GlobalScale * 0.1f;
		this.SpotLight.enabled = this.HasAwakened;
		// Only the owner aims and fires; other clients just blend toward the last TargetRot they
		// received.
		if (!base.photonView.isMine)
		{
			base.transform.rotation = Quaternion.Lerp(base.transform.rotation, this.TargetRot, Mathf.Clamp01(Time.deltaTime));
		}
		else
		{
			PLPawn target = this.GetTarget();
			if (!this.HasAwakened && target != null)
			{
				float num = Vector3.SqrMagnitude(target.transform.position - base.transform.position);
				// A squared distance under 100 means the pawn is within 10 units.
				if (num < 100f)
				{
					if (!this.HasAwakened)
					{
						PLMusic.PostEvent("play_sx_npc_giantrobot_awake", base.gameObject);
						this.HasAwakened = true;
					}
					this.HasAwakened = true;
				}
			}
			if (this.HasAwakened && target != null)
			{
				Vector3 a = (target.transform.position - this.FireLoc.position).normalized;
				Quaternion b = Quaternion.LookRotation(a);
				base.transform.rotation = Quaternion.Lerp(base.transform.rotation, b, Mathf.Clamp01(Time.deltaTime * 0.25f));
				// The dot product is 1 when the muzzle points straight at the target; the movement
				// sound runs while it is below 0.999 (still turning) and stops once it is above.
				float num2 = Vector3.Dot(a, this.FireLoc.forward);
				AkSoundEngine.SetRTPCValue("robot_distance", num2, base.gameObject);
				Debug.Log(num2);
				if (num2 < 0.999 && !this.playMoveSound)
				{
					PLMusic.PostEvent("play_sx_npc_giantrobot_movement_start", base.gameObject);
					this.playMoveSound = true;
				}
				if (num2 > 0.999 && this.playMoveSound)
				{
					PLMusic.PostEvent("stop_sx_npc_giantrobot_movement_stop", base.gameObject);
					this.playMoveSound = false;
				}
				// Fires only when within about 14 degrees of the target (dot > 0.97) and at least
				// 5 seconds after the last shot, and only if a 120-unit ray from the muzzle hits
				// something.
				if (num2 > 0.97f && Time.time - this.LastFireTime > 5f)
				{
					this.LastFireTime = Time.time;
					Ray ray = new Ray(this.FireLoc.position, this.FireLoc.forward);
					RaycastHit raycastHit;
					if (Physics.Raycast(ray, out raycastHit, 120f, target.GetCurrentRaycastCollisionMask()))
					{
						base.photonView.RPC("Fire", PhotonTargets.All, new object[]
						{
							raycastHit.point
						});
					}
				}
			}
		}
		// Clamps every axis against the head limits on all clients after any blending. For
		// example, with min -30 and max 30, an x of 350 becomes -10 and is kept.
		Vector3 eulerAngles = base.transform.rotation.eulerAngles;
		eulerAngles.x = PLGiantRobotHead.ClampAngle(eulerAngles.x, this.Min_HeadRot.x, this.Max_HeadRot.x);
		eulerAngles.y = PLGiantRobotHead.ClampAngle(eulerAngles.y, this.Min_HeadRot.y, this.Max_HeadRot.y);
		eulerAngles.z = PLGiantRobotHead.ClampAngle(eulerAngles.z, this.Min_HeadRot.z, this.Max_HeadRot.z);
		base.transform.rotation = Quaternion.Euler(eulerAngles);
	}

	[PunRPC]
	private void Fire(Vector3 endLoc)
	{
		// Effects run on every client that receives the RPC; a target is damaged if it is within
		// about 8 degrees of the muzzle axis (dot > 0.99) or within 4 units of the hit point
		// (squared distance < 16).
		this.BeamPS.Emit(5);
		this.FlarePS.Emit(500);
		this.Flare.GlobalScale = 100f;
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.HitPSPrefab, endLoc, Quaternion.identity);
		PLMusic.PostEvent("play_sx_npc_giantrobot_shoot", base.gameObject);
		gameObject.SetActive(true);
		PLMusic.PostEvent("play_sx_npc_giantrobot_explode", gameObject);
		if (PhotonNetwork.isMasterClient)
		{
			foreach (PLCombatTarget plcombatTarget in PLGameStatic.Instance.AllCombatTargets)
			{
				if (plcombatTarget != null)
				{
					Vector3 a = (plcombatTarget.transform.position - this.FireLoc.position).normalized;
					Quaternion quaternion = Quaternion.LookRotation(a);
					float num = Vector3.Dot(a, this.FireLoc.forward);
					float num2 = Vector3.SqrMagnitude(plcombatTarget.transform.position - endLoc);
					if (num > 0.99f || num2 < 16f)
					{
						// Sent to the target's owner with 60 damage and this head's
						// CombatTargetID.
						plcombatTarget.photonView.RPC("TakeDamage", plcombatTarget.photonView.owner, new object[]
						{
							60f,
							true,
							this.CombatTargetID
						});
					}
				}
			}
		}
	}

	/// <summary>
	/// Unity returns Euler angles in 0..360. If the angle lies outside [min, max], it is shifted by
	/// 360 and retried; if it is still outside, the nearer limit wins. Example: min -30, max 30,
	/// angle 200 → -160, which is 130 degrees from -30 and 170 from 30, so -30 is returned.
	/// </summary>
	private static float ClampAngle(float angle, float min, float max)
	{
		if (min < 0f && max > 0f && (angle > max || angle < min))
		{
			angle -= 360f;
			if (angle > max || angle < min)
			{
				if (Mathf.Abs(Mathf.DeltaAngle(angle, min)) < Mathf.Abs(Mathf.DeltaAngle(angle, max)))
				{
					return min;
				}
				return max;
			}
		}
		if (min > 0f && (angle > max || angle < min))
		{
			angle += 360f;
			if (angle > max || angle < min)
			{
				if (Mathf.Abs(Mathf.DeltaAngle(angle, min)) < Mathf.Abs(Mathf.DeltaAngle(angle, max)))
				{
					return min;
				}
				return max;
			}
		}
		if (angle < min)
		{
			return min;
		}
		if (angle > max)
		{
			return max;
		}
		return angle;
	}

	/// <summary>
	/// Returns the closest pawn by squared distance among those passing HadRecentLOSSuccessToTarget
	/// whose pitch and yaw lie within the head limits, or null if none qualify.
	/// </summary>
	private PLPawn GetTarget()
	{
		PLPawn result = null;
		float num = float.MaxValue;
		foreach (PLPawn plpawn in PLGameStatic.Instance.AllPawns)
		{
			if (!(plpawn == null) && this.HadRecentLOSSuccessToTarget(plpawn))
			{
				Vector3 a = (plpawn.transform.position - base.transform.position).normalized;
				Quaternion quaternion = Quaternion.LookRotation(a);
				Vector3 eulerAngles = quaternion.eulerAngles;
				// Maps angles above 180 into -180..180 so negative limits compare correctly; roll
				// is not checked.
				if (eulerAngles.x > 180f)
				{
					eulerAngles.x -= 360f;
				}
				if (eulerAngles.y > 180f)
				{
					eulerAngles.y -= 360f;
				}
				if (eulerAngles.x >= this.Min_HeadRot.x && eulerAngles.x <= this.Max_HeadRot.x && eulerAngles.y >= this.Min_HeadRot.y && eulerAngles.y <= this.Max_HeadRot.y)
				{
					float num2 = Vector3.SqrMagnitude(plpawn.transform.position - base.transform.position);
					if (num2 < num)
					{
						num = num2;
						result = plpawn;
					}
				}
			}
		}
		return result;
	}

	protected override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		base.OnPhotonSerializeView(stream, info);
		if (stream.isWriting)
		{
			// The reader must read in the same order: the flag first, then a rotation only when
			// the flag is true, which keeps the stream aligned.
			stream.SendNext(this.HasAwakened);
			if (this.HasAwakened)
			{
				stream.SendNext(base.transform.rotation);
			}
		}
		else
		{
			this.HasAwakened = (bool)stream.ReceiveNext();
			if (this.HasAwakened)
			{
				this.TargetRot = (Quaternion)stream.ReceiveNext();
			}
		}
	}

	public Transform FireLoc;

	private bool HasAwakened;

	public PLPersistantEncounterInstance MyPEI;

	private bool PEISetupComplete;

	private Quaternion TargetRot;

	private Material[] MyMaterials;

	private Color[] MyMaterials_DefaultColor;

	private Color[] MyMaterials_DefaultColor_Emission;

	public ParticleSystem BeamPS;

	public ParticleSystem FlarePS;

	public ProFlare Flare;

	public Light FlareLight;

	public Light SpotLight;

	/// <summary>
	/// Per-axis Euler limits in degrees, applied both to the head's rotation and to target
	/// selection.
	/// </summary>
	public Vector3 Min_HeadRot;

	public Vector3 Max_HeadRot;

	public GameObject HitPSPrefab;

	private bool playMoveSound;

	private float LastFireTime;
}
