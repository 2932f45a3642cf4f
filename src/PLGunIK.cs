/*
 * Blends a pawn's two aim IK solvers between right-hand and left-hand use, based on the
 * "LeftHanded" option. Only the active side moves the pawn's AimAtTarget to whatever the camera's
 * centre ray hits.
 */
using RootMotion.FinalIK;
using UnityEngine;

public class PLGunIK : MonoBehaviour
{
	/// <summary>
	/// Index 0 holds the right solver's weight; index 1 holds the left's.
	/// </summary>
	private float[] AimIKWeight;

	protected Animator animator;

	public PLPawn MyPawn;

	private void Start()
	{
		this.animator = base.GetComponent<Animator>();
		this.AimIKWeight = new float[2];
	}

	private void Update()
	{
		// flag ends true for left-handed use. That covers a missing options instance and any
		// option value other than "False".
		bool flag = true;
		if (PLXMLOptionsIO.Instance != null && PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("LeftHanded") == bool.FalseString)
		{
			// Lerping by deltaTime covers that fraction of the remaining gap each frame. At 60
			// fps, a weight starting at 0 reaches about 0.017 after the first frame.
			this.AimIKWeight[0] = Mathf.Lerp(this.AimIKWeight[0], 1f, Time.deltaTime);
			this.AimIKWeight[1] = Mathf.Lerp(this.AimIKWeight[1], 0f, Time.deltaTime);
			flag = false;
		}
		else
		{
			this.AimIKWeight[1] = Mathf.Lerp(this.AimIKWeight[1], 1f, Time.deltaTime);
			this.AimIKWeight[0] = Mathf.Lerp(this.AimIKWeight[0], 0f, Time.deltaTime);
		}
		if (this.MyPawn != null)
		{
			if (this.MyPawn.RightAimIK != null)
			{
				this.MyPawn.RightAimIK.GetIKSolver().IKPositionWeight = this.AimIKWeight[0];
				if (!flag)
				{
					this.UpdateIKSolverAndTarget(this.MyPawn.RightAimIK.GetIKSolver());
				}
			}
			if (this.MyPawn.LeftAimIK != null)
			{
				this.MyPawn.LeftAimIK.GetIKSolver().IKPositionWeight = this.AimIKWeight[1];
				if (flag)
				{
					this.UpdateIKSolverAndTarget(this.MyPawn.LeftAimIK.GetIKSolver());
				}
			}
		}
	}

	private void UpdateIKSolverAndTarget(IKSolver ikSolver)
	{
		// The aim target moves only in "LocalPawn" camera mode. When the ray misses, the target
		// keeps its last position.
		if (PLCameraSystem.Instance != null && PLCameraSystem.Instance.GetModeString() == "LocalPawn" && this.MyPawn != null)
		{
			Ray ray = new Ray(PLCameraSystem.Instance.transform.position, PLCameraSystem.Instance.transform.forward);
			RaycastHit raycastHit = default(RaycastHit);
			if (Physics.Raycast(ray, out raycastHit, 5000f, this.MyPawn.GetCurrentRaycastCollisionMask()))
			{
				this.MyPawn.AimAtTarget.transform.position = raycastHit.point;
			}
		}
	}
}
