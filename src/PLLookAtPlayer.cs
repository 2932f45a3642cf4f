/*
 * Turns a character's head via LookAtIK toward the nearest player pawn that is within MaxRange and
 * in front of it. The search runs at irregular intervals. Each frame the IK weight eases toward 1
 * when there is a target and toward 0 when there is none. The IK is switched off when the weight
 * is negligible or when local cameras cannot see the object's layer.
 */
using RootMotion.FinalIK;
using System;
using System.Collections.Generic;
using UnityEngine;
public class PLLookAtPlayer : MonoBehaviour
{
	public LookAtIK LookAtIK;

	public float MaxRange = 2f;

	private PLPlayer PlayerLookingAt;

	private Animator MyAnimator;

	private float LastCheckForNearPlayerTime = float.MinValue;

	private void Start()
	{
		// Overwrites any inspector-assigned value with this object's own LookAtIK component.
		this.LookAtIK = base.GetComponent<LookAtIK>();
    }

	private void Update()
	{
		// The threshold is 0.5 plus a fresh 0.5–15 s each frame, so rechecks come roughly 1 to
		// 15.5 s apart and differ between characters.
		if (Time.time - this.LastCheckForNearPlayerTime > 0.5f + UnityEngine.Random.Range(0.5f, 15f))
		{
			this.LastCheckForNearPlayerTime = Time.time;
			this.PlayerLookingAt = null;

			float closestDistSq = this.MaxRange*this.MaxRange;

			List<PLPlayer> AllPlayers = PLServer.Instance.AllPlayers;
			foreach (PLPlayer p in AllPlayers)
			{
				if (p != null && p.GetPawn() != null)
				{
					float distSq = (base.transform.position - p.GetPawn().transform.position).sqrMagnitude;
					if (distSq < closestDistSq)
					{
						Vector3 toPlayer = (p.GetPawn().transform.position - base.transform.position).normalized;
						// A dot product above 0.1 limits targets to roughly 84° either side of
						// forward.
						if (Vector3.Dot(toPlayer, base.transform.forward) > 0.1f)
						{
							this.PlayerLookingAt = p;
							closestDistSq = distSq;
						}
					}
				}
			}
		}

		if (this.LookAtIK != null)
		{
			if (LookAtIK.solver != null)
			{
				if (this.PlayerLookingAt != null && this.PlayerLookingAt.GetPawn() != null && this.PlayerLookingAt.GetPawn().HeadRenderers != null && this.PlayerLookingAt.GetPawn().HeadRenderers.Length > 0 && this.PlayerLookingAt.GetPawn().HeadRenderers[0] != null)
				{
					LookAtIK.solver.target = this.PlayerLookingAt.GetPawn().PawnCamera;
					LookAtIK.solver.IKPositionWeight = Mathf.Lerp(LookAtIK.solver.IKPositionWeight, 1, Mathf.Clamp01(Time.deltaTime * 1.5f));
				}
				else
				{
					this.LookAtIK.solver.IKPositionWeight = Mathf.Lerp(LookAtIK.solver.IKPositionWeight, 0, Mathf.Clamp01(Time.deltaTime * 1.5f));
				}
				this.LookAtIK.enabled = (LookAtIK.solver.IKPositionWeight >= 0.001f && PLCameraSystem.Instance.LocalCamerasCanSeeLayer(gameObject.layer));
			}
			else
			{
				this.LookAtIK.enabled = false;
			}
		}
	}
}
