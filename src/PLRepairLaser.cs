/*
 * Aims a repair depot's beam at random points on the depot's target ship and fades it between
 * shots. Update eases each visual value toward its target. While MyDepot has a TargetShip, it
 * periodically raycasts the ship's exterior mesh for a new point kept in ship-local space, and
 * with no ship it drives alpha and size to zero. Last, it orients the object and stretches the
 * beam and end light to that point. Start caches the lights and renderer, so BeamEnd and Beam must
 * be assigned before it runs.
 */
using System;
using UnityEngine;

public class PLRepairLaser : MonoBehaviour
{
	private void Start()
	{
		// Lifetime is the laser's own clock: it starts up to 2 seconds off and runs at 0.8 to 1.2
		// times real speed.
		this.Lifetime += UnityEngine.Random.Range(-2f, 2f);
		this.MyLight = base.GetComponent<Light>();
		this.MyBeamLight = this.BeamEnd.GetComponent<Light>();
		this.BeamRenderer = this.Beam.GetComponent<Renderer>();
	}

	private void Update()
	{
		this.Lifetime += Time.deltaTime * UnityEngine.Random.Range(0.8f, 1.2f);
		this.CurrentTrackingDelay = Mathf.Lerp(this.CurrentTrackingDelay, this.TargetTrackingDelay, Time.deltaTime * 4f);
		this.TargetAlphaLerped = Mathf.Lerp(this.TargetAlphaLerped, this.TargetAlpha, Time.deltaTime * 3f);
		this.CurrentAlpha = Mathf.Lerp(this.CurrentAlpha, this.TargetAlphaLerped, Time.deltaTime * 3f) + UnityEngine.Random.Range(0f, 0.1f);
		this.TargetSizeLerped = Mathf.Lerp(this.TargetSizeLerped, this.TargetSize, Time.deltaTime * 4f);
		this.CurrentSize = Mathf.Lerp(this.CurrentSize, this.TargetSizeLerped, Time.deltaTime * 4f);
		this.CurrentTime = Mathf.Lerp(this.CurrentTime, this.TargetTime, Time.deltaTime * 3f);
		this.CurrentLaserColor = Color.Lerp(this.CurrentLaserColor, this.TargetLaserColor, Time.deltaTime * 2f);
		float num = 1f;
		// This is 1 right after a shot and falls to 0 half a second of Lifetime later, so 0.25
		// after a shot it is 0.5. It scales both lights and the beam.
		num = Mathf.Clamp01(1f - (this.Lifetime - this.LastTrackingTime) * 2f);
		if (this.MyLight != null)
		{
			this.MyLight.intensity = this.CurrentSize * 20f * num;
			this.MyLight.range = this.CurrentSize * 40f * num;
			this.MyLight.color = this.CurrentLaserColor;
		}
		if (this.MyBeamLight != null)
		{
			this.MyBeamLight.intensity = this.CurrentSize * 10f * num;
			this.MyBeamLight.range = this.CurrentSize * 40f * num;
			this.MyBeamLight.color = this.CurrentLaserColor;
		}
		if (this.MyDepot != null && this.MyDepot.TargetShip != null)
		{
			Vector3 normalized = (this.MyDepot.TargetShip.Exterior.transform.position - base.transform.position).normalized;
			// With no point yet, the shot is immediate; otherwise it waits CurrentTrackingDelay,
			// but never less than 0.25.
			if (this.Lifetime - this.LastTrackingTime > Mathf.Max(0.25f, this.CurrentTrackingDelay) || this.TargetShipLocalTrackingPosition == Vector3.zero)
			{
				Ray ray = new Ray(base.transform.position, normalized + UnityEngine.Random.onUnitSphere * 0.025f);
				RaycastHit raycastHit = default(RaycastHit);
				if (this.MyDepot.TargetShip.GetExteriorMeshCollider().Raycast(ray, out raycastHit, 2500f))
				{
					// The point is lifted 1 unit off the surface and stored in ship-local space,
					// so the aim follows the moving ship. On a miss the old point stays, yet the
					// sound and timer still run.
					this.TargetShipLocalTrackingPosition = this.MyDepot.TargetShip.Exterior.transform.InverseTransformPoint(raycastHit.point + raycastHit.normal * 1f);
				}
				PLMusic.PostEvent("play_station_repair_beam_shoot", base.gameObject);
				this.LastTrackingTime = this.Lifetime + UnityEngine.Random.Range(-0.05f, 0.05f);
			}
			this.TargetLaserColor = new Color(0.2f, 0.2f, 1.5f);
			this.TargetTrackingDelay = 1f + UnityEngine.Random.Range(-0.5f, 0.5f);
			this.TargetAlpha = 0.025f;
			this.TargetSize = 0.1f;
			this.TargetPosWorld = this.MyDepot.TargetShip.Exterior.transform.TransformPoint(this.TargetShipLocalTrackingPosition);
			this.ToTargetPos = this.TargetPosWorld - base.transform.position;
			this.Dist = this.ToTargetPos.magnitude;
			this.ToTargetPos.Normalize();
			// Integer Range excludes 43, so this is a 1 in 43 chance per frame.
			if (UnityEngine.Random.Range(0, 43) == 42)
			{
				if (!this.BeamRoot.activeSelf)
				{
					this.BeamRoot.SetActive(true);
				}
				if (!this.BeamEnd.activeSelf)
				{
					this.BeamEnd.SetActive(true);
				}
			}
		}
		else
		{
			this.TargetAlpha = 0f;
			this.TargetSize = 0f;
			this.TargetTrackingDelay = 0.5f;
			if (UnityEngine.Random.Range(0, 43) == 42)
			{
				if (this.BeamRoot.activeSelf)
				{
					this.BeamRoot.SetActive(false);
				}
				if (this.BeamEnd.activeSelf)
				{
					this.BeamEnd.SetActive(false);
				}
			}
		}
		// Dist stays 0 until a first target is computed, so nothing is placed before then. Once
		// the ship is lost, the last distance remains while the beam fades.
		if (this.Dist != 0f)
		{
			base.transform.rotation = Quaternion.LookRotation(this.ToTargetPos);
			this.BeamRoot.transform.localPosition = new Vector3(0f, 0f, this.Dist * 0.5f);
			this.Beam.transform.localScale = new Vector3(this.CurrentSize * num, this.Dist * 0.5f, this.CurrentSize * num);
			this.BeamEnd.transform.position = this.TargetPosWorld;
			this.BeamRenderer.material.SetColor("_Color", this.CurrentLaserColor * this.CurrentAlpha * num);
			this.BeamRenderer.material.SetFloat("_TimeSinceShot", this.CurrentTime);
		}
	}

	public GameObject BeamEnd;

	public GameObject BeamRoot;

	public GameObject Beam;

	public Renderer BeamRenderer;

	public PLRepairDepot MyDepot;

	public float CurrentAlpha;

	public float TargetAlpha;

	public float TargetAlphaLerped;

	public float CurrentSize;

	public float TargetSize;

	public float TargetSizeLerped;

	public float TargetTime;

	public float CurrentTime;

	public float TargetTrackingDelay = 1f;

	public float CurrentTrackingDelay;

	private Vector3 TargetShipLocalTrackingPosition;

	private Vector3 TargetPosWorld = Vector3.zero;

	private Vector3 ToTargetPos = Vector3.zero;

	private float Dist;

	private float LastTrackingTime;

	private Color TargetLaserColor;

	public Color CurrentLaserColor;

	private float Lifetime;

	private Light MyLight;

	private Light MyBeamLight;
}
