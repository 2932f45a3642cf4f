/*
 * Shows a long-range laser beam while IsFiring is true. Each late update, it raycasts forward and
 * stretches the beam to the hit, or to the full range on a miss. A spark effect is placed at the
 * hit, and both objects are hidden when not firing.
 */
using System;
using UnityEngine;

public class PLLaserBeam : MonoBehaviour
{
	public GameObject SparksPrefab;

	public GameObject Sparks;

	public GameObject BeamMeshObject;

	public bool IsFiring;

	private void Start()
	{
		this.Sparks = UnityEngine.Object.Instantiate(this.SparksPrefab);
		this.Sparks.SetActive(false);
		// Both visuals start hidden until the first firing LateUpdate shows them.
		this.BeamMeshObject.SetActive(false);
	}

	private void LateUpdate()
	{
		if (this.IsFiring)
		{
			if (!this.BeamMeshObject.activeSelf)
			{
				this.BeamMeshObject.SetActive(true);
			}
			Ray ray = new Ray(this.transform.position, this.transform.forward);
			RaycastHit raycastHit = default(RaycastHit);
			// The ray reaches 1,500,000 units and tests only the layers in mask 4096.
			if (Physics.Raycast(ray, out raycastHit, 1500000f, 4096))
			{
				if (!this.Sparks.activeSelf)
				{
					this.Sparks.SetActive(true);
				}
				// Sparks sit 2 units off the surface along the normal and face away from it.
				this.Sparks.transform.position = raycastHit.point + raycastHit.normal * 2f;
				this.Sparks.transform.rotation = Quaternion.LookRotation(raycastHit.normal);
				float magnitude = (this.transform.position - raycastHit.point).magnitude;
				// The z scale equals the hit distance. A surface 800 units away gives a z scale of
				// 800.
				this.transform.localScale = new Vector3(this.transform.localScale.x, this.transform.localScale.y, magnitude);
			}
			else
			{
				// On a miss, the beam takes the full ray length and the sparks are hidden.
				this.transform.localScale = new Vector3(this.transform.localScale.x, this.transform.localScale.y, 1500000f);
				if (this.Sparks.activeSelf)
				{
					this.Sparks.SetActive(false);
				}
			}
		}
		else
		{
			if (this.BeamMeshObject.activeSelf)
			{
				this.BeamMeshObject.SetActive(false);
			}
			if (this.Sparks.activeSelf)
			{
				this.Sparks.SetActive(false);
			}
		}
	}
}
