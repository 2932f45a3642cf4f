/*
 * A blocking point: OnHit bursts 50 explosion particles, and for the next 10 s its collider, its
 * other particle systems and its renderers are off. Update reapplies that state every frame.
 */
using System.Collections.Generic;
using UnityEngine;
public class PLMatrixPoint : MonoBehaviour
{
	public ParticleSystem ExplosionPS;

	private List<ParticleSystem> PSs = new List<ParticleSystem>();
	private List<Renderer> Renderers = new List<Renderer>();

	public float LastHitTime;

	private SphereCollider Collider;

	private void Start()
	{
		// Negative infinity makes the point active from the start, since the elapsed time always
		// exceeds 10.
		this.LastHitTime = float.NegativeInfinity;
		this.Renderers.AddRange(GetComponentsInChildren<Renderer>());
		this.PSs.AddRange(GetComponentsInChildren<ParticleSystem>());
		this.Collider = GetComponent<SphereCollider>();

		// The explosion system and its renderer are excluded from the toggled lists so they stay
		// visible while the rest is hidden.
		this.PSs.Remove(this.ExplosionPS);
		this.Renderers.Remove(this.ExplosionPS.GetComponent<Renderer>());
	}

	public bool IsActiveAndBlocking()
	{
		return (Time.time - this.LastHitTime) > 10f;
	}

	private void Update()
	{
		this.Collider.enabled = this.IsActiveAndBlocking();
		foreach (ParticleSystem ps in this.PSs)
		{
			ps.gameObject.SetActive(this.IsActiveAndBlocking());
		}
		foreach (Renderer renderer in this.Renderers)
		{
			renderer.enabled = this.IsActiveAndBlocking();
		}
	}

	public void OnHit()
	{
		this.LastHitTime = Time.time;
		this.ExplosionPS.Emit(50);
	}
}
