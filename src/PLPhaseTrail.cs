/*
 * Moves this object from StartPos to End over one second of lifetime, then stops particle
 * emission. At Start, the particle systems on this object and its children replace any assigned
 * ones.
 */
using UnityEngine;

public class PLPhaseTrail : MonoBehaviour
{
	public ParticleSystem[] MyPSs;

	public Vector3 StartPos;

	public Transform End;

	private float Lifetime;

	private void Start()
	{
		this.MyPSs = base.GetComponentsInChildren<ParticleSystem>();
	}

	private void Update()
	{
		this.Lifetime += Time.deltaTime;
		// Lifetime clamped to 0–1 serves as both the lerp fraction and the emission cutoff.
		float num = Mathf.Clamp01(this.Lifetime);
		foreach (ParticleSystem particleSystem in this.MyPSs)
		{
			particleSystem.enableEmission = (num < 1f);
		}
		if (this.End != null)
		{
			base.transform.position = Vector3.Lerp(this.StartPos, this.End.position, num);
		}
	}
}
