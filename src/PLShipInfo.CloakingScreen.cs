/*
 * Drives the ship's cloaking status screen each frame: it advances the cloak prime amount, shows
 * or hides the screen, builds the screen's UI once on the world canvas, then picks a status label,
 * ring fill, colours and sounds. The system is in one of three states (active, being primed, or
 * neither), and the power and shield checks can override it with a warning. Shared fields carry
 * state between frames: whether each looping sound is playing, and flags that keep one-shot sounds
 * from repeating. About one frame in nine, the screen also moves to the anchor nearest the viewer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class PLShipInfo : PLShipInfoBase
{
	private void UpdateCloakingShipScreen()
	{
		if (this.GetIsCloakingSystemBeingPrimed())
		{
			// The prime amount falls by 0.05 per second; at 60 fps that is about 0.00083 per
			// frame. The clamp keeps it in 0..1, which the fill amounts and thresholds below rely
			// on.
			this.CloakingSystemPrimeAmt -= Time.deltaTime * 0.05f;
			this.CloakingSystemPrimeAmt = Mathf.Clamp01(this.CloakingSystemPrimeAmt);
		}
		if (this.CloakingScreenBG != null)
		{
			// The background shows only in "LocalPawn" camera mode with a switchboard whose late
			// status 0 is true. The first frame after the UI is built skips this check, because
			// the build happens further down.
			if (PLCameraSystem.Instance.CurrentCameraMode.GetModeString() != "LocalPawn" || this.StartupSwitchBoard == null || !this.StartupSwitchBoard.GetLateStatus(0))
			{
				PLGlobal.SafeGameObjectSetActive(this.CloakingScreenBG.gameObject, false);
			}
			else
			{
				PLGlobal.SafeGameObjectSetActive(this.CloakingScreenBG.gameObject, true);
			}
		}
		if (this.CloakingScreenUIWorldRoots != null && this.CloakingScreenUIWorldRoots.Length > 0)
		{
			// The UI is built lazily, only once: after this block the background is non-null, so
			// later frames skip it. Without a world canvas nothing is built.
			if (this.CloakingScreenBG == null && this.worldUiCanvas != null)
			{
				GameObject gameObject = new GameObject("CloakingScreenBG", new Type[]
				{
					typeof(Image)
				});
				gameObject.transform.SetParent(this.worldUiCanvas.transform);
				gameObject.transform.position = this.CloakingScreenUIWorldRoots[0].position;
				gameObject.transform.localRotation = this.CloakingScreenUIWorldRoots[0].localRotation;
				gameObject.transform.localScale = Vector3.one * 0.1f;
				// Layer 5 is Unity's built-in UI layer; every child below uses it as well.
				gameObject.layer = 5;
				this.CloakingScreenBG = gameObject.GetComponent<Image>();
				this.CloakingScreenBG.sprite = PLGlobal.Instance.TabFillSprite;
				this.CloakingScreenBG.type = Image.Type.Sliced;
				this.CloakingScreenBG.color = new Color(0f, 0f, 0f, 0.8f);
				// Copies the local position under the canvas into the rect's anchored position, so
				// the layout keeps the spot taken from the first anchor.
				this.CloakingScreenBG.GetComponent<RectTransform>().anchoredPosition3D = this.CloakingScreenBG.transform.localPosition;
				this.CloakingScreenBG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 200f);
				this.CloakingScreenBG.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 200f);
				GameObject gameObject2 = new GameObject("CloakingScreenStatusFillCircle", new Type[]
				{
					typeof(Image)
				});
				gameObject2.transform.SetParent(gameObject.transform);
				gameObject2.transform.localPosition = Vector3.zero;
				gameObject2.transform.localRotation = Quaternion.identity;
				gameObject2.transform.localScale = Vector3.one;
				gameObject2.layer = 5;
				this.CloakingScreenStatusFillCircle = gameObject2.GetComponent<Image>();
				this.CloakingScreenStatusFillCircle.sprite = PLGlobal.Instance.CloakingStatusFillCircle;
				this.CloakingScreenStatusFillCircle.type = Image.Type.Filled;
				this.CloakingScreenStatusFillCircle.color = new Color(1f, 1f, 1f, 1f);
				this.CloakingScreenStatusFillCircle.GetComponent<RectTransform>().anchoredPosition3D = this.CloakingScreenStatusFillCircle.transform.localPosition;
				this.CloakingScreenStatusFillCircle.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 300f);
				this.CloakingScreenStatusFillCircle.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 300f);
				// Ring i sits 8 + 8i units forward (8 to 40) and is scaled 0.9 - 0.1i (0.9 down to
				// 0.5), giving five nested, layered rings behind the main circle.
				int num = 5;
				this.CloakingScreenStatusFillCircle_BGCircles = new Image[num];
				for (int i = 0; i < num; i++)
				{
					GameObject gameObject3 = new GameObject("CloakingScreenStatusFillCircle", new Type[]
					{
						typeof(Image)
					});
					gameObject3.transform.SetParent(gameObject.transform);
					gameObject3.transform.localPosition = Vector3.forward * (8f + 8f * i);
					gameObject3.transform.localRotation = Quaternion.identity;
					gameObject3.transform.localScale = Vector3.one * (0.9f - 0.1f * i);
					gameObject3.layer = 5;
					this.CloakingScreenStatusFillCircle_BGCircles[i] = gameObject3.GetComponent<Image>();
					this.CloakingScreenStatusFillCircle_BGCircles[i].sprite = PLGlobal.Instance.CloakingStatusFillCircle;
					this.CloakingScreenStatusFillCircle_BGCircles[i].type = Image.Type.Filled;
					this.CloakingScreenStatusFillCircle_BGCircles[i].color = new Color(1f, 1f, 1f, 1f);
					this.CloakingScreenStatusFillCircle_BGCircles[i].GetComponent<RectTransform>().anchoredPosition3D = this.CloakingScreenStatusFillCircle_BGCircles[i].transform.localPosition;
					this.CloakingScreenStatusFillCircle_BGCircles[i].GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 300f);
					this.CloakingScreenStatusFillCircle_BGCircles[i].GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 300f);
				}
				GameObject gameObject4 = new GameObject("CloakingScreenStatusLabel", new Type[]
				{
					typeof(Text)
				});
				gameObject4.transform.SetParent(gameObject.transform);
				gameObject4.transform.localPosition = Vector3.zero;
				gameObject4.transform.localRotation = Quaternion.identity;
				gameObject4.transform.localScale = Vector3.one;
				gameObject4.layer = 5;
				this.CloakingScreenStatusLabel = gameObject4.GetComponent<Text>();
				this.CloakingScreenStatusLabel.font = PLGlobal.Instance.SmallFont;
				this.CloakingScreenStatusLabel.color = new Color(1f, 1f, 1f, 1f);
				this.CloakingScreenStatusLabel.alignment = TextAnchor.MiddleCenter;
				this.CloakingScreenStatusLabel.GetComponent<RectTransform>().anchoredPosition3D = this.CloakingScreenStatusLabel.transform.localPosition;
				this.CloakingScreenStatusLabel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 200f);
				this.CloakingScreenStatusLabel.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 200f);
			}
			// Reached only when no canvas existed to build on; everything after this uses the
			// child images and label.
			if (this.CloakingScreenBG == null)
			{
				return;
			}
			// This component may be null, for example when the slot is empty; the active branch
			// handles that case separately.
			PLCloakingSystem shipComponent = this.MyStats.GetShipComponent<PLCloakingSystem>(ESlotType.E_COMP_CLOAKING_SYS, false);
			// flag marks a warning (red flashing, fail sound) and flag2 marks ready (slow blue
			// flashing, ready chime).
			bool flag = false;
			bool flag2 = false;
			if (this.GetIsCloakingSystemActive())
			{
				if (shipComponent != null)
				{
					// The fill shows how much low-power time is left. With a maximum of 10 and 2.5
					// used, (10 - 2.5) / 10 gives 0.75.
					this.CloakingScreenStatusFillCircle.fillAmount = Mathf.Clamp01((PLCloakingSystem.LowPowerTime_Max - shipComponent.GetLowerPowerTime()) / PLCloakingSystem.LowPowerTime_Max);
					// The power check comes before the shield check, so low power hides a shield
					// warning. The static flag is shared by every ship instance.
					if (shipComponent.GetPowerPercentInput() < 0.75f)
					{
						flag = true;
						this.CloakingScreenStatusLabel.text = "Cloak\nNEEDS POWER";
						if (!PLShipInfo.hasPlayedCloakPower)
						{
							PLShipInfo.hasPlayedCloakPower = true;
							this.hasPlayedReady = false;
						}
					}
					else if (Mathf.Clamp01(this.MyStats.ShieldsCurrent / this.MyStats.ShieldsMax) < 0.5f)
					{
						// Shield ratio below half, for example 40 / 100 = 0.4, counts as a
						// warning.
						flag = true;
						this.CloakingScreenStatusLabel.text = "Cloak\nSHIELDS < 50%";
					}
					else
					{
						this.CloakingScreenStatusLabel.text = "Cloak\nACTIVE";
						if (!PLShipInfo.hasPlayedCloakOn)
						{
							PLShipInfo.hasPlayedCloakOn = true;
							this.hasPlayedReady = false;
						}
					}
				}
				else
				{
					// The system is active but has no component, so it shows the same as inactive
					// and clears the one-shot flags.
					this.CloakingScreenStatusFillCircle.fillAmount = 0f;
					this.CloakingScreenStatusLabel.text = "Cloak\nINACTIVE";
					PLShipInfo.hasPlayedCloakPower = false;
					this.hasPlayedReady = false;
				}
			}
			else if (this.GetIsCloakingSystemBeingPrimed())
			{
				// The fill snaps to full from 0.994, but the label leaves PRIMING at 0.99. At
				// 0.992 the ring shows 0.992 while the label can already read READY.
				if (this.CloakingSystemPrimeAmt >= 0.994f)
				{
					this.CloakingScreenStatusFillCircle.fillAmount = 1f;
				}
				else
				{
					this.CloakingScreenStatusFillCircle.fillAmount = this.CloakingSystemPrimeAmt;
				}
				if (this.CloakingSystemPrimeAmt < 0.99f)
				{
					this.CloakingScreenStatusLabel.text = "Cloak\nPRIMING";
					this.hasPlayedReady = false;
				}
				else if (Mathf.Clamp01(this.MyStats.ShieldsCurrent / this.MyStats.ShieldsMax) < 0.5f)
				{
					flag = true;
					this.CloakingScreenStatusLabel.text = "Cloak\nSHIELDS < 50%";
				}
				else
				{
					this.CloakingScreenStatusLabel.text = "Cloak\nREADY";
					flag2 = true;
					// The ready chime plays once and only again after a branch resets
					// hasPlayedReady.
					if (!this.hasPlayedReady)
					{
						PLMusic.PostEvent("play_ship_generic_internal_computer_ui_complete", this.CloakingScreenBG.gameObject);
						this.hasPlayedReady = true;
					}
				}
			}
			else
			{
				this.CloakingScreenStatusFillCircle.fillAmount = 0f;
				this.CloakingScreenStatusLabel.text = "Cloak\nINACTIVE";
				PLShipInfo.hasPlayedCloakPower = false;
				this.hasPlayedReady = false;
			}
			Color a;
			Color b;
			// a is the target colour for the label and b for the circle. Time.time * 2 % 1 < 0.5
			// flips every 0.25 s; the * 3 warning variant flips every 1/6 s.
			if (flag2)
			{
				a = ((Time.time * 2f % 1f < 0.5f) ? Color.white : Color.grey);
				b = ((Time.time * 2f % 1f < 0.5f) ? Color.blue : Color.white);
			}
			else if (flag)
			{
				a = ((Time.time * 3f % 1f < 0.5f) ? Color.white : Color.grey);
				b = ((Time.time * 3f % 1f < 0.5f) ? Color.red : Color.white);
			}
			else if (this.GetIsCloakingSystemActive())
			{
				// Opposite comparisons put the label and circle in opposite phase, so they
				// alternate blue and white.
				a = ((Time.time * 2f % 1f > 0.5f) ? Color.blue : Color.white);
				b = ((Time.time * 2f % 1f < 0.5f) ? Color.blue : Color.white);
			}
			else
			{
				a = Color.white;
				b = Color.white;
			}
			// The fail loop sounds while warning, or while priming below 0.994 (the same point
			// where the fill snaps full).
			bool flag3 = flag || (this.GetIsCloakingSystemBeingPrimed() && this.CloakingSystemPrimeAmt < 0.994f);
			bool isCloakingSystemActive = this.GetIsCloakingSystemActive();
			// Sounds are edge-triggered: a play or stop event is posted only when the wanted state
			// changes, never every frame.
			if (this.isPlayingCloakingFailingSFX != flag3)
			{
				this.isPlayingCloakingFailingSFX = flag3;
				if (this.isPlayingCloakingFailingSFX)
				{
					PLMusic.PostEvent("play_sx_ship_stargazer_cloaking_fail", this.CloakingScreenBG.gameObject);
				}
				else
				{
					PLMusic.PostEvent("stop_sx_ship_stargazer_cloaking_fail", this.CloakingScreenBG.gameObject);
				}
			}
			if (this.isPlayingCloakingPowerSFX != isCloakingSystemActive)
			{
				this.isPlayingCloakingPowerSFX = isCloakingSystemActive;
				if (this.isPlayingCloakingPowerSFX)
				{
					PLMusic.PostEvent("play_sx_ship_stargazer_cloaking_power", this.CloakingScreenBG.gameObject);
				}
				else
				{
					PLMusic.PostEvent("stop_sx_ship_stargazer_cloaking_power", this.CloakingScreenBG.gameObject);
				}
			}
			// Colours ease toward their targets by deltaTime * 4, about 0.067 per frame at 60 fps.
			// The clamp stops a long frame from overshooting.
			this.CloakingScreenStatusLabel.color = Color.Lerp(this.CloakingScreenStatusLabel.color, a, Mathf.Clamp01(Time.deltaTime * 4f));
			this.CloakingScreenStatusFillCircle.color = Color.Lerp(this.CloakingScreenStatusFillCircle.color, b, Mathf.Clamp01(Time.deltaTime * 4f));
			// Rotation grows with the square of the fill: a fill of 0.5 gives 22.5 degrees and a
			// full circle gives 90.
			this.CloakingScreenStatusFillCircle.transform.localRotation = Quaternion.Lerp(this.CloakingScreenStatusFillCircle.transform.localRotation, Quaternion.Euler(0f, 0f, this.CloakingScreenStatusFillCircle.fillAmount * this.CloakingScreenStatusFillCircle.fillAmount * 90f), Mathf.Clamp01(Time.deltaTime * 3f));
			// A 0..1 pulse used below to shift the ring colours.
			float num2 = Mathf.Sin(Time.time * 3f) * 0.5f + 0.5f;
			for (int j = 0; j < this.CloakingScreenStatusFillCircle_BGCircles.Length; j++)
			{
				// The steady animation runs only when active, with no warning and a fill of at
				// least 0.994. Otherwise the rings follow the main fill.
				if (!this.GetIsCloakingSystemActive() || flag || this.CloakingScreenStatusFillCircle.fillAmount < 0.994f)
				{
					if (this.CloakingScreenStatusFillCircle.fillAmount >= 0.996f)
					{
						this.CloakingScreenStatusFillCircle_BGCircles[j].fillAmount = 1f;
					}
					else
					{
						// A higher exponent makes each outer ring lag more. At a fill of 0.5, ring
						// 0 aims for 0.5^1.2 ≈ 0.435 and ring 4 for 0.5^2.4 ≈ 0.189.
						this.CloakingScreenStatusFillCircle_BGCircles[j].fillAmount = Mathf.Lerp(this.CloakingScreenStatusFillCircle_BGCircles[j].fillAmount, Mathf.Pow(this.CloakingScreenStatusFillCircle.fillAmount, 1.2f + 0.3f * j), Mathf.Clamp01(Time.deltaTime * 3f));
						this.CloakingScreenStatusFillCircle_BGCircles[j].transform.localRotation = Quaternion.Lerp(this.CloakingScreenStatusFillCircle_BGCircles[j].transform.localRotation, Quaternion.Euler(0f, 0f, this.CloakingScreenStatusFillCircle_BGCircles[j].fillAmount * this.CloakingScreenStatusFillCircle.fillAmount * (115f + 25f * j)), Mathf.Clamp01(Time.deltaTime * 2f));
					}
					// Each ring takes the circle's colour, dimmed by 0.9 - 0.05j.
					this.CloakingScreenStatusFillCircle_BGCircles[j].color = Color.Lerp(this.CloakingScreenStatusFillCircle_BGCircles[j].color, this.CloakingScreenStatusFillCircle.color * (0.9f - 0.05f * j), Mathf.Clamp01(Time.deltaTime * 2f));
				}
				else
				{
					// In the steady state, ring j eases to a fill of 0.6 + 0.05j and spins at
					// -(135 + 45j) degrees per second about its forward axis.
					this.CloakingScreenStatusFillCircle_BGCircles[j].fillAmount = Mathf.Lerp(this.CloakingScreenStatusFillCircle_BGCircles[j].fillAmount, 0.6f + 0.05f * j, Mathf.Clamp01(Time.deltaTime * 2f));
					this.CloakingScreenStatusFillCircle_BGCircles[j].transform.Rotate(Vector3.forward, -Time.deltaTime * (135f + 45f * j), Space.Self);
					// The colour blends from blue toward class colour 4 by the gap between the
					// ring fill and the pulse. The 2.5 - 0.4j multiplier can push channels above
					// 1.
					this.CloakingScreenStatusFillCircle_BGCircles[j].color = Color.Lerp(this.CloakingScreenStatusFillCircle_BGCircles[j].color, Color.Lerp(Color.blue, PLGlobal.Instance.ClassColors[4], Mathf.Clamp01(Mathf.Abs(this.CloakingScreenStatusFillCircle_BGCircles[j].fillAmount - num2))) * (2.5f - 0.4f * j), Mathf.Clamp01(Time.deltaTime * 2f));
				}
				// Scale is set again every frame to the values used when the rings were built.
				this.CloakingScreenStatusFillCircle_BGCircles[j].transform.localScale = Vector3.one * (0.9f - 0.1f * j);
			}
			// Range(0, 9) on ints returns 0..8, so the anchor search runs on about one frame in
			// nine.
			if (UnityEngine.Random.Range(0, 9) == 0)
			{
				Transform transform = null;
				float num3 = float.MaxValue;
				foreach (Transform transform2 in this.CloakingScreenUIWorldRoots)
				{
					Vector3 vector = transform2.transform.position - PLCameraSystem.GetCenterEyeAnchor().position;
					// Scaling y by 10 makes a height difference count 100 times in the squared
					// distance, so anchors at the viewer's height win.
					vector.Scale(new Vector3(1f, 10f, 1f));
					float sqrMagnitude = Vector3.SqrMagnitude(vector);
					if (sqrMagnitude < num3)
					{
						num3 = sqrMagnitude;
						transform = transform2;
					}
				}
				if (transform != null)
				{
					float num4 = Vector3.SqrMagnitude(this.CloakingScreenBG.transform.position - transform.position);
					// The screen moves only when it is more than about 0.224 units away (sqrt
					// 0.05), so small differences do not make it jump.
					if (num4 > 0.05f)
					{
						this.CloakingScreenBG.transform.position = transform.position;
						this.CloakingScreenBG.transform.localRotation = transform.localRotation;
						this.CloakingScreenBG.transform.localScale = transform.localScale * 0.1f;
					}
				}
			}
		}
	}
}
