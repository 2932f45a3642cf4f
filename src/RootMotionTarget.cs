/*
 * Animator direction and speed, with the frame they were last set.
 */
using UnityEngine;

public class RootMotionTarget
{
	public float AnimDir;

	public float AnimSpeed;

	public int LastFrameSetTime;
}
