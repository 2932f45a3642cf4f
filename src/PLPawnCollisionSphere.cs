/*
 * Marks a sphere of Radius around this transform, flagged as head or not, and draws it in yellow
 * when selected.
 */
using UnityEngine;

public class PLPawnCollisionSphere : MonoBehaviour
{
	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(base.transform.position, this.Radius);
	}

	public float Radius;

	public bool IsHead;
}
