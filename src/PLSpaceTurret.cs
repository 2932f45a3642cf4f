/*
 * Runs a space turret: on the master client it lets an attached targeting component pick the
 * active target, checks line of sight to that target every half second and, once sight is
 * confirmed, fires projectiles on every client through an RPC. Every client swings the barrel
 * toward the active target, or back to its rest angle when there is none. Non-master clients get
 * the barrel rotation and target ID from NetworkUpdate. The master gives the turret its ID in
 * Start and registers it with the encounter manager, and OnPhotonSerializeView sends that ID so
 * other clients register the turret under the same key.
 */
using System.Linq;
using UnityEngine;
using Pathfinding;

public class PLSpaceTurret : PLSpaceTarget
{
	public GameObject ProjectilePrefab;
	public Transform BarrelRoot;
	public Transform FireLoc;
	
	/// <summary>
	/// Time of the last shot, compared with FireDelay so the turret fires at most once per
	/// FireDelay seconds.
	/// </summary>
	private float LastFireTime = 0.0f;
	
	public PLSpaceTurretTargeting MyTargetingComponent;
	
	public Vector3 BarrelOffsetAngles;
	/// <summary>
	/// Built from BarrelOffsetAngles in Start, then applied on top of the look rotation when aiming
	/// and used alone as the rest rotation when there is no target.
	/// </summary>
	private Quaternion BarrelOffsetAngles_Rot;
	
	public PLSpaceTarget ActiveTarget;
	public bool ShouldFireOnActiveTarget = false;
	
	/// <summary>
	/// Set only when both the raycast and the sphere cast pass, and firing needs it to be less than
	/// 0.25 s old.
	/// </summary>
	private float LastTargetLOSSuccess = 0.0f;
	private float LastTargetLOSCheck = 0.0f;
	
	public float ProjSpeed = 500.0f;
	public float ProjDamage = 200.0f;
	public float FireDelay = 1.0f;
	
	private float TurretLerpSpeed = 10.0f;	
	
	/// <summary>
	/// Master-only timestamp that throttles the unreliable rotation and target broadcast.
	/// </summary>
	float LastNetUpdate = 0.0f;
		
	// Use this for initialization
	protected override void Start ()
	{
		base.Start ();
	
		this.BarrelOffsetAngles_Rot = Quaternion.Euler(this.BarrelOffsetAngles);
		
		// Only the master draws an ID from the server counter; other clients learn it through
		// OnPhotonSerializeView.
		if(PhotonNetwork.isMasterClient == true)
		{
			this.SpaceTargetID = PLServer.ServerSpaceTargetIDCounter++;
			PLEncounterManager.Instance.AllSpaceTargets.Add(this.SpaceTargetID, this);
		}
	}
	
