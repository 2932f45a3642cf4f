/*
 * Runs a short-lived projectile that fades its lens flare and light toward zero. It destroys
 * itself after 2 seconds, or on any collision, where it also spawns the Explosion prefab at its
 * own position and rotation.
 */
using System;
using UnityEngine;

public class PLGunProj : MonoBehaviour
{
	public LensFlare MyLensFlare;

	private float Lifetime;

	private float MaxLifetime = 2f;

	public GameObject Explosion;

	private void Start()
	{
	}

	private void Update()
	{
		this.Lifetime += Time.deltaTime;
		if (this.Lifetime > this.MaxLifetime)
		{
			// The rest of this Update still runs after Destroy, because Unity removes the object
			// at the end of the frame.
			UnityEngine.Object.Destroy(base.gameObject);
		}
		this.MyLensFlare.brightness = Mathf.Lerp(this.MyLensFlare.brightness, 0f, Time.deltaTime);
		base.GetComponent<Light>().intensity = Mathf.Lerp(base.GetComponent<Light>().intensity, 0f, Time.deltaTime);
	}

	private void OnCollisionEnter(Collision collision)
	{
		UnityEngine.Object.Destroy(base.gameObject);
		// The transform is still readable here because Destroy is deferred to the end of the
		// frame.
		UnityEngine.Object.Instantiate(this.Explosion, base.transform.position, base.transform.rotation);
	}
}
