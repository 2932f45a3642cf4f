/*
 * Plays a one-second energy-sphere blast. Init sizes and starts the billboard and flash particles
 * from the charge level. Each frame Update grows the mesh toward ChargeLevel times MaxRange while
 * fading its blue tint to transparent, and destroys the object once a second has passed.
 */
using UnityEngine;

public class PLEnergySphereExplosion : MonoBehaviour
{
	public GameObject Billboard;

	public GameObject Flash;

	public GameObject Mesh;

	private Color ExplosionMeshColor;

	public float ChargeLevel;

	public float MaxRange;

	private float Lifetime;

	public void Init(float inChargeLevel, float inMaxRange)
	{
		ChargeLevel = inChargeLevel;
		MaxRange = inMaxRange;
		// Particle size scales linearly with charge, so a charge of 0.5 gives a start size of 200.
		Billboard.GetComponent<ParticleSystem>().startSize = 400f * ChargeLevel;
		Billboard.GetComponent<ParticleSystem>().Play();
		Flash.GetComponent<ParticleSystem>().startSize = 400f * ChargeLevel;
		Flash.GetComponent<ParticleSystem>().Play();
	}

	private void Update()
	{
		Lifetime += Time.deltaTime;
		// With ChargeLevel 0.5 and MaxRange 1000 the target is 500, so at Lifetime 0.5 the scale
		// lerps from 0.1 to about 250.
		float num = ChargeLevel * MaxRange;
		float num2 = Mathf.Clamp01(Lifetime);
		float num3 = Mathf.Lerp(0.1f, num, num2);
		Mesh.transform.localScale = new Vector3(num3, num3, num3);
		if (Lifetime > 1f)
		{
			Object.Destroy(base.gameObject);
		}
		ExplosionMeshColor = Color.Lerp(new Color(0f, 0f, 1f, 1f), new Color(0f, 0f, 1f, 0f), num2);
		Mesh.GetComponent<Renderer>().material.SetColor("_TintColor", ExplosionMeshColor);
	}
}
