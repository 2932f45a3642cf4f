/*
 * Runs a repair beam that heals the nearest ship system or damaged ally in reach while it is held.
 * OnUpdate turns the local click, or on the master client a bot's AI flag, into IsRepairingSystem,
 * drives the spray animation and sends the state to other clients when it changes. While that flag
 * is set, OnActive picks a target within 5 units and adds health scaled by frame time and
 * GetHealAmount.
 */
using System;
using UnityEngine;

public class PLPawnItem_RepairGun : PLPawnItem_Gun
{
	public PLPawnItem_RepairGun()
	{
		AIEffectiveRange = 5f;
		m_MarketPrice = 1500;
		MyUtilityType = EItemUtilityType.E_REPAIR;
	}

	public override string GetTypeString()
	{
		return "Repair Tool";
	}

	protected virtual float GetHealAmount()
	{
		// Heal per second: 1 at level 0, 3 at level 2.
		return 1f + 1f * base.Level;
	}

	public static PLWare CreateRandom(float inRarity, int inSeed)
	{
		PLRand plrand = new PLRand(inSeed);
		PLPawnItem pawnItem = new PLPawnItem_RepairGun { PawnItemType = EPawnItemType.E_REPAIRGUN };
		pawnItem.Level = Mathf.RoundToInt(Mathf.Pow((float)plrand.NextDouble(), inRarity) * 3f);
		return pawnItem;
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		if (base.MySetupPawn != null && PLNetworkManager.Instance != null && base.MySetupPawn.MyPlayer != null)
		{
			// Local input counts only while the pawn is alive, this is the active item, the local
			// player owns it, no menu is open and the camera is in LocalPawn mode.
			bool buttonDown = PLInput.Instance.GetButton(PLInput.EInputActionName.click) && !base.MySetupPawn.IsDead && base.LocalPlayerIsOwner() && base.MyInventory.ActiveItem == this && !PLNetworkManager.Instance.MainMenu.IsActive() && PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0 && PLCameraSystem.Instance != null && PLCameraSystem.Instance.GetModeString() == "LocalPawn" && PLTabMenu.Instance != null && !PLTabMenu.Instance.TabMenuActive && PLNetworkManager.Instance.LocalPlayerID == base.MySetupPawn.MyPlayer.GetPlayerID();
			// On the master client a bot's input is replaced by the controller's AI flag, so bot
			// repairs follow AI decisions.
			if (base.MySetupPawn.MyPlayer.IsBot && PhotonNetwork.isMasterClient)
			{
				PLBotController plbotController = base.MySetupPawn.MyController as PLBotController;
				if (plbotController != null && !base.MySetupPawn.IsDead)
				{
					buttonDown = (plbotController.AI_ShouldUseActiveItem && base.MyInventory.ActiveItem == this);
				}
			}
			if (base.MySetupPawn.MyAnim.runtimeAnimatorController == base.MySetupPawn.DefaultAnimatorController)
			{
				base.MySetupPawn.MyAnim.SetBool("FireSprayShot", this.IsRepairingSystem);
			}
			// Sending only on change keeps the RPC from going out every frame; others receive the
			// player ID, NetID and the new flag.
			if (base.LocalPlayerIsOwner() && this.IsRepairingSystem != buttonDown)
			{
				this.IsRepairingSystem = buttonDown;
				PLServer.Instance.photonView.RPC("RepairGun_ChangeStatus", PhotonTargets.Others, new object[]
				{
					base.MySetupPawn.GetPlayer().GetPlayerID(),
					this.NetID,
					this.IsRepairingSystem
				});
			}
		}
	}

