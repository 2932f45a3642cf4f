/*
 * Each frame, the dust particles emit only while the linked reward is not yet acquired.
 */
using UnityEngine;

public class PLAlienPuzzle : MonoBehaviour
{
	public PLSpaceCustomReward Reward;

	public ParticleSystem PSDust;

	private void Update()
	{
		if (Reward != null)
		{
			ParticleSystem.EmissionModule emission = PSDust.emission;
			emission.enabled = !Reward.Acquired;
		}
	}
}
