/*
 * Drives a pawn's full-body IK and animator layer weights every frame. Start stores the
 * right-to-left-hand offsets and hooks two solver callbacks: before the pose is read, the right
 * hand is pushed back by recent shot recoil, and after solving, the left-hand target is placed
 * relative to the right-hand joint so both hands hold the item. Update picks the gun or scanner
 * offset from the active item, eases the blend weights, and sets effector, look-at and layer
 * weights.
 */
using System;
using RootMotion.FinalIK;
using UnityEngine;

public class PLPawnIK : MonoBehaviour
{
	public float CurrentSlowHandIKWeight
	{
		get
		{
			return this.m_CurrentSlowHandIKWeight;
		}
		set
		{
			this.m_CurrentSlowHandIKWeight = value;
		}
	}

	private void Start()
	{
		this.MyAnimator.SetLayerWeight(1, 1f);
		this.Gun_diffPos_RightToLeftHand = new Vector3(0.03661f, -0.06913f, -0.02936f);
		this.Gun_diffRot_RightToLeftHand = new Quaternion(0.06996f, -0.37226f, 0.897365f, -0.2264f);
		this.Scanner_diffPos_RightToLeftHand = new Vector3(0.03f, -0.48f, 0f);
		this.Scanner_diffRot_RightToLeftHand = new Quaternion(0.05f, 0.4f, 1.79f, -0.52f);
		// Without MyFBBIK no callbacks are hooked, and Update returns at once.
		if (this.MyFBBIK != null)
		{
			this.RightHandJoint = this.MyFBBIK.references.rightHand;
			this.MyFBBIK.solver.OnPostUpdate = (IKSolver.UpdateDelegate)Delegate.Combine(this.MyFBBIK.solver.OnPostUpdate, new IKSolver.UpdateDelegate(this.OnPostIKUpdate));
			this.MyFBBIK.solver.OnPreRead = (IKSolver.UpdateDelegate)Delegate.Combine(this.MyFBBIK.solver.OnPreRead, new IKSolver.UpdateDelegate(this.OnPreIKReadPose));
		}
	}

	private void OnPostIKUpdate()
	{
		// This runs after the solve, so the target it sets is used by the next solve.
		this.MyFBBIK.solver.leftHandEffector.target.position = this.RightHandJoint.TransformPoint(this.diffPos_RightToLeftHand);
		this.MyFBBIK.solver.leftHandEffector.target.rotation = this.RightHandJoint.rotation * this.diffRot_RightToLeftHand;
	}

	private void OnPreIKReadPose()
	{
		// ShotFeedbackAmt is scaled by 6 and capped at 0.3, then applied against the horizontal
		// look direction; 0.02 gives 0.12 units back, and anything from 0.05 up gives the full
		// 0.3.
		this.MyFBBIK.solver.rightHandEffector.positionOffset = this.MyPawn.HorizontalMouseLook.transform.forward * -Mathf.Clamp(this.ShotFeedbackAmt * 6f, 0f, 0.3f);
	}

