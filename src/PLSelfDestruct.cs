/*
 * Counts up frame time and destroys its own game object once the total exceeds MaxLifetime.
 */
using System;
using UnityEngine;

public class PLSelfDestruct : MonoBehaviour
{
	public float MaxLifetime;

	private float LifeTime;

	private void Start()
	{
	}

	private void Update()
	{
		this.LifeTime += Time.deltaTime;
		if (this.LifeTime > this.MaxLifetime)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