	public override void OnActive()
	{
		base.OnActive();
		// Cleared every frame, so TargetedSysInst names a system only while it is the nearest
		// candidate in reach.
		this.TargetedSysInst = null;
		PLPawn pawn = null;
		if (this.IsRepairingSystem)
		{
			float num = float.MinValue;
			float num2 = float.MaxValue;
			float num3 = float.MinValue;
			float num4 = float.MaxValue;
			if (base.MySetupPawn != null && base.MySetupPawn.CurrentShip != null)
			{
				foreach (PLSystemInstance plsystemInstance in base.MySetupPawn.CurrentShip.RepairableSystemInstances)
				{
					if (plsystemInstance != null)
					{
						float sqrMagnitude = (plsystemInstance._transform.position - base.MySetupPawn.transform.position).sqrMagnitude;
						// 25 is a squared distance, so only systems within 5 units count; each
						// closer one replaces the last, and its facing dot is kept with it.
						if (sqrMagnitude < num2 && sqrMagnitude < 25f)
						{
							float num5 = Vector3.Dot(base.MySetupPawn.HorizontalMouseLook.transform.forward, Vector3.Normalize(plsystemInstance._transform.position - base.MySetupPawn.transform.position));
							this.TargetedSysInst = plsystemInstance;
							num2 = sqrMagnitude;
							num = num5;
						}
					}
				}
			}
			foreach (PLPawn plpawn in PLGameStatic.Instance.AllPawns)
			{
				// Only living, non-preview, damaged pawns on the same team and MyCurrentTLI, whose
				// player has RaceID 2 and which were recently in line of sight, can be healed.
				if (plpawn != null && plpawn.TeamID == base.MySetupPawn.TeamID && plpawn.MyCurrentTLI == base.MySetupPawn.MyCurrentTLI && !plpawn.IsDead && !plpawn.PreviewPawn && plpawn.GetPlayer() != null && plpawn.GetPlayer().RaceID == 2 && base.MySetupPawn.HadRecentLOSSuccessToTarget(plpawn) && plpawn.Health < plpawn.MaxHealth)
				{
					float sqrMagnitude2 = (plpawn._transform.position - base.MySetupPawn.transform.position).sqrMagnitude;
					if (sqrMagnitude2 < num4 && sqrMagnitude2 < 25f)
					{
						float num6 = Vector3.Dot(base.MySetupPawn.HorizontalMouseLook.transform.forward, Vector3.Normalize(plpawn._transform.position - base.MySetupPawn.transform.position));
						pawn = plpawn;
						num4 = sqrMagnitude2;
						num3 = num6;
					}
				}
			}
			// A system wins only when strictly nearer than the nearest pawn. With no pawn in reach
			// the pawn distance stays float.MaxValue, so any found system wins. If the system wins
			// but fails the facing test, no pawn is healed this frame.
			if (this.TargetedSysInst != null && num2 < num4)
			{
				// Player-controlled pawns must face the target, with a dot product above 0.5,
				// which is within about 60 degrees of the horizontal look direction; AI-controlled
				// pawns skip this test.
				if (!base.MySetupPawn.MyController.IsPlayer || num > 0.5f)
				{
					// Healing is per second: GetHealAmount 2 over a 0.05-second frame adds 0.1,
					// then health is clamped to [0, MaxHealth].
					float num7 = Time.deltaTime * this.GetHealAmount();
					this.TargetedSysInst.MySystem.Health += num7;
					this.TargetedSysInst.MySystem.Health = Mathf.Clamp(this.TargetedSysInst.MySystem.Health, 0f, this.TargetedSysInst.MySystem.MaxHealth);
					if (base.MySetupPawn.GetPlayer() == PLNetworkManager.Instance.LocalPlayer)
					{
						PLGameProgressManager.Instance.OnSystemHealed(num7);
					}
					this.TargetedSysInst.LastRepairActiveTime = Time.time;
				}
			}
			else if (pawn != null && (!base.MySetupPawn.MyController.IsPlayer || num3 > 0.5f))
			{
				pawn.Health += Time.deltaTime * this.GetHealAmount();
				pawn.Health = Mathf.Clamp(pawn.Health, 0f, pawn.MaxHealth);
				pawn.LastRepairActiveTime = Time.time;
			}
		}
	}

	protected override GameObject GetGunPrefab()
	{
		return PLGlobal.Instance.RepairGunPrefab;
	}

	public override string GetItemName()
	{
		return "Инструмент починки" + base.GetItemEnd();
	}

	public override string GetExtraLineLeft()
	{
		return base.GetExtraLineLeft() + "Repair Speed\n";
	}

	public override string GetExtraLineRight()
	{
		return base.GetExtraLineRight() + this.GetHealAmount().ToString("0") + "\n";
	}

	public bool IsRepairingSystem;

	public PLSystemInstance TargetedSysInst;
}
