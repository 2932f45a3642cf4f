/*
 * Accumulates frame time and destroys its game object after MaxLifetime, eight seconds by default.
 */
using System;
using UnityEngine;

public class PLShipFlames : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		this.Lifetime += Time.deltaTime;
		if (this.Lifetime > this.MaxLifetime)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private float Lifetime;

	public float MaxLifetime = 8f;
}
