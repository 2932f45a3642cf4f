/*
 * Fades an explosion's lens flare and light every frame and destroys the object after MaxLifetime
 * seconds; SFXName, if set, is posted once on start.
 */
using UnityEngine;

public class PLExplosion : MonoBehaviour
{
	public float MaxLifetime = 3f;

	public float FadeSpeed = 1f;

	private float Lifetime;

	public string SFXName;

	private LensFlare MyLensFlare;

	private Light MyLight;

	private void Start()
	{
		MyLensFlare = GetComponent<LensFlare>();
		MyLight = GetComponent<Light>();
		if (SFXName != string.Empty)
		{
			PLMusic.PostEvent(SFXName, base.gameObject);
		}
	}

	private void Update()
	{
		Lifetime += Time.deltaTime;
		if (MyLensFlare != null)
		{
			// Falls by FadeSpeed per second, so a brightness of 3 at speed 1 reaches zero after 3
			// seconds.
			MyLensFlare.brightness -= Time.deltaTime * FadeSpeed;
		}
		if (MyLight != null)
		{
			MyLight.intensity -= Time.deltaTime * FadeSpeed;
		}
		if (Lifetime > MaxLifetime)
		{
			Object.Destroy(base.gameObject);
		}
	}
}
