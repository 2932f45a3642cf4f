/*
 * Animates the reactor core's light, particles and radiation from the ship's reactor stats. Start
 * attaches an ambient sound chosen by ship type and a radiation point, reusing one if present.
 * Each frame, Update eases a smoothed usage value toward the reactor's total usage, or toward zero
 * during a core eject or when there is no reactor. That value, plus the ratio of current to
 * maximum temperature and the core instability, sets light intensity, emission rates, colours and
 * sizes.
 */
using UnityEngine;

public class PLReactorInstance : MonoBehaviour
{
	public PLShipInfo MyShipInfo;

	public Light MyLight;

	public ParticleSystem CenterParticles;

	public ParticleSystem WhiteParticles;

	public ParticleSystem FlareParticles;

	public ParticleSystem FlareAltParticles;

	public ParticleSystem VerticalFlareParticles;

	private float SmoothTotalUsagePercent;

	private float SmoothRandomOffset;

	public Vector3 LightMeltdownStart;

	public Vector3 LightMeltdownEnd;

	private PLAmbientSFXControl AmbientSFX;

	private PLRadiationPoint RadPoint;

	private void Start()
	{
		AmbientSFX = base.gameObject.AddComponent<PLAmbientSFXControl>();
		if (MyShipInfo != null)
		{
			switch (MyShipInfo.ShipTypeID)
			{
			default:
				AmbientSFX.Event = "ship_generic_internal_ambience_engineering_reactor";
				break;
			case EShipType.E_STARGAZER:
				AmbientSFX.Event = "ship_stargazer_interior_ambience_reactor";
				break;
			}
		}
		else
		{
			AmbientSFX.Event = "ship_generic_internal_ambience_engineering_reactor";
		}
		if (base.gameObject.GetComponent<PLRadiationPoint>() != null)
		{
			RadPoint = base.gameObject.GetComponent<PLRadiationPoint>();
			return;
		}
		RadPoint = base.gameObject.AddComponent<PLRadiationPoint>();
		// The 18 unit range is applied only to a newly added point. An existing one keeps its own
		// settings.
		RadPoint.RaditationRange = 18f;
	}

