/*
 * Hovering crystal pawn that pulses its colour and lights and re-picks its hover point about once
 * a second from a downward raycast. Once armed, it blows up after 5 seconds or on any collision.
 * Detonation spawns the explosion and shrinks the model, and the object is destroyed a second
 * later.
 */
using System.Collections;
using UnityEngine;

public class PLCrystalEntity : PLPawnBase
{
	public Color DarkColor;

	public Color BrightColor;

	public Color DarkEmissionColor;

	public Color BrightEmissionColor;

	public Light[] MyLights;

	public Transform BottomRaycasterTransform;

	public GameObject ExplosionPrefab;


	private PLPawn TargetPawn;
	private float LastTargetPosUpdate;
	private float[] LightIntensitysOriginal;
	private Renderer MyRenderer;
	private bool IsArmed;
	private Color LerpedMainColor;
	private Color LerpedEmissiveColor;
	private float ArmedTime;
	private bool Detonated;

	protected override void Update()
	{
		base.Update();
		if (!Detonated)
		{
			// The random 0.9 to 1 s threshold staggers updates; the new target sits 5 units above
			// ground found within 50 units below.
			if (Time.time - LastTargetPosUpdate > Random.Range(0.9f, 1f))
			{
				LastTargetPosUpdate = Time.time;
				RaycastHit hit;
				if (Physics.Raycast(new Ray(BottomRaycasterTransform.position, -Vector3.up), out hit, 50f, -2147482624))
				{
					TargetPos = hit.point + Vector3.up * 5f;
				}
			}
			if (IsArmed)
			{
				ArmedTime += Time.deltaTime;
				if (ArmedTime > 5f)
				{
					Detonate();
				}
			}
			if (MyRenderer != null)
			{
				Color mainColor;
				Color emissiveColor;
				if (IsArmed)
				{
					mainColor = Color.black;
					// Armed pulse: red between 66% and full at 28 rad/s, about 0.22 s per cycle,
					// while the unarmed colours swing about every 9.4 s.
					emissiveColor = Color.Lerp(Color.red * 0.66f, Color.red, 0.5f + 0.5f * Mathf.Sin(Time.time * 28f));
				}
				else
				{
					mainColor = Color.Lerp(DarkColor, BrightColor, 0.5f + Mathf.Sin(Time.time * 0.67f) * 0.5f);
					emissiveColor = Color.Lerp(DarkEmissionColor, BrightEmissionColor, 0.5f + Mathf.Sin(Time.time * 0.67f) * 0.5f);
				}
				// Colours ease at rate 3 per second from default transparent black, so the crystal
				// fades in and changes state smoothly.
				LerpedMainColor = Color.Lerp(LerpedMainColor, mainColor, Time.deltaTime * 3f);
				LerpedEmissiveColor = Color.Lerp(LerpedEmissiveColor, emissiveColor, Time.deltaTime * 3f);
				MyRenderer.material.SetColor("_Color", LerpedMainColor);
				MyRenderer.material.SetColor("_EmissionColor", LerpedEmissiveColor * LerpedEmissiveColor.a * 4f);
			}
			int index = 0;
			Light[] myLights = MyLights;
			foreach (Light light in myLights)
			{
				light.color = LerpedEmissiveColor * LerpedEmissiveColor.a * 4f;
				// Relies on Start having sized LightIntensitysOriginal to match MyLights.
				light.intensity = LightIntensitysOriginal[index] * LerpedEmissiveColor.grayscale * LerpedEmissiveColor.a * 3f;
				index++;
			}
		}
		else
		{
			// The blend factor is at least 0.6 per frame, so at 60 fps each frame keeps 40% of the
			// scale.
			_transform.localScale = Vector3.Lerp(_transform.localScale, Vector3.zero, Mathf.Max(0.05f, Time.deltaTime) * 12f);
		}
	}

	private void Detonate()
	{
		// This guard makes the explosion and the destroy happen once, even if both the timer and a
		// collision trigger them.
		if (!Detonated)
		{
			Detonated = true;
			StartCoroutine(AnimateAndDestroy());
			Object.Instantiate(ExplosionPrefab, _transform.position, _transform.rotation);
		}
	}

	private IEnumerator AnimateAndDestroy()
	{
		yield return new WaitForSeconds(1f);
		Object.Destroy(base.gameObject);
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (IsArmed)
		{
			Detonate();
		}
	}

	private void FixedUpdate()
	{
	}

	protected override void Start()
	{
		base.Start();
		TargetPos = _transform.position;
		LightIntensitysOriginal = new float[MyLights.Length];
		int index = 0;
		Light[] myLights = MyLights;
		foreach (Light light in myLights)
		{
			LightIntensitysOriginal[index] = light.intensity;
			index++;
		}
		MyRenderer = GetComponent<Renderer>();
	}
}