	[PunRPC]
	public virtual void Fire(int inProjID, Vector3 dir)
	{
		GameObject newProj = GameObject.Instantiate(this.ProjectilePrefab, this.FireLoc.position, this.BarrelRoot.transform.rotation);
		newProj.GetComponent<Rigidbody>().velocity = dir * this.ProjSpeed;
		newProj.GetComponent<PLProjectile>().ProjID = inProjID;
		newProj.GetComponent<PLProjectile>().OwnerShipID = this.SpaceTargetID;
		newProj.GetComponent<PLProjectile>().TurretID = -1;
		newProj.GetComponent<PLProjectile>().Damage = this.ProjDamage;				
		newProj.GetComponent<PLProjectile>().MyDamageType = EDamageType.E_PHYSICAL;
		
		PLServer.Instance.m_ActiveProjectiles.Add(newProj.GetComponent<PLProjectile>());
	}
	
		
	// Update is called once per frame
	protected override void Update ()
	{
		base.Update();
				
		if(PhotonNetwork.isMasterClient == true)
		{
			// The interval is 0.4 s, so about 2.5 updates per second, and the target is sent as -1
			// when there is none.
			if(Time.time - this.LastNetUpdate > (0.2f + 0.2f))
			{
				this.LastNetUpdate = Time.time;
				PLServer.Instance.SendUnreliableSpaceTurretUpdateToOthers(this.SpaceTargetID, this.BarrelRoot.transform.rotation, this.ActiveTarget != null ? this.ActiveTarget.SpaceTargetID : -1);
			}
			
			if(this.MyTargetingComponent != null)
			{
				this.MyTargetingComponent.UpdateTurretTargeting(this);
			}
			
			if(this.ActiveTarget != null && (Time.time - this.LastTargetLOSCheck) > 0.5f)
			{
				this.LastTargetLOSCheck = Time.time;
			
				// Check Line-of-site
				bool SuccessLOS = false;
				RaycastHit hitInfo = new RaycastHit();
					
				// The ray follows the barrel's forward axis, not the line to the target, so the
				// check passes only once the barrel has swung onto the target.
				Ray LOSRay = new Ray(this.FireLoc.transform.position, this.FireLoc.transform.forward);
				float MaxRange = 10000.0f;
				if(Physics.Raycast(LOSRay, out hitInfo, MaxRange) == true)
				{
					PLSpaceTarget HitTarget = hitInfo.transform.gameObject.GetComponentInParent<PLSpaceTarget>();
					if(HitTarget == this.ActiveTarget)
					{
						float DistToHit = Vector3.Distance(hitInfo.point, this.FireLoc.transform.position);
						float CheckRadius = 1.0f;
						float CheckStartPos = CheckRadius + 1.0f;
						// Casts a sphere of radius 1 back toward the turret to look for anything
						// in the line of fire. For a hit 300 units away, it starts 298 units out
						// and travels 296 units, ending 2 units from FireLoc. Any collider in that
						// tube fails the check.
						Ray CheckRay = new Ray(hitInfo.point - (LOSRay.direction * CheckStartPos), -LOSRay.direction);
						if(!Physics.SphereCast(CheckRay, CheckRadius, DistToHit - CheckStartPos))
						{
							this.LastTargetLOSSuccess = Time.time;
							SuccessLOS = true;
						}
					}				
				}
			
				// Records the failure so the targeting component can push this target down its
				// list.
				if(!SuccessLOS) // failure
				{
					if(this.MyTargetingComponent != null)
					{
						this.MyTargetingComponent.AddLOSFailureForTarget(this.ActiveTarget);
					}
				}
			}
			
			// LOS checks run every 0.5 s and a success allows firing for only 0.25 s, so shots
			// come just after a passing check, and only when the targeting component set
			// ShouldFireOnActiveTarget.
			if(this.ActiveTarget != null && (Time.time - this.LastTargetLOSSuccess) < 0.25f && this.ShouldFireOnActiveTarget == true && (Time.time - this.LastFireTime) > this.FireDelay)
			{
				this.LastFireTime = Time.time;
				this.photonView.RPC("Fire", PhotonTargets.All, PLServer.Instance.ServerProjIDCounter++, this.FireLoc.forward);								
				if(this.MyTargetingComponent != null)
				{
					this.MyTargetingComponent.FireOnTarget(this.ActiveTarget);
				}
			}
		}
		
		if(this.ActiveTarget != null)
		{
			// Runs on every client. With deltaTime 0.02 and a lerp speed of 10, the barrel closes
			// 20% of the gap each frame, and the clamp stops overshoot on long frames.
			Vector3 TargetOffset = (this.ActiveTarget.GetSpaceLoc() - this.GetSpaceLoc()).normalized;
			this.BarrelRoot.transform.rotation = Quaternion.Lerp(this.BarrelRoot.transform.rotation, Quaternion.LookRotation(TargetOffset) * this.BarrelOffsetAngles_Rot, Mathf.Clamp01(Time.deltaTime * this.TurretLerpSpeed));
		}
		else
		{
			// An idle barrel returns at half speed toward the rest rotation in world space.
			this.BarrelRoot.transform.rotation = Quaternion.Lerp(this.BarrelRoot.transform.rotation, this.BarrelOffsetAngles_Rot, Mathf.Clamp01(Time.deltaTime * this.TurretLerpSpeed * 0.5f));
		}
	}
	
	public void NetworkUpdate(Quaternion rot, int spaceTargetID)
	{
		// Snaps only when the error is over 20 degrees and leaves smaller gaps to the local lerp
		// in Update, which avoids jitter.
		if(Quaternion.Angle(this.BarrelRoot.transform.rotation, rot) > 20.0f)
		{
			this.BarrelRoot.transform.rotation = rot;
		}
		
		this.ActiveTarget = PLEncounterManager.Instance.GetShipFromID(spaceTargetID);
	}
	
	
	/// <summary>
	/// The owner writes its ID. A reader that sees a new ID registers itself under it and
	/// overwrites any entry already at that key.
	/// </summary>
	public virtual void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) 
	{
		if (stream.isWriting)
		{
			stream.SendNext(this.SpaceTargetID);
		}
		else
		{
			int NewNetStateTargetID = (int)stream.ReceiveNext();
			if(NewNetStateTargetID != this.SpaceTargetID)
			{
				this.SpaceTargetID = NewNetStateTargetID;
				
				if(PLEncounterManager.Instance.AllSpaceTargets.ContainsKey(this.SpaceTargetID))
				{
					PLEncounterManager.Instance.AllSpaceTargets[this.SpaceTargetID] = this;
				}
				else
				{
					PLEncounterManager.Instance.AllSpaceTargets.Add(this.SpaceTargetID, this);
				}
			}
		}
	}
}


/// <summary>
/// Holds a target and the Time.time of its latest line-of-sight failure. AddLOSFailureForTarget
/// updates Time in place.
/// </summary>
internal class LOSFailureInfo
{
    public PLSpaceTarget Target;
    public float Time;

    public LOSFailureInfo(PLSpaceTarget target, float time)
    {
        Target = target;
        Time = time;
    }
}
