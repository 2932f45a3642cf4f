using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hit sphere of a swarm ship's cloud. Beam turrets test their beam segment against it with
/// FindLineSphereIntersections and report hits to MyShipInfo, the ship it belongs to.
/// </summary>
public class PLSwarmCollider : MonoBehaviour
{
	public float ColliderRadius;

	public PLShipInfoBase MyShipInfo;

	private void Start()
	{
		// Clouds are spawned from templates under their ship; the owner is the ship above them
		// unless the template already names it.
		if (MyShipInfo == null)
		{
			MyShipInfo = GetComponentInParent<PLShipInfoBase>();
		}
	}

	/// <summary>
	/// Points where the segment from lineStart to lineEnd enters and leaves the sphere: none when
	/// it misses or lies wholly inside, one when it only touches or one end is inside, two when it
	/// passes through.
	/// </summary>
	public static Vector3[] FindLineSphereIntersections(Vector3 lineStart, Vector3 lineEnd, Vector3 sphereCenter, float sphereRadius)
	{
		List<Vector3> hits = new List<Vector3>();
		Vector3 dir = lineEnd - lineStart;
		Vector3 fromCenter = lineStart - sphereCenter;
		// |lineStart + t*dir - sphereCenter|^2 = r^2, solved for t in [0, 1].
		float a = Vector3.Dot(dir, dir);
		float b = 2f * Vector3.Dot(fromCenter, dir);
		float c = Vector3.Dot(fromCenter, fromCenter) - sphereRadius * sphereRadius;
		float discriminant = b * b - 4f * a * c;
		if (a <= 0f || discriminant < 0f)
		{
			return hits.ToArray();
		}
		float root = Mathf.Sqrt(discriminant);
		float t1 = (-b - root) / (2f * a);
		float t2 = (-b + root) / (2f * a);
		if (t1 >= 0f && t1 <= 1f)
		{
			hits.Add(lineStart + dir * t1);
		}
		if (t2 > t1 && t2 >= 0f && t2 <= 1f)
		{
			hits.Add(lineStart + dir * t2);
		}
		return hits.ToArray();
	}
}
