/*
 * Drives one pawn's exosuit visuals and helmet HUD each frame. Update reads the pawn's atmosphere
 * to refresh a throttled temperature readout and a flashing hazard banner. Whether this is the
 * viewed pawn in first person decides which helmet parts, shadows and UI show. It then copies the
 * body mesh's render layer onto the suit parts and sways the interior helmet with look motion and
 * field of view. Start caches the helmet rest position and the glass materials that Update tints.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using UnityEngine.XR;

public class PLExosuit : MonoBehaviour
{
	public SkinnedMeshRenderer SkinnedMeshRenderer;

	public MeshRenderer ExteriorHelmet;

	public MeshRenderer InteriorHelmet;

	public MeshRenderer InteriorHelmetGlass;

	public MeshRenderer ExteriorPack;

	public Transform InteriorHelmetTransform;

	public PLPawn MyPawn;

	/// <summary>
	/// Captured once in Start, so the field-of-view offset in Update is added to a fixed base and
	/// does not accumulate.
	/// </summary>
	private Vector3 InitialInteriorHelmetLocalPos;

	private Material InteriorHelmetGlassMat;

	private Material ExteriorHelmetGlassMat;

	public Canvas HelmetUI;

	public Image TempBG;

	public Text TemperatureText;

	public Image OtherBG;

	public Text OtherText;

	private bool PlayedSFX;

	private float LastUpdateUITime;

	private void Start()
	{
		if (InteriorHelmet != null)
		{
			InitialInteriorHelmetLocalPos = InteriorHelmet.transform.localPosition;
			InteriorHelmetGlassMat = InteriorHelmetGlass.material;
		}
		if (ExteriorHelmet != null)
		{
			ExteriorHelmetGlassMat = ExteriorHelmet.materials[3];
		}
	}

	private void Update()
	{
		if (MyPawn != null && MyPawn.GetPlayer() != null)
		{
			AtmoSettings atmoSettings = MyPawn.GetAtmoSettings(false);
			float atmoTemperature = atmoSettings.Temperature;
			bool acidic = atmoSettings.Acidic;
			// The text refreshes at most once every half second, while the hazard banner below
			// updates every frame.
			if (Time.time - LastUpdateUITime > 0.5f && TemperatureText != null)
			{
				LastUpdateUITime = Time.time;
				TemperatureText.text = "Темп" + PLGlobal.GetTempStringFromTemp(atmoTemperature);
				// Color.Lerp clamps its factor, so a temperature of 0 or below gives pure red and
				// 1 or above gives black.
				TempBG.color = Color.Lerp(Color.red, Color.black, atmoTemperature);
			}
			if (OtherText != null)
			{
				// Only one warning shows, in priority order acid, no oxygen, high temperature, low
				// temperature, and the banner hides only when none apply.
				if (acidic)
				{
					if (!OtherBG.gameObject.activeSelf)
					{
						OtherBG.gameObject.SetActive(true);
					}
					OtherText.text = "Кислотно";
					// Time.time % 1 ramps from 0 to 1 each second, so the banner pulses from red
					// to black once per second.
					OtherBG.color = Color.Lerp(Color.red, Color.black, Time.time % 1f);
				}
				else if (!atmoSettings.Oxygen || (MyPawn.CurrentShip != null && MyPawn.CurrentShip.MyStats.OxygenLevel <= 0f))
				{
					if (!OtherBG.gameObject.activeSelf)
					{
						OtherBG.gameObject.SetActive(true);
					}
					OtherText.text = "Нет кислорода";
					OtherBG.color = Color.Lerp(Color.red, Color.black, Time.time % 1f);
				}
				else if (atmoTemperature > 2f)
				{
					if (!OtherBG.gameObject.activeSelf)
					{
						OtherBG.gameObject.SetActive(true);
					}
					OtherText.text = "Выс.темп";
					OtherBG.color = Color.Lerp(Color.red, Color.black, Time.time % 1f);
				}
				else if (atmoTemperature < 0f)
				{
					if (!OtherBG.gameObject.activeSelf)
					{
						OtherBG.gameObject.SetActive(true);
					}
					OtherText.text = "Низк.темп";
					OtherBG.color = Color.Lerp(Color.red, Color.black, Time.time % 1f);
				}
				else if (OtherBG.gameObject.activeSelf)
				{
					OtherBG.gameObject.SetActive(false);
				}
			}
			// True only for the locally viewed pawn in first-person view; it selects the
			// shadow-only exterior helmet and turns on the helmet UI.
			bool flag = MyPawn == PLNetworkManager.Instance.ViewedPawn && !PLNetworkManager.Instance.ViewedPawn.ExteriorViewActive();
			if (MyPawn.GetExosuitIsActive() && InteriorHelmetTransform != null)
			{
				InteriorHelmetTransform.localPosition = Vector3.zero;
				InteriorHelmetTransform.localRotation = Quaternion.identity;
				InteriorHelmetTransform.localScale = Vector3.one;
				if (ExteriorHelmet != null)
				{
					if (!flag)
					{
						ExteriorHelmet.shadowCastingMode = ShadowCastingMode.On;
					}
					else
					{
						// In first person the exterior helmet still casts its shadow but is not
						// drawn, so it does not block the camera.
						ExteriorHelmet.shadowCastingMode = ShadowCastingMode.ShadowsOnly;
					}
					ExteriorHelmet.receiveShadows = false;
					if (!ExteriorHelmet.gameObject.activeSelf)
					{
						ExteriorHelmet.gameObject.SetActive(true);
					}
				}
			}
			else if (ExteriorHelmet != null && ExteriorHelmet.gameObject.activeSelf)
			{
				ExteriorHelmet.gameObject.SetActive(false);
			}
			if (HelmetUI != null && HelmetUI.gameObject.activeSelf != flag)
			{
				HelmetUI.gameObject.SetActive(flag);
			}
			if (ExteriorPack != null)
			{
				ExteriorPack.receiveShadows = false;
				ExteriorPack.enabled = MyPawn.GetExosuitIsActive();
			}
			if (InteriorHelmet != null)
			{
				// The interior helmet appears only in first person with the suit active.
				bool active = flag && MyPawn.GetExosuitIsActive();
				if (InteriorHelmet.gameObject.activeSelf != active)
				{
					InteriorHelmet.gameObject.SetActive(active);
				}
				InteriorHelmet.shadowCastingMode = ShadowCastingMode.Off;
				// The glass factor is 1 - clamp01(t + 0.5): a temperature of -0.5 gives white, 0
				// gives half grey, and 0.5 or above gives black.
				InteriorHelmetGlassMat.SetColor("_Color", Color.white * (1f - Mathf.Clamp01(atmoTemperature + 0.5f)));
				ExteriorHelmetGlassMat.SetColor("_Color", Color.white * (1f - Mathf.Clamp01(atmoTemperature + 0.5f)));
			}
			if (MyPawn.MySkinnedMeshRenderer != null)
			{
				if (SkinnedMeshRenderer != null)
				{
					SkinnedMeshRenderer.gameObject.layer = MyPawn.MySkinnedMeshRenderer.gameObject.layer;
				}
				if (ExteriorHelmet != null)
				{
					ExteriorHelmet.gameObject.layer = MyPawn.MySkinnedMeshRenderer.gameObject.layer;
					if (InteriorHelmet != null)
					{
						InteriorHelmet.gameObject.layer = MyPawn.MySkinnedMeshRenderer.gameObject.layer;
						InteriorHelmetGlass.gameObject.layer = MyPawn.MySkinnedMeshRenderer.gameObject.layer;
						HelmetUI.gameObject.layer = MyPawn.MySkinnedMeshRenderer.gameObject.layer;
					}
				}
				if (ExteriorPack != null)
				{
					ExteriorPack.gameObject.layer = MyPawn.MySkinnedMeshRenderer.gameObject.layer;
				}
			}
			// Pull-back grows 0.02 per degree of field of view above 60. At 85 degrees it is 0.5,
			// moving the interior helmet 0.025 back; VR forces it to 0.
			float num = Mathf.Clamp01(0.02f * (PLCameraSystem.GetACamera().fieldOfView - 60f));
			if (XRSettings.enabled)
			{
				num = 0f;
			}
			if (InteriorHelmet != null)
			{
				InteriorHelmet.transform.localPosition = InitialInteriorHelmetLocalPos + Vector3.Lerp(Vector3.zero, new Vector3(0f, 0f, -0.05f), num);
				Vector3 eulers = new Vector3(MyPawn.DeltaEulerAngleSmooth.x, MyPawn.DeltaEulerAngleSmooth.y, 0f) * -0.03f;
				// Eases toward a small tilt opposite the pawn's smoothed look delta, at a rate of
				// 4 per second with the step capped at 1.
				Quaternion to = Quaternion.Slerp(InteriorHelmet.transform.localRotation, Quaternion.Euler(eulers), Mathf.Clamp01(Time.deltaTime * 4f));
				// A NaN rotation is replaced by identity so it cannot carry into later frames.
				if (float.IsNaN(to.x))
				{
					to = Quaternion.identity;
				}
				InteriorHelmet.transform.localRotation = to;
			}
		}
	}
}
