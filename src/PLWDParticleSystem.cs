/*
 * Draws each galaxy sector as one particle of the attached ParticleSystem, placed at the sector's
 * position scaled by Size around this object, red for faction 2 and white otherwise. Start caches
 * the ParticleSystem. Update rebuilds the whole particle set at most once per five seconds, and
 * only when the galaxy exists and its sector count differs from the last build.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLWDParticleSystem : MonoBehaviour
{
	public PLWDParticleSystem()
	{
	}

	private void Start()
	{
		this.System = base.GetComponent<ParticleSystem>();
	}

	private void Update()
	{
		if (Time.time - this.LastSetupTime <= 5f)
		{
			return;
		}
		if (PLGlobal.Instance.Galaxy == null)
		{
			return;
		}
		if (PLGlobal.Instance.Galaxy.AllSectorInfos.Count == this.LastSetupSectorCount)
		{
			return;
		}
		this.LastSetupTime = Time.time;
		this.LastSetupSectorCount = PLGlobal.Instance.Galaxy.AllSectorInfos.Count;
		// The particle limit is set to the sector count so that every particle passed to
		// SetParticles fits.
		this.System.maxParticles = PLGlobal.Instance.Galaxy.AllSectorInfos.Count;
		List<ParticleSystem.Particle> list = new List<ParticleSystem.Particle>();
		foreach (PLSectorInfo plsectorInfo in PLGlobal.Instance.Galaxy.AllSectorInfos.Values)
		{
			ParticleSystem.Particle item = default(ParticleSystem.Particle);
			if (plsectorInfo.MySPI.Faction == 2)
			{
				item.color = Color.red;
			}
			else
			{
				item.color = Color.white;
			}
			item.size = 0.35f;
			// Sector y and z are swapped and then scaled: sector (1, 2, 3) with Size 5 lands at
			// offset (5, 15, 10) from this object.
			item.position = base.transform.position + new Vector3(plsectorInfo.Position.x, plsectorInfo.Position.z, plsectorInfo.Position.y) * this.Size;
			item.remainingLifetime = 10f;
			list.Add(item);
		}
		this.System.SetParticles(list.ToArray(), list.Count);
	}

	public float LastSetupTime;

	private int LastSetupSectorCount;

	private ParticleSystem System;

	public float Size = 5f;
}
