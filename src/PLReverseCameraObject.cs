/*
 * Each frame, places this object where MirrorObject sits relative to the first main camera, but
 * relative to the first local pawn camera instead, with both scalars and Offset applied.
 */
using UnityEngine;

public class PLReverseCameraObject : MonoBehaviour
{
	private void Update()
	{
		Vector3 position = PLCameraSystem.Instance.CurrentSubSystem.MainCameras[0].transform.InverseTransformPoint(this.MirrorObject.transform.position * this.EarlyScalar);
		base.transform.position = PLCameraSystem.Instance.CurrentSubSystem.LocalPawnCameras[0].transform.TransformPoint(position * this.LateScalar) + this.Offset;
	}

	public Transform MirrorObject;

	public Vector3 Offset;

	public float LateScalar = 1f;

	public float EarlyScalar = 1f;
}
