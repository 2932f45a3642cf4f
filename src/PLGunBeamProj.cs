/*
 * Drives a hand-gun beam effect. While the owning gun fires, the beam mesh and a spark effect are
 * shown; each late update, a forward raycast places the sparks at the hit and stretches the beam
 * to that distance. The sparks object is created once in Start and only toggled after that.
 */
using System;
using UnityEngine;

public class PLGunBeamProj : MonoBehaviour
{
	public GameObject SparksPrefab;

	public GameObject Sparks;

	public GameObject BeamMeshObject;

	public PLGunBeam GunOwner;

	private void Start()
	{
		this.Sparks = UnityEngine.Object.Instantiate(this.SparksPrefab);
		// The sparks object is created without a parent, so it moves independently and is placed
		// at the hit point in world space.
		this.Sparks.SetActive(false);
	}

	private void LateUpdate()
	{
		Ray ray = new Ray(this.transform.position, this.transform.forward);
		RaycastHit raycastHit = default(RaycastHit);
		if (Physics.Raycast(ray, out raycastHit, 5000f))
		{
			// Sparks sit 0.2 units off the surface along the normal and face away from it.
			this.Sparks.transform.position = raycastHit.point + raycastHit.normal * 0.2f;
			this.Sparks.transform.rotation = Quaternion.LookRotation(raycastHit.normal);
			float magnitude = (this.transform.position - raycastHit.point).magnitude;
			this.transform.rotation = Quaternion.LookRotation(this.transform.position - raycastHit.point);
			// The beam's final rotation is copied from the owning pawn's camera.
			this.transform.rotation = this.GunOwner.MyOwner.PawnCamera.transform.rotation;
			// Only the z scale changes. A hit 40 units away gives a z scale of 40.
			this.transform.localScale = new Vector3(this.transform.localScale.x, this.transform.localScale.y, magnitude);
		}
	}

	private void Update()
	{
		if (this.GunOwner != null)
		{
			if (this.GunOwner.IsFiring)
			{
				// The activeSelf checks call SetActive only when the state actually changes.
				if (!this.Sparks.activeSelf)
				{
					this.Sparks.SetActive(true);
				}
				if (!this.BeamMeshObject.activeSelf)
				{
					this.BeamMeshObject.SetActive(true);
				}
			}
			else
			{
				if (this.Sparks.activeSelf)
				{
					this.Sparks.SetActive(false);
				}
				if (this.BeamMeshObject.activeSelf)
				{
					this.BeamMeshObject.SetActive(false);
				}
			}
		}
	}
}
