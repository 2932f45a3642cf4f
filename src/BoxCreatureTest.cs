/*
 * Each frame, movement input drives the Animator: the right/left pair sets "Turning" and the
 * forward/back pair sets "Forward". Update relies on the Animator cached in Start.
 */
using UnityEngine;

public class BoxCreatureTest : MonoBehaviour
{
	private Animator m_Animator;

	private void Start()
	{
		m_Animator = GetComponent<Animator>();
	}

	private void Update()
	{
		// The y component stays zero and is never read.
		Vector3 vector = new Vector3(PLInput.GetVirtualAxis(PLInput.EInputActionName.move_right, PLInput.EInputActionName.move_left, PLInput.EInputActionName.joystick_move_horizontal), 0f, PLInput.GetVirtualAxis(PLInput.EInputActionName.move_forward, PLInput.EInputActionName.move_back, PLInput.EInputActionName.joystick_move_vertical));
		m_Animator.SetFloat("Forward", vector.z);
		m_Animator.SetFloat("Turning", vector.x);
	}
}