	private void Update()
	{
		if (this.MyFBBIK == null)
		{
			return;
		}
		// Recoil decays toward zero each frame; at 60 fps the step is 0.05, so about 5% of what
		// remains goes per frame.
		this.ShotFeedbackAmt = Mathf.Lerp(this.ShotFeedbackAmt, 0f, Mathf.Clamp01(Time.deltaTime * 3f));
		// The upper-body blend rises only while a live, non-sprinting pawn holds an item whose
		// AnimID is not -1.
		if (this.MyPawn.MyPlayer != null && this.MyPawn.MyPlayer.MyInventory != null && this.MyPawn.MyPlayer.MyInventory.ActiveItem != null && !this.MyPawn.IsSprinting && this.MyPawn.MyPlayer.MyInventory.ActiveItem.AnimID != -1 && !this.MyPawn.IsDead)
		{
			this.upperAnimLayerWeightCurrent = Mathf.Lerp(this.upperAnimLayerWeightCurrent, 1f, Mathf.Clamp01(Time.deltaTime * 6f));
		}
		else
		{
			this.upperAnimLayerWeightCurrent = Mathf.Lerp(this.upperAnimLayerWeightCurrent, 0f, Mathf.Clamp01(Time.deltaTime * 6f));
		}
		if (this.MyPawn.MyAnim.runtimeAnimatorController != null && this.MyPawn.MyAnim.enabled)
		{
			if (!this.MyPawn.IsDead)
			{
				if (this.MyPawn.MyAnim.runtimeAnimatorController == this.MyPawn.DefaultAnimatorController)
				{
					// Controllers with more than three layers use layers 1 and 2, others use
					// layers 0 and 1.
					if (this.MyPawn.MyAnim.layerCount > 3)
					{
						this.MyPawn.MyAnim.SetLayerWeight(1, 1f);
						this.MyPawn.MyAnim.SetLayerWeight(2, this.upperAnimLayerWeightCurrent * this.CurrentSlowHandIKWeight);
					}
					else
					{
						this.MyPawn.MyAnim.SetLayerWeight(0, 1f);
						this.MyPawn.MyAnim.SetLayerWeight(1, this.itemLayerWeightCurrent);
					}
				}
			}
			else if (this.MyPawn.MyAnim.layerCount > 3)
			{
				this.MyPawn.MyAnim.SetLayerWeight(1, 1f);
				this.MyPawn.MyAnim.SetLayerWeight(2, 0f);
			}
			else
			{
				this.MyPawn.MyAnim.SetLayerWeight(0, 0f);
				this.MyPawn.MyAnim.SetLayerWeight(1, 0f);
			}
		}
		bool flag = false;
		if (!this.MyPawn.IsDead)
		{
			// AnimID 3 selects the scanner offsets, and the flag then turns off every hand
			// effector and the body solver weight below.
			if (this.MyPawn.MyPlayer != null && this.MyPawn.MyPlayer.MyInventory != null && this.MyPawn.MyPlayer.MyInventory.ActiveItem != null && !this.MyPawn.IsSprinting && this.MyPawn.MyPlayer.MyInventory.ActiveItem.AnimID == 3)
			{
				this.diffPos_RightToLeftHand = this.Scanner_diffPos_RightToLeftHand;
				this.diffRot_RightToLeftHand = this.Scanner_diffRot_RightToLeftHand;
				flag = true;
			}
			else
			{
				this.diffPos_RightToLeftHand = this.Gun_diffPos_RightToLeftHand;
				this.diffRot_RightToLeftHand = this.Gun_diffRot_RightToLeftHand;
			}
			// Current follows Target at rate 5 while Target recovers toward 1 at rate 1, so a
			// lowered Target fades the hands out and then brings them back gradually.
			this.CurrentSlowHandIKWeight = Mathf.Lerp(this.CurrentSlowHandIKWeight, this.TargetSlowHandIKWeight, Mathf.Clamp01(Time.deltaTime * 5f));
			if (!flag)
			{
				// The local player's pawn holds the item tighter than remote pawns: 0.95 for both
				// weights, against 0.6 position and 0.8 rotation.
				if (this.MyPawn == PLNetworkManager.Instance.MyLocalPawn)
				{
					this.MyFBBIK.solver.rightHandEffector.positionWeight = 0.95f;
					this.MyFBBIK.solver.rightHandEffector.rotationWeight = 0.95f;
				}
				else
				{
					this.MyFBBIK.solver.rightHandEffector.positionWeight = 0.6f;
					this.MyFBBIK.solver.rightHandEffector.rotationWeight = 0.8f;
				}
				this.MyFBBIK.solver.leftHandEffector.positionWeight = 1f;
				this.MyFBBIK.solver.leftHandEffector.rotationWeight = 1f;
			}
			else
			{
				this.MyFBBIK.solver.rightHandEffector.positionWeight = 0f;
				this.MyFBBIK.solver.rightHandEffector.rotationWeight = 0f;
				this.MyFBBIK.solver.leftHandEffector.positionWeight = 0f;
				this.MyFBBIK.solver.leftHandEffector.rotationWeight = 0f;
			}
			if (this.LookAtIK != null)
			{
				this.LookAtIK.solver.IKPositionWeight = 1f;
				// Head look-at is turned off while the exosuit is active or when the player's
				// RaceID is 1.
				if (this.MyPawn.GetExosuitIsActive() || (this.MyPawn.GetPlayer() != null && this.MyPawn.GetPlayer().RaceID == 1))
				{
					this.LookAtIK.solver.headWeight = 0f;
				}
				else
				{
					this.LookAtIK.solver.headWeight = 1f;
				}
			}
			this.TargetSlowHandIKWeight = Mathf.Lerp(this.TargetSlowHandIKWeight, 1f, Mathf.Clamp01(Time.deltaTime));
		}
		else if (this.LookAtIK != null)
		{
			this.LookAtIK.solver.IKPositionWeight = 0f;
		}
		if (this.MyPawn != null && !this.MyPawn.IsDead && !flag)
		{
			// Body IK uses the same product as upper layer 2, so the hands and the upper-body
			// animation fade together.
			this.MyFBBIK.GetIKSolver().IKPositionWeight = this.upperAnimLayerWeightCurrent * this.CurrentSlowHandIKWeight;
		}
		else
		{
			this.MyFBBIK.GetIKSolver().IKPositionWeight = 0f;
		}
	}

	public PLPawn MyPawn;

	public Animator MyAnimator;

	public FullBodyBipedIK MyFBBIK;

	public LookAtIK LookAtIK;

	public GameObject VRRightHandAnchor;

	public GameObject VRLeftHandAnchor;

	public GameObject VRHeadAnchor;

	public GameObject VRRightHandTarget;

	public GameObject VRLeftHandTarget;

	public GameObject VRHeadTarget;

	public Transform RightHandJoint;

	public Transform AimIK_AimTransform;

	/// <summary>
	/// Recoil amount; decayed in Update and read when the right-hand offset is computed before each
	/// pose read.
	/// </summary>
	public float ShotFeedbackAmt;

	private float itemLayerWeightCurrent;

	private float upperAnimLayerWeightCurrent;

	/// <summary>
	/// Active left-hand offset in the right-hand joint's space, copied from the gun or scanner pair
	/// every frame while alive.
	/// </summary>
	private Vector3 diffPos_RightToLeftHand;

	private Quaternion diffRot_RightToLeftHand;

	public Vector3 Gun_diffPos_RightToLeftHand;

	public Quaternion Gun_diffRot_RightToLeftHand;

	public Vector3 Scanner_diffPos_RightToLeftHand;

	public Quaternion Scanner_diffRot_RightToLeftHand;

	private Vector3 leftHandOffset = new Vector3(-90f, 0f, 90f);

	private Vector3 rightHandOffset = new Vector3(90f, 0f, 90f);

	private Vector3 headOffset = new Vector3(0f, 0f, -90f);

	private bool shouldSetupHandOffset = true;

	/// <summary>
	/// Eased back toward 1 on every live frame; lowering it fades hand IK, and
	/// CurrentSlowHandIKWeight follows.
	/// </summary>
	public float TargetSlowHandIKWeight;

	private float m_CurrentSlowHandIKWeight;
}
