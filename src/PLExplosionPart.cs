/*
 * On start, pushes this rigidbody away from Center's position with an explosion force of Force
 * over radius Dist.
 */
using UnityEngine;

public class PLExplosionPart : MonoBehaviour
{
	public GameObject Center;

	public float Force;

	public float Dist = 300f;

	private void Start()
	{
		GetComponent<Rigidbody>().AddExplosionForce(Force, Center.transform.position, Dist);
	}
}
