/*
 * Draws the local player's turret HUD each frame. It finds the first turret on the local pawn's
 * ship whose controller ID equals the local player ID. The left gauge fills from that turret's
 * charge, and the right gauge from values the turret supplies. For a charging mega turret, two
 * rings are scaled by charge level. Each root is shown only when it has data, so with no pawn,
 * ship or controlled turret all three are hidden.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PLUITurretUI : PLUIMenu
{
	public static PLUITurretUI Instance;

	public GameObject LeftUI_Root;

	public Text LeftUI_Label;

	public Image LeftUI_Fill;

	public Image LeftUI_FillOut;

	public GameObject RightUI_Root;

	public Text RightUI_Label;

	public Image RightUI_Fill;

	public Image RightUI_FillOut;

	public GameObject MegaTurretUI_Root;

	public Image MegaTurretUI_Small;

	public Image MegaTurretUI_Large;

	public Image MegaTurretUI_VisibleAlpha_Small;

	public Image MegaTurretUI_VisibleAlpha_Large;

	public override void Enter()
	{
		base.Enter();
	}

	private void Awake()
	{
		PLUITurretUI.Instance = this;
	}

	protected override void Update()
	{
		base.Update();
		PLTurret turret = null;
		if (PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.CurrentShip != null)
		{
			// Scans turret indices below the ship's max index and stops at the first one this
			// player controls.
			for (int i = 0; i < PLNetworkManager.Instance.MyLocalPawn.CurrentShip.GetCurrentTurretControllerMaxTurretIndex(); i++)
			{
				int currentTurretControllerPlayerID = PLNetworkManager.Instance.MyLocalPawn.CurrentShip.GetCurrentTurretControllerPlayerID(i);
				if (currentTurretControllerPlayerID == PLNetworkManager.Instance.LocalPlayerID)
				{
					turret = PLNetworkManager.Instance.MyLocalPawn.CurrentShip.GetTurretAtID(i);
					break;
				}
			}
		}
		bool showRightUI = false;
		bool isMegaTurretCharging = false;
		if (turret != null)
		{
			this.LeftUI_Label.text = turret.Name.ToUpper();
			float charge = Mathf.Clamp01(turret.ChargeAmount);
			// Gauges fill a quarter at most. A charge of 1 gives fillAmount 0.25, and charge
			// outside 0 to 1 is clamped first.
			this.LeftUI_Fill.fillAmount = charge * 0.25f;
			this.LeftUI_FillOut.fillAmount = charge * 0.25f;
			float rightFill;
			float rightFillOut;
			string rightLabel;
			// The turret decides whether the right gauge appears and supplies its values. These
			// are scaled by 0.25 but not clamped here.
			turret.GetRightUIInfo(out showRightUI, out rightFill, out rightFillOut, out rightLabel);
			this.RightUI_Fill.fillAmount = rightFill * 0.25f;
			this.RightUI_FillOut.fillAmount = rightFillOut * 0.25f;
			this.RightUI_Label.text = rightLabel;
			PLMegaTurret megaTurret = turret as PLMegaTurret;
			if (megaTurret != null)
			{
				isMegaTurretCharging = megaTurret.IsCharging;
			}
			// This is only true when the turret is a PLMegaTurret, so megaTurret is non-null
			// inside this block.
			if (isMegaTurretCharging)
			{
				// Charge level is divided by 3, clamped and square-rooted, so early charge moves
				// the rings fastest. Level 0.75 gives 0.5, making the large ring 405 and the small
				// ring 325 units. Full charge gives 5 and 500.
				float chargeFraction = Mathf.Pow(Mathf.Clamp01(megaTurret.ChargeLevel / 3f), 0.5f);
				float visibleChargeFraction = Mathf.Pow(Mathf.Clamp01(megaTurret.VisibleChargeLevel / 3f), 0.5f);
				this.MegaTurretUI_Large.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (1f - chargeFraction) * 800f + 5f);
				this.MegaTurretUI_Large.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (1f - chargeFraction) * 800f + 5f);
				this.MegaTurretUI_Large.color = Color.white;
				this.MegaTurretUI_Large.color = Color.white;
				this.MegaTurretUI_Small.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, chargeFraction * 350f + 150f);
				this.MegaTurretUI_Small.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, chargeFraction * 350f + 150f);
				this.MegaTurretUI_Small.color = Color.white;
				this.MegaTurretUI_Small.color = Color.white;
				// While the charge is not visibly happening, the main rings are dimmed to 40% and
				// red overlay rings show the visible charge level with the same size formulas.
				if (!megaTurret.IsVisiblyCharging)
				{
					Image megaTurretUI_Large = this.MegaTurretUI_Large;
					megaTurretUI_Large.color *= 0.4f;
					Image megaTurretUI_Small = this.MegaTurretUI_Small;
					megaTurretUI_Small.color *= 0.4f;
					this.MegaTurretUI_VisibleAlpha_Large.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (1f - visibleChargeFraction) * 800f + 5f);
					this.MegaTurretUI_VisibleAlpha_Large.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (1f - visibleChargeFraction) * 800f + 5f);
					this.MegaTurretUI_VisibleAlpha_Large.color = Color.red;
					this.MegaTurretUI_VisibleAlpha_Large.color = Color.red;
					this.MegaTurretUI_VisibleAlpha_Small.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, visibleChargeFraction * 350f + 150f);
					this.MegaTurretUI_VisibleAlpha_Small.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, visibleChargeFraction * 350f + 150f);
					this.MegaTurretUI_VisibleAlpha_Small.color = Color.red;
					this.MegaTurretUI_VisibleAlpha_Small.color = Color.red;
				}
				// The red overlays are hidden whenever the turret is visibly charging.
				PLGlobal.SafeGameObjectSetActive(this.MegaTurretUI_VisibleAlpha_Small.gameObject, !megaTurret.IsVisiblyCharging);
				PLGlobal.SafeGameObjectSetActive(this.MegaTurretUI_VisibleAlpha_Large.gameObject, !megaTurret.IsVisiblyCharging);
			}
		}
		// showRightUI and isMegaTurretCharging stay false when no turret is found, so the right
		// gauge and the rings hide along with the left gauge.
		PLGlobal.SafeGameObjectSetActive(this.LeftUI_Root, turret != null);
		PLGlobal.SafeGameObjectSetActive(this.RightUI_Root, showRightUI);
		PLGlobal.SafeGameObjectSetActive(this.MegaTurretUI_Root, isMegaTurretCharging);
	}
}
