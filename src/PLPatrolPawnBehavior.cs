/*
 * Walks an NPC around a looping list of path nodes using a CharacterController, and stops to face
 * a nearby pawn while its dialogue actor is active. The master client owns the patrol state: it
 * sets ShouldPatrol, advances and wraps CurrentPathIndex, and streams position, index and flag to
 * other clients. Those clients snap to the streamed position only when far off, and report active
 * dialogue to the master by RPC at most once a second. Movement waits until the current encounter
 * info reports IsGameInitWithHubID and the behaviour has run for more than 0.5 s.
 */
using System;
using UnityEngine;

public class PLPatrolPawnBehavior : PLMonoBehaviour
{
	public PLPathNode[] Path;

	public CharacterController CharacterController;

	public PLDialogueActorInstance DialogueActorInstance;

	private int CurrentPathIndex;

	private bool Init;

	private float Lifetime;

	private bool ShouldPatrol;

	public float Speed = 0.66f;

	public float RotationSpeed = 1f;

	public float DistanceToNodeActivationRange = 1.6f;

	public float GravityScale = 1f;

	private PLPawn NearestPawn;

	private float yVel;

	private float LastClientNotifiedMasterClientOfDialogue = float.MinValue;

	/// <summary>
	/// Starts at the node nearest by squared distance. An empty Path leaves the index at 0.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		int num = 0;
		int num2 = -1;
		float num3 = float.MaxValue;
		foreach (PLPathNode plpathNode in this.Path)
		{
			float sqrMagnitude = (plpathNode.transform.position - base.transform.position).sqrMagnitude;
			if (sqrMagnitude < num3)
			{
				num2 = num;
				num3 = sqrMagnitude;
			}
			num++;
		}
		if (num2 != -1)
		{
			this.CurrentPathIndex = num2;
		}
	}

	protected override void Update()
	{
		base.Update();
		// The master defaults to patrolling each frame; the dialogue check below can turn this off
		// in the same frame.
		if (PhotonNetwork.isMasterClient)
		{
			this.ShouldPatrol = true;
		}
		// The controller is enabled once, the first time the game reports init with a hub ID.
		if (!this.Init && PLEncounterManager.Instance != null && PLEncounterManager.Instance.GetCPEI() != null && PLEncounterManager.Instance.GetCPEI().IsGameInitWithHubID())
		{
			this.Init = true;
			if (this.CharacterController != null)
			{
				this.CharacterController.enabled = true;
			}
		}
		if (this.DialogueActorInstance != null)
		{
			// Random.Range with int arguments returns 0–79, so about one frame in 80 rescans for
			// the nearest pawn within 5 units (25 squared).
			if (UnityEngine.Random.Range(0, 80) == 8)
			{
				this.NearestPawn = null;
				float num = 25f;
				foreach (PLPawn plpawn in PLGameStatic.Instance.AllPawns)
				{
					if (plpawn != null)
					{
						float sqrMagnitude = Vector3.SqrMagnitude(base.transform.position - plpawn.transform.position);
						if (sqrMagnitude < num)
						{
							this.NearestPawn = plpawn;
							num = sqrMagnitude;
						}
					}
				}
			}
			// Dialogue counts as idle 3 s after its last active time.
			if (Time.time - this.DialogueActorInstance.LastDialogueActorIsActiveTime > 3f)
			{
				if (PhotonNetwork.isMasterClient)
				{
					this.ShouldPatrol = true;
				}
			}
			else
			{
				if (PhotonNetwork.isMasterClient)
				{
					this.ShouldPatrol = false;
				}
				else if (Time.time - this.LastClientNotifiedMasterClientOfDialogue > 1f)
				{
					this.LastClientNotifiedMasterClientOfDialogue = Time.time;
					base.photonView.RPC("InformMasterClientOfChat", PhotonTargets.MasterClient, new object[0]);
				}
				if (this.NearestPawn != null)
				{
					// The pawn's position is flattened to this NPC's height, so the turn is yaw
					// only; a lerp factor of deltaTime × 0.5 makes it gradual.
					Vector3 a = Vector3.ProjectOnPlane(this.NearestPawn.transform.position, Vector3.up) + new Vector3(0f, base.transform.position.y, 0f);
					base.transform.rotation = Quaternion.Lerp(base.transform.rotation, PLGlobal.SafeLookRotation((a - base.transform.position).normalized), Time.deltaTime * 0.5f);
				}
			}
		}
		// Gravity of 16 units/s², scaled by GravityScale, accumulates into yVel.
		this.yVel -= 16f * Time.deltaTime * this.GravityScale;
		Vector3 zero = Vector3.zero;
		if (PLEncounterManager.Instance != null && PLEncounterManager.Instance.GetCPEI() != null && PLEncounterManager.Instance.GetCPEI().IsGameInitWithHubID())
		{
			this.Lifetime += Time.deltaTime;
			if (this.Lifetime > 0.5f && this.ShouldPatrol)
			{
				if (this.Path.Length > this.CurrentPathIndex)
				{
					PLPathNode plpathNode = this.Path[this.CurrentPathIndex];
					if (plpathNode != null)
					{
						// The arrival distance is the smaller of the 3D distance and the distance
						// to the node raised to this NPC's height, so height differences do not
						// block arrival.
						float num2 = (base.transform.position - plpathNode.transform.position).magnitude;
						Vector3 vector = Vector3.ProjectOnPlane(plpathNode.transform.position, Vector3.up) + new Vector3(0f, base.transform.position.y, 0f);
						Vector3 lhs = Vector3.ProjectOnPlane(plpathNode.transform.position - base.transform.position, Vector3.up).normalized;
						num2 = Mathf.Min((base.transform.position - vector).magnitude, num2);
						// Moves along its own flattened forward, not straight at the node, at
						// Speed times clamp(distance × 0.5, 0.7, 1.3). For example, at 4 units the
						// factor is 1.3; at 1 unit, 0.5 is raised to 0.7.
						zero = Vector3.ProjectOnPlane(base.transform.forward, Vector3.up) * this.Speed * Mathf.Clamp(num2 * 0.5f, 0.7f, 1.3f);
						base.transform.rotation = Quaternion.Lerp(base.transform.rotation, PLGlobal.SafeLookRotation((vector - base.transform.position).normalized), Mathf.Clamp01(Time.deltaTime * 0.65f * this.RotationSpeed));
						// Only the master advances the index; clients take it from the stream.
						if (num2 < this.DistanceToNodeActivationRange && PhotonNetwork.isMasterClient)
						{
							this.CurrentPathIndex++;
						}
					}
				}
				else if (PhotonNetwork.isMasterClient)
				{
					// Past the last node, the master wraps to 0, so the path loops.
					this.CurrentPathIndex = 0;
				}
			}
		}
		zero.y += this.yVel;
		if (this.CharacterController.enabled)
		{
			this.CharacterController.SimpleMove(zero);
		}
		// Landing resets the fall speed to -1.
		if (this.CharacterController.isGrounded)
		{
			this.yVel = -1f;
		}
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

	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			stream.SendNext(base.transform.position);
			stream.SendNext(this.CurrentPathIndex);
			stream.SendNext(this.ShouldPatrol);
			return;
		}
		try
		{
			Vector3 vector = (Vector3)stream.ReceiveNext();
			// Snaps only when more than √6 ≈ 2.45 units from the received position.
			if (Vector3.SqrMagnitude(base.transform.position - vector) > 6f)
			{
				base.transform.position = vector;
			}
			this.CurrentPathIndex = (int)stream.ReceiveNext();
			this.ShouldPatrol = (bool)stream.ReceiveNext();
		}
		catch (InvalidCastException)
		{
		}
	}
}
