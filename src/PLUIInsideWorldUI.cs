/*
 * Draws world-space overlays around the local pawn each frame: name, damage and health widgets
 * over nearby combat targets and over the closest faced dialogue actor, supply bars over ammo
 * refills in reach, a health/armor panel when a scanner is carried, and a biscuit sell panel for
 * buyers. Update activates the menu under gameplay conditions and, while Visuals is active, runs
 * UpdateTargetUIElements and then UpdateAmmoRefillUIElements. Widgets are created on demand and
 * kept in two lists. Each refresh stamps a widget with the current frame, and a widget not
 * refreshed for more than two frames is destroyed. The hover handlers set ButtonIDSelected, which
 * the per-frame update reads to choose tooltips, and the click handlers dispatch on the button
 * labels that the same update writes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Token: 0x02000293 RID: 659
public class PLUIInsideWorldUI : PLUIMenu
{
	/// <summary>
	/// Template cloned once per tracked transform; only its direct children named Label,
	/// DamageLabel, HP, HPBG and HPSlow are bound, and a missing child leaves that field null.
	/// </summary>
	public GameObject TargetUIPrefab;

	/// <summary>
	/// Template cloned once per ammo refill; its direct children named "Text" and "Fill" become the
	/// label and the supply bar.
	/// </summary>
	public GameObject AmmoRefillUIPrefab;

	/// <summary>
	/// If assigned, Start points this canvas at the first local pawn camera.
	/// </summary>
	public Canvas MyCanvas;

	public Sprite FBAttempt_Fill;

	public Sprite FBAttempt_Outline;

	/// <summary>
	/// Panel placed over the best-faced nearby target element while the local player carries a
	/// scanner item.
	/// </summary>
	public GameObject DetailedTargetUIGameObject;

	public Text DetailedTargetUI_ArmorValue;

	public Text DetailedTargetUI_HealthValue;

	/// <summary>
	/// Root of the sell panel; it is active only while FBSellUI_CurrentTarget is non-null.
	/// </summary>
	public GameObject FBSellUIGameObject;

	public Button FBSellUI_Option1Btn;

	public Button FBSellUI_Option2Btn;

	public Text FBSellUI_TopInfo_CratePercent;

	public Text FBSellUI_AmtSold;

	public Text FBSellUI_NotAllowedSale;

	public Text FBSellUI_NoSale;

	public Text FBSellUI_Tooltip;

	public Text FBSellUI_LatestSellCountElement;

	/// <summary>
	/// The last FBSellAttemptsLeft icons get the outline sprite and the rest get the fill sprite.
	/// </summary>
	public Image[] AttemptIcons;

	/// <summary>
	/// Cached in Start. Its text is both displayed and matched as a command in
	/// FBSellUI_Option1Clicked, so the strings written in UpdateTargetUIElements must match the
	/// cases there.
	/// </summary>
	private Text FBSellUI_Option1Text;

	private Text FBSellUI_Option2Text;

	/// <summary>
	/// Chosen again on every frame of UpdateTargetUIElements, and set to null whenever the sell
	/// ability is absent.
	/// </summary>
	public PLDialogueActorInstance FBSellUI_CurrentTarget;

	/// <summary>
	/// Time.time of the last chat RPC, used to send it at most once per second.
	/// </summary>
	private float LastClientNotifiedMasterClientOfDialogue;

	/// <summary>
	/// Each element stays listed only while its LastProcessedFrame is within two frames of the
	/// current frame.
	/// </summary>
	private List<PLUIInsideWorldUI.TargetUIElement> DisplayedTargetUIElements = new List<PLUIInsideWorldUI.TargetUIElement>();

	private List<PLUIInsideWorldUI.AmmoRefillUIElement> DisplayedAmmoRefillUIElements = new List<PLUIInsideWorldUI.AmmoRefillUIElement>();

	/// <summary>
	/// Set to 0 while option 1 is hovered, 1 while option 2 is hovered and -1 for none. It starts
	/// at 0 and is forced to -1 when the option buttons are hidden.
	/// </summary>
	public int ButtonIDSelected;

	// Token: 0x06000EBC RID: 3772 RVA: 0x000570DC File Offset: 0x000552DC
	public PLUIInsideWorldUI.AmmoRefillUIElement CreateUIElementForAmmoRefill(PLAmmoRefill refill)
	{
		// The clone is parented under Visuals with its local transform reset, then registered so
		// GetElementForAmmoRefill finds it on later frames.
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.AmmoRefillUIPrefab);
		gameObject.SetActive(true);
		gameObject.transform.SetParent(this.Visuals.transform, false);
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localRotation = Quaternion.identity;
		PLUIInsideWorldUI.AmmoRefillUIElement ammoRefillUIElement = new PLUIInsideWorldUI.AmmoRefillUIElement();
		ammoRefillUIElement.AmmoRefill = refill;
		ammoRefillUIElement.Root = gameObject;
		// Only direct children are scanned, so nested "Text" or "Fill" objects are not bound.
		foreach (object obj in gameObject.transform)
		{
			Transform transform = (Transform)obj;
			if (transform.name == "Text")
			{
				ammoRefillUIElement.Label = transform.GetComponent<Text>();
			}
			if (transform.name == "Fill")
			{
				ammoRefillUIElement.AmmoValueBar = transform.GetComponent<Image>();
			}
		}
		this.DisplayedAmmoRefillUIElements.Add(ammoRefillUIElement);
		return ammoRefillUIElement;
	}

	// Token: 0x06000EBD RID: 3773 RVA: 0x000571F8 File Offset: 0x000553F8
	public PLUIInsideWorldUI.TargetUIElement CreateUIElementForTransform(Transform targetTransform, PLCombatTarget target)
	{
		// Same build steps as the ammo widget: clone, parent under Visuals, reset the local
		// transform, bind children by name and register.
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.TargetUIPrefab);
		gameObject.SetActive(true);
		gameObject.transform.SetParent(this.Visuals.transform, false);
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localRotation = Quaternion.identity;
		PLUIInsideWorldUI.TargetUIElement targetUIElement = new PLUIInsideWorldUI.TargetUIElement();
		// Target is set only here, so a reused element keeps the combat target it was created
		// with.
		targetUIElement.TargetTransform = targetTransform;
		targetUIElement.Target = target;
		targetUIElement.Root = gameObject;
		foreach (object obj in gameObject.transform)
		{
			Transform transform = (Transform)obj;
			if (transform.name == "Label")
			{
				targetUIElement.Label = transform.GetComponent<Text>();
			}
			if (transform.name == "DamageLabel")
			{
				targetUIElement.DamageLabel = transform.GetComponent<Text>();
			}
			if (transform.name == "HP")
			{
				targetUIElement.HP = transform.GetComponent<Image>();
			}
			if (transform.name == "HPBG")
			{
				targetUIElement.HPBG = transform.GetComponent<Image>();
			}
			if (transform.name == "HPSlow")
			{
				targetUIElement.HPSlow = transform.GetComponent<Image>();
			}
		}
		this.DisplayedTargetUIElements.Add(targetUIElement);
		return targetUIElement;
	}

	// Token: 0x06000EBE RID: 3774 RVA: 0x00057366 File Offset: 0x00055566
	public PLUIInsideWorldUI.TargetUIElement GetElementForTransform(Transform target)
	{
		// Linear search by transform identity; returns the first match or null so the caller knows
		// to create one.
		foreach (PLUIInsideWorldUI.TargetUIElement targetUIElement in this.DisplayedTargetUIElements)
		{
			if (targetUIElement.TargetTransform == target)
			{
				return targetUIElement;
			}
		}
		return null;
	}

	// Token: 0x06000EBF RID: 3775 RVA: 0x000573CC File Offset: 0x000555CC
	public PLUIInsideWorldUI.AmmoRefillUIElement GetElementForAmmoRefill(PLAmmoRefill refill)
	{
		// Linear search by refill; returns null when the refill has no widget yet.
		foreach (PLUIInsideWorldUI.AmmoRefillUIElement ammoRefillUIElement in this.DisplayedAmmoRefillUIElements)
		{
			if (ammoRefillUIElement.AmmoRefill == refill)
			{
				return ammoRefillUIElement;
			}
		}
		return null;
	}

	// Token: 0x06000EC0 RID: 3776 RVA: 0x00057434 File Offset: 0x00055634
	private void UpdateAmmoRefillUIElements()
	{
		// Without pawn lists or a local pawn nothing is refreshed, so every widget ages out in the
		// cleanup below.
		if (PLGameStatic.Instance.AllPawnBases != null && PLNetworkManager.Instance.MyLocalPawn != null)
		{
			foreach (PLAmmoRefill plammoRefill in PLGameStatic.Instance.m_AmmoRefills)
			{
				if (plammoRefill != null)
				{
					float num = Vector3.SqrMagnitude(plammoRefill.transform.position - PLNetworkManager.Instance.MyLocalPawn._transform.position);
					// The squared limit of 36 means a 6-unit radius. The refill must also share
					// the local pawn's MyCurrentTLI.
					float num2 = 36f;
					if (num < num2 && plammoRefill.MyTLI == PLNetworkManager.Instance.MyLocalPawn.MyCurrentTLI)
					{
						PLUIInsideWorldUI.AmmoRefillUIElement ammoRefillUIElement = this.GetElementForAmmoRefill(plammoRefill);
						if (ammoRefillUIElement == null)
						{
							ammoRefillUIElement = this.CreateUIElementForAmmoRefill(plammoRefill);
						}
						// Stamping the frame keeps the widget out of the cleanup below.
						ammoRefillUIElement.LastProcessedFrame = Time.frameCount;
						ammoRefillUIElement.Root.transform.position = plammoRefill.transform.position + Vector3.up;
						// The bar is 180 units at full supply; a supply of 0.5 gives a 90-unit
						// bar.
						ammoRefillUIElement.AmmoValueBar.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 180f * plammoRefill.GetSupplyAmount());
						// Copies the camera rotation so the widget always faces the viewer.
						ammoRefillUIElement.Root.transform.rotation = PLCameraSystem.GetCenterEyeAnchor().rotation;
					}
				}
			}
		}
		// A widget last refreshed at frame 100 is destroyed from frame 103 on. RemoveAll uses the
		// same test in the same frame, so it drops exactly the entries whose roots were destroyed.
		foreach (PLUIInsideWorldUI.AmmoRefillUIElement ammoRefillUIElement2 in this.DisplayedAmmoRefillUIElements)
		{
			if (Time.frameCount - ammoRefillUIElement2.LastProcessedFrame > 2)
			{
				UnityEngine.Object.Destroy(ammoRefillUIElement2.Root);
			}
		}
		this.DisplayedAmmoRefillUIElements.RemoveAll((PLUIInsideWorldUI.AmmoRefillUIElement item) => Time.frameCount - item.LastProcessedFrame > 2);
	}

	// Token: 0x06000EC1 RID: 3777 RVA: 0x000576E0 File Offset: 0x000558E0
	private void HandleTargetUIElement(int ShowDamageNumbers, float distSq, Transform targetTransform, PLCombatTarget optionalCombatTarget = null, string optionalName = "")
	{
		// Looks up the widget by transform and creates it on first sight; distSq is passed in
		// squared so the scale step can take its root.
		PLUIInsideWorldUI.TargetUIElement targetUIElement = this.GetElementForTransform(targetTransform);
		if (targetUIElement == null)
		{
			targetUIElement = this.CreateUIElementForTransform(targetTransform, optionalCombatTarget);
		}
		if (optionalCombatTarget != null)
		{
			targetUIElement.Label.text = PLReadableStringManager.Instance.GetFormattedResultFromInputString(optionalCombatTarget.GetName());
		}
		else
		{
			targetUIElement.Label.text = optionalName;
		}
		if (optionalCombatTarget != null)
		{
			// Gap between the lagging health and the current health. For example,
			// SlowHealth_NonSmoothed 80 and Health 55 give 25.
			int val = Mathf.Abs(Mathf.RoundToInt(optionalCombatTarget.SlowHealth_NonSmoothed - optionalCombatTarget.Health));
			// Gaps under 10, or the option set to 0, hide the number. Text "0" and scale 0.4 are
			// reset once, so the next burst starts small.
			if (ShowDamageNumbers == 0 || val < 10)
			{
				targetUIElement.DamageLabel.enabled = false;
				if (targetUIElement.DamageLabel.text != "0")
				{
					targetUIElement.DamageLabel.text = "0";
					targetUIElement.DamageLabel.transform.localScale = Vector3.one * 0.4f;
				}
			}
			else
			{
				targetUIElement.DamageLabel.enabled = true;
				int num;
				// While the number is shown it only grows. A larger gap swells the scale by 0.01
				// per added point, so going from 12 to 32 adds 0.2, clamped to 0.4–1. A smaller
				// gap leaves the old text.
				if (int.TryParse(targetUIElement.DamageLabel.text, out num))
				{
					if (num < val)
					{
						int num2 = Mathf.Abs(num - val);
						targetUIElement.DamageLabel.transform.localScale += Vector3.one * num2 * 0.01f;
						targetUIElement.DamageLabel.transform.localScale = Vector3.one * Mathf.Clamp(targetUIElement.DamageLabel.transform.localScale.x, 0.4f, 1f);
						targetUIElement.DamageLabel.text = val.ToString();
					}
				}
				else
				{
					targetUIElement.DamageLabel.text = val.ToString();
				}
				// Every frame the scale eases back toward 0.4 by a fraction deltaTime*2 of the
				// remaining gap.
				targetUIElement.DamageLabel.transform.localScale = Mathf.Lerp(targetUIElement.DamageLabel.transform.localScale.x, 0.4f, Mathf.Clamp01(Time.deltaTime * 2f)) * Vector3.one;
			}
		}
		else
		{
			targetUIElement.DamageLabel.enabled = false;
		}
		targetUIElement.LastProcessedFrame = Time.frameCount;
		if (optionalCombatTarget != null)
		{
			// Dialogue actors have no combat target, so they use a fixed 1.7-unit height.
			targetUIElement.Root.transform.position = targetTransform.position + targetTransform.up * optionalCombatTarget.DisplayTextHeight;
		}
		else
		{
			targetUIElement.Root.transform.position = targetTransform.position + targetTransform.up * 1.7f;
		}
		// Scale is distance × 0.23 clamped to 1–5: 10 units gives 2.3, under about 4.35 units
		// gives 1 and beyond about 21.7 units gives 5.
		targetUIElement.Root.transform.localScale = Vector3.one * Mathf.Clamp(Mathf.Sqrt(distSq) * 0.23f, 1f, 5f);
		// A zero MaxHealth skips the resize to avoid dividing by zero, and the bars keep their
		// previous widths. HP tracks Health and HPSlow tracks SlowHealth, both as fractions of the
		// HPBG width.
		if (optionalCombatTarget != null && optionalCombatTarget.MaxHealth != 0f)
		{
			targetUIElement.HP.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, targetUIElement.HPBG.rectTransform.rect.width * Mathf.Clamp01(optionalCombatTarget.Health / optionalCombatTarget.MaxHealth));
			targetUIElement.HPSlow.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, targetUIElement.HPBG.rectTransform.rect.width * Mathf.Clamp01(optionalCombatTarget.SlowHealth / optionalCombatTarget.MaxHealth));
		}
		// Health bars appear only for combat targets; named dialogue actors show a label alone.
		targetUIElement.HP.enabled = (optionalCombatTarget != null);
		targetUIElement.HPSlow.enabled = (optionalCombatTarget != null);
		targetUIElement.HPBG.enabled = (optionalCombatTarget != null);
		if (optionalCombatTarget != null)
		{
			// Team 0 players with a class take their class color. Others flash red after damage
			// with a = 1 − 2·|now − LastDamageTakenTime|: 0.25 s after a hit the color is halfway,
			// and it is fully grey after 0.5 s.
			if (optionalCombatTarget.GetPlayer() != null && optionalCombatTarget.GetPlayer().GetClassID() != -1 && optionalCombatTarget.GetPlayer().TeamID == 0)
			{
				targetUIElement.Label.color = PLGlobal.Instance.ClassColors[optionalCombatTarget.GetPlayer().GetClassID()];
			}
			else
			{
				float a = Mathf.Clamp01(1f - 2f * Mathf.Abs(Time.time - optionalCombatTarget.LastDamageTakenTime));
				targetUIElement.Label.color = Color.Lerp(Color.grey, Color.red, a);
			}
		}
		else
		{
			targetUIElement.Label.color = Color.gray;
		}
		// HPSlow is not recolored, so it keeps its own color.
		targetUIElement.HP.color = targetUIElement.Label.color;
		targetUIElement.HPBG.color = targetUIElement.Label.color;
		targetUIElement.Root.transform.rotation = PLCameraSystem.GetCenterEyeAnchor().rotation;
	}

	// Token: 0x06000EC2 RID: 3778 RVA: 0x00057B34 File Offset: 0x00055D34
	private void UpdateTargetUIElements()
	{
		// Read once per frame and passed to every HandleTargetUIElement call.
		int stringValueAsInt = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("ShowDamageNumbers");
		if (PLGameStatic.Instance.AllPawnBases != null && PLNetworkManager.Instance.MyLocalPawn != null)
		{
			foreach (PLCombatTarget plcombatTarget in PLGameStatic.Instance.AllCombatTargets)
			{
				if (plcombatTarget != null && !plcombatTarget.IsDead && plcombatTarget.ShouldShowInHUD())
				{
					float num = Vector3.SqrMagnitude(plcombatTarget._transform.position - PLNetworkManager.Instance.MyLocalPawn._transform.position);
					// The squared limit of 400 is a 20-unit radius. UIHudRangeModifier multiplies
					// the squared value, so a modifier of 4 doubles the distance. The target must
					// also be in the local player's SubHubID.
					float num2 = 400f * plcombatTarget.UIHudRangeModifier;
					if (num < num2 && plcombatTarget != PLNetworkManager.Instance.MyLocalPawn && plcombatTarget.MyCurrentTLI != null && PLNetworkManager.Instance.LocalPlayer != null && plcombatTarget.MyCurrentTLI.SubHubID == PLNetworkManager.Instance.LocalPlayer.SubHubID)
					{
						PLPawn plpawn = plcombatTarget as PLPawn;
						bool flag;
						// Team 0 pawns show without a line-of-sight check and others need recent
						// LOS. Preview pawns and cloaked team 1 pawns are always hidden.
						if (plpawn != null && plpawn.GetTeamID() == 0)
						{
							flag = true;
						}
						else
						{
							flag = PLNetworkManager.Instance.MyLocalPawn.HadRecentLOSSuccessToTarget(plcombatTarget);
						}
						if (plpawn != null)
						{
							if (plpawn.PreviewPawn)
							{
								flag = false;
							}
							if (plpawn.TeamID == 1 && plpawn.Cloaked)
							{
								flag = false;
							}
						}
						if (flag)
						{
							this.HandleTargetUIElement(stringValueAsInt, num, plcombatTarget.transform, plcombatTarget, string.Empty);
						}
					}
				}
			}
			// Picks one dialogue actor within 8 units in the same TLI and interior. The score is
			// distSq × (1 − clamp01(dot with look direction)), so a faced actor scores near 0. For
			// example, an actor at distSq 16 with dot 0.9 scores 1.6 and beats one at distSq 4
			// seen side-on, which scores 4.
			float num3 = float.MaxValue;
			float num4 = float.MaxValue;
			PLDialogueActorInstance closestDialogueActor = null;
			foreach (PLDialogueActorInstance pldialogueActorInstance in PLDialogueActorInstance.AllDialogueActorInstances)
			{
				if (pldialogueActorInstance != null && pldialogueActorInstance.TLIInParent == PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI && pldialogueActorInstance.MyInterior == PLNetworkManager.Instance.LocalPlayer.CurrentInterior)
				{
					float num5 = Vector3.SqrMagnitude(pldialogueActorInstance.transform.position - PLNetworkManager.Instance.MyLocalPawn._transform.position);
					if (num5 < 64f)
					{
						float num6 = Vector3.Dot(PLNetworkManager.Instance.MyLocalPawn.HorizontalMouseLook.transform.forward, (pldialogueActorInstance.transform.position - PLNetworkManager.Instance.MyLocalPawn._transform.position).normalized);
						float num7 = num5 * (1f - Mathf.Clamp01(num6));
						if (num7 < num4)
						{
							// The winner's raw distSq is kept for scaling, not its score.
							num3 = num5;
							closestDialogueActor = pldialogueActorInstance;
							num4 = num7;
						}
					}
				}
			}
			if (closestDialogueActor != null)
			{
				this.HandleTargetUIElement(stringValueAsInt, num3, closestDialogueActor.transform, null, closestDialogueActor.DisplayName);
			}
		}
		// Same two-frame cleanup as the ammo widgets; it runs before the detailed panel so that
		// only live roots are candidates.
		foreach (PLUIInsideWorldUI.TargetUIElement targetUIElement in this.DisplayedTargetUIElements)
		{
			if (Time.frameCount - targetUIElement.LastProcessedFrame > 2)
			{
				UnityEngine.Object.Destroy(targetUIElement.Root);
			}
		}
		this.DisplayedTargetUIElements.RemoveAll((PLUIInsideWorldUI.TargetUIElement item) => Time.frameCount - item.LastProcessedFrame > 2);
		// Uses the same facing score as the dialogue pick, over listed elements within 8 units.
		if (PLNetworkManager.Instance.MyLocalPawn != null && this.DoesLocalPlayerHaveDetailedUIAbility())
		{
			float num8 = float.MaxValue;
			float num9 = float.MaxValue;
			PLUIInsideWorldUI.TargetUIElement targetUIElement2 = null;
			foreach (PLUIInsideWorldUI.TargetUIElement targetUIElement3 in this.DisplayedTargetUIElements)
			{
				// "< 2" accepts elements refreshed this frame or the last one. Elements two frames
				// old survive the "> 2" cleanup but are not eligible here.
				if (targetUIElement3 != null && targetUIElement3.Target != null && Time.frameCount - targetUIElement3.LastProcessedFrame < 2)
				{
					float num10 = Vector3.SqrMagnitude(targetUIElement3.Target._transform.position - PLNetworkManager.Instance.MyLocalPawn.transform.position);
					if (num10 < 64f)
					{
						float num11 = Vector3.Dot(PLNetworkManager.Instance.MyLocalPawn.HorizontalMouseLook.transform.forward, (targetUIElement3.Target._transform.position - PLNetworkManager.Instance.MyLocalPawn._transform.position).normalized);
						float num12 = num10 * (1f - Mathf.Clamp01(num11));
						if (num12 < num9)
						{
							num8 = num10;
							targetUIElement2 = targetUIElement3;
							num9 = num12;
						}
					}
				}
			}
			// The panel is active only when a candidate was found; it then copies that widget's
			// position, rotation and scale.
			PLGlobal.SafeGameObjectSetActive(this.DetailedTargetUIGameObject, !(targetUIElement2 == null));
			if (this.DetailedTargetUIGameObject.activeSelf)
			{
				this.DetailedTargetUIGameObject.transform.position = targetUIElement2.Root.transform.position;
				this.DetailedTargetUIGameObject.transform.rotation = targetUIElement2.Root.transform.rotation;
				this.DetailedTargetUIGameObject.transform.localScale = targetUIElement2.Root.transform.localScale;
				// Health is shown as whole numbers, current/max, for example "57/100".
				DetailedTargetUI_HealthValue.text = targetUIElement2.Target.Health.ToString("0") + "/" + targetUIElement2.Target.MaxHealth.ToString("0");
				DetailedTargetUI_ArmorValue.text = targetUIElement2.Target.Armor.ToString("0");
			}
		}
		else
		{
			PLGlobal.SafeGameObjectSetActive(this.DetailedTargetUIGameObject, false);
		}
		// Requires a player ship and the sell tool as the active item; otherwise the else branch
		// hides the panel.
		if (PLNetworkManager.Instance.MyLocalPawn != null && PLEncounterManager.Instance.PlayerShip != null && DoesLocalPlayerHaveFBSellAbility())
		{
			FBSellUI_CurrentTarget = null;
			// Starts at 4 units squared and shrinks to each accepted buyer's distSq, giving the
			// nearest buyer within 4 units whose direction has a dot of more than 0.3 with the
			// camera forward, about 72 degrees.
			float maxValue = 16f;
			foreach (var target in PLDialogueActorInstance.AllDialogueActorInstances)
			{
				if (target != null)
				{
					if (target.WillBuyBiscuits)
					{
						Vector3 lookForwards = target.transform.position - PLNetworkManager.Instance.MyLocalPawn.transform.position;
						float distSqr = Vector3.SqrMagnitude(lookForwards);
						if (distSqr < maxValue)
						{
							float facingSimilarity = Vector3.Dot(PLCameraSystem.GetCenterEyeAnchor().forward, lookForwards.normalized);
							if (facingSimilarity > 0.3f)
							{
								maxValue = distSqr;
								FBSellUI_CurrentTarget = target;
							}
						}
					}
				}
			}
			// With 3 icons and 1 attempt left, index 2 gets the dim outline and indices 0–1 are
			// filled. With 0 left, all icons are filled.
			for (int i = 0; i < AttemptIcons.Length; i++)
			{
				if (i >= AttemptIcons.Length - PLNetworkManager.Instance.LocalPlayer.FBSellAttemptsLeft)
				{
					AttemptIcons[i].sprite = FBAttempt_Outline;
					AttemptIcons[i].color = Color.red * 0.8f;
				}
				else
				{
					AttemptIcons[i].sprite = FBAttempt_Fill;
					AttemptIcons[i].color = Color.red;
				}
			}
			PLGlobal.SafeGameObjectSetActive(this.FBSellUIGameObject, FBSellUI_CurrentTarget != null);
			if (FBSellUI_CurrentTarget != null)
			{
				this.FBSellUIGameObject.transform.position = FBSellUI_CurrentTarget.transform.position + Vector3.up * 1f;
				this.FBSellUIGameObject.transform.rotation = PLCameraSystem.GetCenterEyeAnchor().rotation;
				this.FBSellUIGameObject.transform.localScale = FBSellUI_CurrentTarget.transform.localScale;
				// Tooltip priority: no attempts left; then, during the first half of each
				// 10-second cycle, the busy-sector line when the sector has sold over 300; then
				// the step-specific text.
				if (PLNetworkManager.Instance.LocalPlayer.FBSellAttemptsLeft == 0)
				{
					this.FBSellUI_Tooltip.text = "Warp to a new sector to sell more biscuits.";
				}
				else if ((Time.time * 0.1f) % 1f < 0.5f && PLServer.GetCurrentSector() != null && PLServer.GetCurrentSector().BiscuitsSoldCounter > 300)
				{
					this.FBSellUI_Tooltip.text = "This sector is not very interested in biscuits right now. Perhaps try again later.";
				}
				else
				{
					// Step 0 offers Hard/Soft Sell. Step 1 offers Sell Crate and Soft Sell;
					// Option1Text is written only when crates remain, and otherwise keeps its
					// earlier text while the button is hidden further down.
					switch (FBSellUI_CurrentTarget.BiscuitBuyerData.StepID)
					{
						case 0:
							FBSellUI_Option1Text.text = "Hard Sell";
							FBSellUI_Option2Text.text = "Soft Sell";
							switch (ButtonIDSelected)
							{
								case 0:
									FBSellUI_Tooltip.text = "Attempt to make a sale of 25 biscuits. Concludes interaction. Less likely to succeed.";
									break;
								case 1:
									FBSellUI_Tooltip.text = "Attempt to make a sale based on their level of interest. More likely to succeed.";
									break;
								default:
									FBSellUI_Tooltip.text = string.Empty;
									break;
							}
							break;
						case 1:
							if (PLEncounterManager.Instance.PlayerShip.FBCrateSupply > 0)
							{
								FBSellUI_Option1Text.text = "Sell Crate";
							}
							FBSellUI_Option2Text.text = "Soft Sell";
							switch (ButtonIDSelected)
							{
								case 0:
									if (PLEncounterManager.Instance.PlayerShip.FBCrateSupply > 0)
									{
										FBSellUI_Tooltip.text = "Attempt to sell a crate (100) of biscuits. Concludes interaction.";
									}
									else
									{
										FBSellUI_Tooltip.text = string.Empty;
									}
									break;
								case 1:
									FBSellUI_Tooltip.text = "Attempt to make a sale based on their level of interest. Concludes interaction.";
									break;
								default:
									FBSellUI_Tooltip.text = string.Empty;
									break;
							}
							break;
						default:
							FBSellUI_Tooltip.text = string.Empty;
							break;
					}
				}
				// The bought count shows at step 2 once 3 seconds have passed since the last
				// no-sale and attempts remain.
				if (FBSellUI_CurrentTarget.BiscuitBuyerData.StepID == 2 && (Time.time - FBSellUI_CurrentTarget.BiscuitBuyerData.LastNoSaleTime) > 3f && PLNetworkManager.Instance.LocalPlayer.FBSellAttemptsLeft > 0)
				{
					FBSellUI_AmtSold.enabled = true;
					FBSellUI_AmtSold.text = "Bought " + FBSellUI_CurrentTarget.BiscuitBuyerData.BiscuitsBought.ToString() + " biscuits";
				}
				else
				{
					FBSellUI_AmtSold.enabled = false;
				}
				if (PLNetworkManager.Instance.LocalPlayer.FBSellAttemptsLeft == 0 && (Time.time - FBSellUI_CurrentTarget.BiscuitBuyerData.LastNoSaleTime) > 3f)
				{
					FBSellUI_NotAllowedSale.enabled = true;
					FBSellUI_NotAllowedSale.text = "Too many rejections. Try again later.";
				}
				else
				{
					FBSellUI_NotAllowedSale.enabled = false;
				}
				// The no-sale banner lasts 2 seconds. Between 2 and 3 seconds the buttons and
				// messages gated on 3 seconds stay hidden.
				PLGlobal.SafeGameObjectSetActive(FBSellUI_NoSale.gameObject, (Time.time - FBSellUI_CurrentTarget.BiscuitBuyerData.LastNoSaleTime) < 2f);
				// Option 1 is hidden at step 1 when there are no crates. Hiding both buttons
				// resets the hover selection so the tooltip goes blank.
				if (FBSellUI_CurrentTarget.BiscuitBuyerData.StepID != 2 && (Time.time - FBSellUI_CurrentTarget.BiscuitBuyerData.LastNoSaleTime) > 3f && PLNetworkManager.Instance.LocalPlayer.FBSellAttemptsLeft > 0)
				{
					PLGlobal.SafeGameObjectSetActive(FBSellUI_Option1Btn.gameObject, FBSellUI_CurrentTarget.BiscuitBuyerData.StepID != 1 || PLEncounterManager.Instance.PlayerShip.FBCrateSupply > 0);
					PLGlobal.SafeGameObjectSetActive(FBSellUI_Option2Btn.gameObject, true);
				}
				else
				{
					PLGlobal.SafeGameObjectSetActive(FBSellUI_Option1Btn.gameObject, false);
					PLGlobal.SafeGameObjectSetActive(FBSellUI_Option2Btn.gameObject, false);
					ButtonIDSelected = -1;
				}
				// This must come after the button activation above, because it checks whether
				// option 1 is active. The percentage is clamped to 0–90.
				if (FBSellUI_CurrentTarget.BiscuitBuyerData.StepID == 1 && (Time.time - FBSellUI_CurrentTarget.BiscuitBuyerData.LastNoSaleTime) > 3f && PLNetworkManager.Instance.LocalPlayer.FBSellAttemptsLeft > 0 && FBSellUI_Option1Btn.gameObject.activeSelf)
				{
					FBSellUI_TopInfo_CratePercent.enabled = true;
					FBSellUI_TopInfo_CratePercent.text = Mathf.Clamp(FBSellUI_CurrentTarget.BiscuitBuyerData.GetScaledBiscuitDesireCount(PLNetworkManager.Instance.LocalPlayer), 0, 90).ToString() + "%";
				}
				else
				{
					FBSellUI_TopInfo_CratePercent.enabled = false;
				}
				
				// Rises 90 units per second until y reaches 90. OnFBSellSuccess sets y back to 0,
				// so each rise takes about one second.
				if (FBSellUI_LatestSellCountElement.transform.localPosition.y < 90f)
				{
					FBSellUI_LatestSellCountElement.transform.localPosition += 90f * (Vector3.up * Time.deltaTime);
				}
				
				// Fades alpha linearly from 1 to 0 over the first second after LastSaleTime.
				if ((Time.time - FBSellUI_CurrentTarget.BiscuitBuyerData.LastSaleTime) < 1f)
				{
					FBSellUI_LatestSellCountElement.enabled = true;
					FBSellUI_LatestSellCountElement.color = PLInGameUI.FromAlpha(FBSellUI_LatestSellCountElement.color, 1f - (Time.time - FBSellUI_CurrentTarget.BiscuitBuyerData.LastSaleTime));
				}
				else
				{
					FBSellUI_LatestSellCountElement.enabled = false;
				}
			}
		}
		else
		{
			PLGlobal.SafeGameObjectSetActive(this.FBSellUIGameObject, false);
			// Clearing the target also stops the chat RPC in Update.
			FBSellUI_CurrentTarget = null;
		}
	}

	// Token: 0x06000EC6 RID: 3782 RVA: 0x00058D39 File Offset: 0x00056F39
	public void OnButton1HoverOver()
	{
		ButtonIDSelected = 0;
	}

	// Token: 0x06000EC7 RID: 3783 RVA: 0x00058D42 File Offset: 0x00056F42
	public void OnButton1HoverOut()
	{
		// Clears only if this button still owns the selection, so leaving it after entering the
		// other button keeps the newer choice.
		if (ButtonIDSelected == 0)
		{
			ButtonIDSelected = -1;
		}
	}

	// Token: 0x06000EC8 RID: 3784 RVA: 0x00058D53 File Offset: 0x00056F53
	public void OnButton2HoverOver()
	{
		ButtonIDSelected = 1;
	}

	// Token: 0x06000EC9 RID: 3785 RVA: 0x00058D5C File Offset: 0x00056F5C
	public void OnButton2HoverOut()
	{
		if (ButtonIDSelected == 1)
		{
			ButtonIDSelected = -1;
		}
	}

	// Token: 0x06000ECA RID: 3786 RVA: 0x00058D6D File Offset: 0x00056F6D
	public void OnFBSellSuccess()
	{
		// Resets y to 0 so the per-frame rise plays again, and shows the latest sale count with a
		// plus sign.
		FBSellUI_LatestSellCountElement.transform.localPosition = new Vector3(FBSellUI_LatestSellCountElement.transform.localPosition.x, 0, FBSellUI_LatestSellCountElement.transform.localPosition.z);
		FBSellUI_LatestSellCountElement.text = "+" + FBSellUI_CurrentTarget.BiscuitBuyerData.LatestSaleCount.ToString();
	}

	// Token: 0x06000ECB RID: 3787 RVA: 0x00058DAE File Offset: 0x00056FAE
	public void OnFBSellFailure()
	{
		// Only plays the failure sound.
		PLMusic.PostEvent("play_sx_player_item_biscuit_sell_fail", base.gameObject);
	}

	/// <summary>
	/// Sales button selected from dialog
	/// </summary>
	public void FBSellUI_Option1Clicked()
	{
		// Dispatches on the label text written by UpdateTargetUIElements; an unmatched label does
		// nothing. The sound is posted right after the sale call.
		if (FBSellUI_CurrentTarget == null)
			return;
		
		switch (FBSellUI_Option1Text.text)
		{
			case "Hard Sell":
				FBSellUI_CurrentTarget.BiscuitBuyerData.HardSell(this, PLNetworkManager.Instance.LocalPlayer);
				PLMusic.PostEvent("play_sx_player_item_biscuit_sell_success", base.gameObject);
				break;
			case "Sell Crate":
				FBSellUI_CurrentTarget.BiscuitBuyerData.SellCrate(this, PLNetworkManager.Instance.LocalPlayer);
				PLMusic.PostEvent("play_sx_player_item_biscuit_crate_sell_success", base.gameObject);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Soft sell button selected from dialog.
	/// </summary>
	public void FBSellUI_Option2Clicked()
	{
		// Only the "Soft Sell" label triggers a sale.
		switch (FBSellUI_Option2Text.text)
		{
			case "Soft Sell":
				FBSellUI_CurrentTarget.BiscuitBuyerData.SoftSell(this, PLNetworkManager.Instance.LocalPlayer);
				PLMusic.PostEvent("play_sx_player_item_biscuit_sell_success", base.gameObject);
				break;
			default:
				break;
		}
	}

	// Token: 0x06000ECC RID: 3788 RVA: 0x00058DC0 File Offset: 0x00056FC0
	private bool DoesLocalPlayerHaveDetailedUIAbility()
	{
		// Returns true as soon as any non-null item is a scanner, and false when there is no
		// player or inventory.
		if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.MyInventory != null)
		{
			foreach (PLPawnItem plpawnItem in PLNetworkManager.Instance.LocalPlayer.MyInventory.AllItems)
			{
				if (plpawnItem != null)
				{
					EPawnItemType pawnItemType = plpawnItem.PawnItemType;
					if (pawnItemType == EPawnItemType.E_SCANNER)
					{
						return true;
					}
				}
			}
			return false;
		}
		return false;
	}

	// Token: 0x06000ECD RID: 3789 RVA: 0x00058E58 File Offset: 0x00057058
	private bool DoesLocalPlayerHaveFBSellAbility()
	{
		// Requires faction ID 3 and the sell tool as the active item.
		if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.FactionID == 3 && PLNetworkManager.Instance.LocalPlayer.MyInventory.ActiveItem != null)
		{
			return PLNetworkManager.Instance.LocalPlayer.MyInventory.ActiveItem.PawnItemType == EPawnItemType.E_FB_SELL_TOOL;
		}
		return false;
	}

	// Token: 0x06000ECE RID: 3790 RVA: 0x00058ECC File Offset: 0x000570CC
	public override void Start()
	{
		base.Start();
		// The option labels are cached here, and UpdateTargetUIElements and the click handlers use
		// them, so Start must run before them.
		this.FBSellUI_Option1Text = this.FBSellUI_Option1Btn.GetComponentInChildren<Text>();
		this.FBSellUI_Option2Text = this.FBSellUI_Option2Btn.GetComponentInChildren<Text>();
		if (this.MyCanvas != null)
		{
			this.MyCanvas.worldCamera = PLCameraSystem.Instance.CurrentSubSystem.LocalPawnCameras[0];
		}
	}

	// Token: 0x06000ECF RID: 3791 RVA: 0x00058F2C File Offset: 0x0005712C
	protected override void Update()
	{
		base.Update();
		// Activate is called only when all of these gameplay conditions hold; the rest of Update
		// depends only on whether Visuals is active.
		if (PLNetworkManager.Instance.MyLocalPawn != null && PLCameraSystem.Instance != null && PLCameraSystem.Instance.GetModeString() == "LocalPawn" && PLServer.Instance != null && !PLServer.Instance.PlayerShipIsDestroyed && !PLTabMenu.Instance.TabMenuActive && !PLInGameUI.Instance.UIIsHidden && !PLStarmap.Instance.IsActive)
		{
			this.Activate();
		}
		if (this.Visuals.activeSelf)
		{
			// UpdateTargetUIElements runs first because it picks FBSellUI_CurrentTarget, which the
			// block below reads.
			this.UpdateTargetUIElements();
			this.UpdateAmmoRefillUIElements();
			if (PLNetworkManager.Instance.MyLocalPawn != null && this.DoesLocalPlayerHaveFBSellAbility() && this.FBSellUI_CurrentTarget != null)
			{
				// At most once per second, buyers that have a PhotonView and either a wanderer or
				// a patrol behavior send a no-argument RPC to the master client.
				if (Time.time - this.LastClientNotifiedMasterClientOfDialogue > 1f)
				{
					this.LastClientNotifiedMasterClientOfDialogue = Time.time;
					PhotonView component = this.FBSellUI_CurrentTarget.GetComponent<PhotonView>();
					if (component != null)
					{
						PLWanderer component2 = this.FBSellUI_CurrentTarget.GetComponent<PLWanderer>();
						PLPatrolPawnBehavior component3 = this.FBSellUI_CurrentTarget.GetComponent<PLPatrolPawnBehavior>();
						if (component2 != null || component3 != null)
						{
							component.RPC("InformMasterClientOfChat", PhotonTargets.MasterClient, new object[0]);
						}
					}
				}
			}
		}
	}

	// Token: 0x0400107D RID: 4221
	public class TargetUIElement
	{
		// Token: 0x0400107E RID: 4222
		public PLCombatTarget Target;

		// Token: 0x0400107F RID: 4223
		public Transform TargetTransform;

		// Token: 0x04001080 RID: 4224
		public GameObject Root;

		// Token: 0x04001081 RID: 4225
		public Text Label;

		// Token: 0x04001082 RID: 4226
		public Text DamageLabel;

		// Token: 0x04001083 RID: 4227
		public Image HP;

		// Token: 0x04001084 RID: 4228
		public Image HPBG;

		// Token: 0x04001085 RID: 4229
		public Image HPSlow;

		// Token: 0x04001086 RID: 4230
		public int LastProcessedFrame;
	}

	// Token: 0x04001087 RID: 4231
	public class AmmoRefillUIElement
	{
		// Token: 0x04001088 RID: 4232
		public PLAmmoRefill AmmoRefill;

		// Token: 0x04001089 RID: 4233
		public GameObject Root;

		// Token: 0x0400108A RID: 4234
		public Text Label;

		// Token: 0x0400108B RID: 4235
		public Image AmmoValueBar;

		// Token: 0x0400108C RID: 4236
		public int LastProcessedFrame;
	}
}
