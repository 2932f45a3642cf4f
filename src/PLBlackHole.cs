/*
 * Spawns asteroids from a seeded random sequence and pulls them toward this object, destroying
 * them on arrival. Each physics step it also pulls every ship that is not in warp and damages a
 * ship in range, at most once per second across all ships.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLBlackHole : MonoBehaviour
{
	private PLRand rand;

	private float LastDamageTime = float.MinValue;

	private float LastAsteroidTime = float.MinValue;

	private List<Rigidbody> AsteroidRBs = new List<Rigidbody>();

	private void Start()
	{
		// The seed depends only on galaxy seed and hub, so those give the same sequence; seed 7
		// and hub 2 give 170.
		rand = new PLRand(PLServer.Instance.GalaxySeed * 10 + PLServer.Instance.GetCurrentHubID() * 50);
	}

	private void Update()
	{
		if (Time.time - LastAsteroidTime > 0.75f)
		{
			LastAsteroidTime = Time.time;
			// Each coordinate lies in [-1, 1); the normalized vector puts the asteroid 8600 units
			// from the world origin, and the same vector gives its rotation.
			float x = (float)(rand.NextDouble() * 2.0) - 1f;
			float y = (float)(rand.NextDouble() * 2.0) - 1f;
			float z = (float)(rand.NextDouble() * 2.0) - 1f;
			GameObject asteroid = UnityEngine.Object.Instantiate(PLGlobal.Instance.AsteroidPrefabs[rand.Next(PLGlobal.Instance.AsteroidPrefabs.Length)], new Vector3(x, y, z).normalized * 8600f, Quaternion.Euler(new Vector3(x, y, z) * 360f));
			AsteroidRBs.Add(asteroid.GetComponent<Rigidbody>());
		}
	}

	private void FixedUpdate()
	{
		if (PLEncounterManager.Instance.GetCPEI() == null)
		{
			return;
		}
		// Removals are collected first because changing AsteroidRBs during its own foreach would
		// throw.
		List<Rigidbody> list = new List<Rigidbody>();
		foreach (Rigidbody asteroidRB in AsteroidRBs)
		{
			Vector3 direction = (base.transform.position - asteroidRB.transform.position).normalized;
			asteroidRB.AddForce(direction * 29550f);
			float distance = (base.transform.position - asteroidRB.transform.position).magnitude;
			if (distance < 200f)
			{
				list.Add(asteroidRB);
			}
		}
		foreach (Rigidbody item in list)
		{
			AsteroidRBs.Remove(item);
			UnityEngine.Object.Destroy(item.gameObject);
		}
		foreach (PLShipInfoBase ship in PLEncounterManager.Instance.AllShips.Values)
		{
			if (ship != null && !ship.InWarp && !(ship.ExteriorRigidbody == null))
			{
				Vector3 direction = (base.transform.position - ship.Exterior.transform.position).normalized;
				// Pull strength is 300 times the seconds since warp, clamped to 1000..30000; 10 s
				// gives 3000, and the cap is reached at 100 s.
				ship.ExteriorRigidbody.AddForce(direction * Mathf.Clamp(300f * ship.MyShipControl.TimeSinceWarp, 1000f, 30000f));
				float distance = (base.transform.position - ship.Exterior.transform.position).magnitude;
				float damageRange = 9000f;
				if (distance < damageRange && Time.time - LastDamageTime > 1f)
				{
					LastDamageTime = Time.time;
					// At 4500 units the ratio is 0.5, giving 0.5^1.65 × 260 ≈ 83; hits only land
					// inside about 7100 units, where the damage exceeds 20.
					float damage = Mathf.Pow((damageRange - distance) / damageRange, 1.65f) * 260f;
					if (damage > 20f)
					{
						ship.TakeDamage(damage, false, EDamageType.E_BEAM, UnityEngine.Random.Range(0f, 1f), -1, null, -1);
					}
					// Inside 350 units a flat 1600 is added on top.
					if (distance < 350f)
					{
						ship.TakeDamage(1600f, false, EDamageType.E_BEAM, UnityEngine.Random.Range(0f, 1f), -1, null, -1);
					}
				}
			}
		}
	}
}
