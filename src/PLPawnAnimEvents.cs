/*
 * Receives Footstep animation events and root motion from the Animator on this object and forwards
 * them to the PLPawnBase found on this object or its parents.
 */
using UnityEngine;

public class PLPawnAnimEvents : MonoBehaviour
{
	private PLPawnBase MyPawnBase;

	private Animator MyAnim;

	public bool EnableRootMotion = true;

	private void Start()
	{
		this.MyPawnBase = base.GetComponentInParent<PLPawnBase>();
		this.MyAnim = base.GetComponent<Animator>();
	}

	private void Footstep()
	{
		// Footsteps are ignored within 0.15 s of the pawn's LastFootstepPlayTime.
		if (this.MyPawnBase != null && Time.time - this.MyPawnBase.LastFootstepPlayTime > 0.15f)
		{
			// The sound needs smoothed horizontal movement above 0.5 (squared 0.25). The progress
			// manager below is told about the local player's footsteps even without movement.
			if (Vector3.ProjectOnPlane(this.MyPawnBase.DeltaPositionSmooth, Vector3.up).sqrMagnitude > 0.25f)
			{
				this.MyPawnBase.FootstepInternal();
			}
			if (this.MyPawnBase.GetPlayer() == PLNetworkManager.Instance.LocalPlayer)
			{
				PLGameProgressManager.Instance.OnFootstep();
			}
		}
	}

	private void OnAnimatorMove()
	{
		// Defining OnAnimatorMove stops the Animator applying root motion itself, so root motion
		// moves the pawn only through ApplyRootMotion and only when both flags are on.
		if (this.MyAnim != null && this.MyPawnBase != null && this.MyAnim.applyRootMotion && this.EnableRootMotion)
		{
			this.MyPawnBase.ApplyRootMotion(this.MyAnim);
		}
	}
}
