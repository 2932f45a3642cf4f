/*
 * Holds three public Transform references; Start and Update do nothing.
 */
using UnityEngine;

public class PLCaptainsChairInstance : MonoBehaviour
{
	public Transform MalePawnPivot;

	public Transform Visual;

	public Transform Rot;

	private void Start()
	{
	}

	private void Update()
	{
	}
}
