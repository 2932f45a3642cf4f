/*
 * Sets the Idle_Floating animation clip to 4% speed at start.
 */
using UnityEngine;

public class PLSlow : MonoBehaviour
{
	private void Start()
	{
		base.GetComponent<Animation>()["Idle_Floating"].speed = 0.04f;
	}

	private void Update()
	{
	}
}
