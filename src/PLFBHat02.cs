/*
 * Keeps a hat's particle effects in step with the pawn wearing it. Each frame it emits the trail
 * only while the owner sprints and moves, copies the parent's render layer onto the hat and both
 * particle objects, and mirrors the parent renderer's shadow mode.
 */
using UnityEngine;

public class PLFBHat02 : MonoBehaviour
{
	private PLPawn MyOwner;

	public ParticleSystem MyPS;

	public ParticleSystem MyPassivePS;

	private ParticleSystem.EmissionModule MyPS_Emm;

	private Renderer MyRenderer;

	private Renderer MyParentRenderer;

	private void Start()
	{
		MyOwner = GetComponentInParent<PLPawn>();
		MyRenderer = GetComponent<Renderer>();
		if (base.transform.parent != null)
		{
			MyParentRenderer = base.transform.parent.GetComponent<Renderer>();
		}
		// An EmissionModule is a handle to the system's module, so setting enabled on this cached
		// copy affects MyPS.
		MyPS_Emm = MyPS.emission;
	}

	private void Update()
	{
		if (!(MyOwner != null))
		{
			return;
		}
		// A squared magnitude above 0.1 means a smoothed movement magnitude above about 0.32.
		MyPS_Emm.enabled = MyOwner.IsSprinting && MyOwner.DeltaPositionSmoothFast.sqrMagnitude > 0.1f;
		if (base.transform.parent != null)
		{
			base.gameObject.layer = base.transform.parent.gameObject.layer;
			MyPS.gameObject.layer = base.transform.parent.gameObject.layer;
			MyPassivePS.gameObject.layer = base.transform.parent.gameObject.layer;
		}
		if (MyParentRenderer != null && MyRenderer != null)
		{
			MyRenderer.shadowCastingMode = MyParentRenderer.shadowCastingMode;
		}
	}
}