	private void Update()
	{
		// The offset drifts slowly toward a fresh value in -2 to 2 each frame and adds a small
		// flicker of up to about ±0.1 to the usage value.
		SmoothRandomOffset = Mathf.Lerp(SmoothRandomOffset, Random.Range(-2f, 2f), Time.deltaTime * 0.5f);
		float num = 0f;
		// The temperature ratio stays 0 when the maximum is 0, which avoids a division by zero.
		if (MyShipInfo != null && MyShipInfo.MyStats.ReactorTempMax != 0f)
		{
			num = Mathf.Clamp01(MyShipInfo.MyStats.ReactorTempCurrent / MyShipInfo.MyStats.ReactorTempMax);
		}
		// Radiation is cleared every frame and is only raised in the normal-reactor branch below.
		RadPoint.RadScale = 0f;
		if (MyShipInfo != null && PLServer.Instance != null)
		{
			// SmoothTotalUsagePercent is only updated inside this block. Without a light, the
			// particle code keeps using the last value, which starts at 0.
			if (MyLight != null)
			{
				PLReactor myReactor = MyShipInfo.MyReactor;
				if (MyShipInfo.IsReactorInMeltdown() && PLGlobal.WithinTimeLimit(PLServer.Instance.GetEstimatedServerMs(), MyShipInfo.ReactorLastCoreEjectServerTime, 5000))
				{
					// Example: 1.5 s after the eject, num2 / 3 = 0.5, so the light sits halfway
					// between LightMeltdownStart and LightMeltdownEnd.
					float num2 = (PLServer.Instance.GetEstimatedServerMs() - MyShipInfo.ReactorLastCoreEjectServerTime) * 0.001f;
					MyLight.transform.localPosition = Vector3.Lerp(LightMeltdownStart, LightMeltdownEnd, Mathf.Clamp01(num2 / 3f)) + Random.onUnitSphere * 0.01f * MyShipInfo.CoreInstability;
					SmoothTotalUsagePercent = Mathf.Lerp(SmoothTotalUsagePercent, 0f, Time.deltaTime * 0.5f);
				}
				else if (myReactor != null)
				{
					MyLight.transform.localPosition = LightMeltdownStart + Random.onUnitSphere * 0.01f * MyShipInfo.CoreInstability;
					// Only heat above the maximum counts. Example: 0.3 degrees over gives 0.03,
					// and 0.65 or more over hits the 0.065 cap.
					RadPoint.RadScale = Mathf.Clamp(Mathf.Clamp(MyShipInfo.MyStats.ReactorTempCurrent - MyShipInfo.MyStats.ReactorTempMax, 0f, float.MaxValue) * 0.1f, 0f, 0.065f);
					SmoothTotalUsagePercent = Mathf.Lerp(SmoothTotalUsagePercent, MyShipInfo.MyStats.ReactorTotalUsagePercent, Time.deltaTime * 4f) + SmoothRandomOffset * 0.05f;
				}
				else
				{
					SmoothTotalUsagePercent = Mathf.Lerp(SmoothTotalUsagePercent, 0f, Time.deltaTime * 4f) + SmoothRandomOffset * 0.05f;
				}
				// Example: a usage of 1 gives intensity 8, and 0.5 gives 0.5^1.2 * 8 ≈ 3.48.
				MyLight.intensity = Mathf.Pow(Mathf.Clamp01(SmoothTotalUsagePercent), 1.2f) * 8f;
			}
			if (WhiteParticles != null)
			{
				// Instability 0 leaves the particles white, and instability 1 turns them pure red.
				float num3 = 1f - Mathf.Clamp01(MyShipInfo.CoreInstability);
				WhiteParticles.startColor = new Color(1f, num3, num3);
				WhiteParticles.emissionRate = Mathf.Clamp01(SmoothTotalUsagePercent) * 150f;
			}
			if (FlareParticles != null)
			{
				// The flares only grow above 20% usage. Example: at 0.7, emission is 5 + 0.5 * 8 =
				// 9 and size is 7.
				FlareParticles.emissionRate = 5f + Mathf.Clamp01(SmoothTotalUsagePercent - 0.2f) * 8f;
				FlareParticles.startColor = new Color(1f, 1f, 1f, Mathf.Clamp01(SmoothTotalUsagePercent - 0.2f) * 0.2f);
				FlareParticles.startSize = Mathf.Clamp01(SmoothTotalUsagePercent - 0.2f) * 14f;
			}
			if (FlareAltParticles != null)
			{
				FlareAltParticles.emissionRate = 5f + Mathf.Clamp01(SmoothTotalUsagePercent - 0.2f) * 4f;
				FlareAltParticles.startColor = new Color(1f, 1f, 1f, Mathf.Clamp01(SmoothTotalUsagePercent - 0.2f) * 0.35f);
				FlareAltParticles.startSize = Mathf.Clamp01(SmoothTotalUsagePercent - 0.2f) * 18f;
			}
			if (VerticalFlareParticles != null)
			{
				// The vertical flares wait for 50% usage. Example: at 0.7, emission is 7.4 and
				// size is 2.4.
				VerticalFlareParticles.emissionRate = 5f + Mathf.Clamp01(SmoothTotalUsagePercent - 0.5f) * 12f;
				VerticalFlareParticles.startColor = new Color(1f, 1f, 1f, Mathf.Clamp01(SmoothTotalUsagePercent - 0.5f) * 0.3f);
				VerticalFlareParticles.startSize = Mathf.Clamp01(SmoothTotalUsagePercent - 0.5f) * 12f;
			}
			if (CenterParticles != null)
			{
				// Red rises with the square of the temperature ratio, so the core reddens mostly
				// near the maximum.
				CenterParticles.startColor = new Color(Mathf.Pow(num, 2f), 0f, 0f, SmoothTotalUsagePercent + 0.2f);
				CenterParticles.emissionRate = 50f + Mathf.Clamp01(SmoothTotalUsagePercent - 0.2f) * 150f;
				CenterParticles.startSize = 0.15f + SmoothTotalUsagePercent * 0.2f;
			}
		}
	}
}
