/*
 * Draws a wire sphere with the set radius and color at this object's position as a gizmo, then
 * resets the gizmo color to white.
 */
using UnityEngine;

public class PLDrawSphereEditor : MonoBehaviour
{
	private void OnDrawGizmos()
	{
		Gizmos.color = this.Color;
		Gizmos.DrawWireSphere(base.transform.position, this.Radius);
		Gizmos.color = Color.white;
	}

	public Color Color;

	public float Radius = 10f;
}
