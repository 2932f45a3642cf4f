/*
 * An anti-fire gun whose OnUpdate decides each frame whether it is spraying, shares that state
 * with the other clients, and applies what the spray does. For a human owner, local input sets
 * IsPuttingOutFire; for a bot on the master client, the bot controller sets it. When the value
 * changes, the FireGun_ChangeStatus RPC sends it out. Particles, sound, animation, fire damping
 * and reactor cooling all follow that field on whichever client holds the gun instance.
 */
using System;
using UnityEngine;

public class PLPawnItem_FireGun : PLPawnItem_Gun
{
	public PLPawnItem_FireGun()
	{
		// This range matches the 42 squared-unit outer band in OnUpdate, since the square root of
		// 42 is about 6.5.
		AIEffectiveRange = 6.5f;
		m_MarketPrice = 1000;
		MyUtilityType = EItemUtilityType.E_ANTIFIRE;
	}

	public override string GetTypeString()
	{
		return "Anti-Fire Gun";
	}

	protected override GameObject GetGunPrefab()
	{
		return PLGlobal.Instance.FireGunPrefab;
	}

	private float GetFirePutOutSpeed()
	{
		// Level 0 gives a speed of 1 and Level 3 gives 4; every effect below scales with this
		// value.
		return 1f + this.Level * 1f;
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		if (this.MySetupPawn != null && PLNetworkManager.Instance != null && this.MySetupPawn.MyPlayer != null)
		{
			// A click counts only for the live local owner holding this as the active item, with
			// no menu or tab menu open and the camera in LocalPawn mode.
			bool flag = PLInput.Instance.GetButton(PLInput.EInputActionName.click) && !this.MySetupPawn.IsDead && this.MyInventory.ActiveItem == this && this.LocalPlayerIsOwner() && !PLNetworkManager.Instance.MainMenu.IsActive() && PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0 && PLCameraSystem.Instance != null && PLCameraSystem.Instance.GetModeString() == "LocalPawn" && PLTabMenu.Instance != null && !PLTabMenu.Instance.TabMenuActive && PLNetworkManager.Instance.LocalPlayerID == this.MySetupPawn.MyPlayer.GetPlayerID();
			// For a bot, the master client replaces the input test with the AI's decision whether
			// to use its active item.
			if (this.MySetupPawn.MyPlayer.IsBot && PhotonNetwork.isMasterClient)
			{
				PLBotController plbotController = this.MySetupPawn.MyController as PLBotController;
				if (plbotController != null && !this.MySetupPawn.IsDead)
				{
					flag = (plbotController.AI_ShouldUseActiveItem && this.MyInventory.ActiveItem == this);
				}
			}
			// The spray animation flag is written only while the pawn uses its default animator
			// controller.
			if (this.MySetupPawn.MyAnim.runtimeAnimatorController == this.MySetupPawn.DefaultAnimatorController)
			{
				this.MySetupPawn.MyAnim.SetBool("FireSprayShot", this.IsPuttingOutFire);
			}
			// Only the owner writes the field here, and only when it changes, so the RPC goes out
			// once per start and once per stop instead of every frame.
			if (this.LocalPlayerIsOwner() && this.IsPuttingOutFire != flag)
			{
				this.IsPuttingOutFire = flag;
				PLServer.Instance.photonView.RPC("FireGun_ChangeStatus", PhotonTargets.Others, new object[]
				{
					this.MySetupPawn.GetPlayer().GetPlayerID(),
					this.NetID,
					this.IsPuttingOutFire
				});
			}
		}
		if (this.MySetupPawn != null && this.MyGunInstance != null)
		{
			if (this.IsPuttingOutFire)
			{
				// Particle rate is 20 + 8 × speed; for example, Level 1 gives speed 2 and so 36.
				this.MyGunInstance.AltPS.emissionRate = 20f + this.GetFirePutOutSpeed() * 8f;
				this.MyGunInstance.MyAudioSource.volume = PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("VolumeSoundEffects");
				this.MyGunInstance.MyAudioSource.enabled = true;
				if (this.MySetupPawn.CurrentShip != null)
				{
					foreach (PLFire plfire in this.MySetupPawn.CurrentShip.AllFires.Values)
					{
						// num is the cosine between the look direction and the direction to the
						// fire, and the squared distance avoids a square root: 28 ≈ 5.3 units, 5 ≈
						// 2.2 units, 42 ≈ 6.5 units.
						float num = Vector3.Dot(this.MySetupPawn.HorizontalMouseLook.transform.forward, (plfire.transform.position - this.MySetupPawn.transform.position).normalized);
						float sqrMagnitude = (plfire.transform.position - this.MySetupPawn.transform.position).sqrMagnitude;
						// The checks run in order, so a fire within about 46° and 5.3 units gets
						// the strongest rate. At Level 0 that rate is 1.5 intensity per second.
						// Next, any fire within 2.2 units, whatever the aim, gets 1.15, and then a
						// wider 60° cone out to 6.5 units gets 0.5.
						if (num > 0.7f && sqrMagnitude < 28f)
						{
							plfire.Intensity -= Time.deltaTime * this.GetFirePutOutSpeed() * 1.5f;
						}
						else if (sqrMagnitude < 5f)
						{
							plfire.Intensity -= Time.deltaTime * this.GetFirePutOutSpeed() * 1.15f;
						}
						else if (num > 0.5f && sqrMagnitude < 42f)
						{
							plfire.Intensity -= Time.deltaTime * this.GetFirePutOutSpeed() * 0.5f;
						}
					}
					if (this.MySetupPawn.CurrentShip.ReactorInstance != null)
					{
						float num2 = Vector3.Dot(this.MySetupPawn.HorizontalMouseLook.transform.forward, (this.MySetupPawn.CurrentShip.ReactorInstance.transform.position - this.MySetupPawn.transform.position).normalized);
						float sqrMagnitude2 = (this.MySetupPawn.CurrentShip.ReactorInstance.transform.position - this.MySetupPawn.transform.position).sqrMagnitude;
						// The reactor cools by 15 × speed per second when it is within about 3.2
						// units and 60° of the aim.
						if (num2 > 0.5f && sqrMagnitude2 < 10f)
						{
							this.MySetupPawn.CurrentShip.MyStats.ReactorTempCurrent -= Time.deltaTime * 15f * this.GetFirePutOutSpeed();
						}
					}
				}
				// Adds a small random recoil that grows with speed and frame time.
				this.MySetupPawn.MyIK.ShotFeedbackAmt += 0.07f * UnityEngine.Random.Range(0.5f, 1.5f) * Time.deltaTime * this.GetFirePutOutSpeed();
			}
			else
			{
				// When the gun is not spraying, particles stop and the audio source is switched
				// off.
				this.MyGunInstance.AltPS.emissionRate = 0f;
				this.MyGunInstance.MyAudioSource.enabled = false;
			}
		}
	}

	public static PLWare CreateRandom(float inRarity, int inSeed)
	{
		PLRand plrand = new PLRand(inSeed);
		// Level is round(r^inRarity × 3); for example, r = 0.9 with inRarity = 1 gives 2.7, which
		// rounds to Level 3.
		return new PLPawnItem_FireGun
		{
			PawnItemType = EPawnItemType.E_FIREGUN,
			Level = Mathf.RoundToInt(Mathf.Pow((float)plrand.NextDouble(), inRarity) * 3f)
		};
	}

	public override string GetItemName()
	{
		return "Огнетушитель" + this.GetItemEnd();
	}

	public override string GetExtraLineLeft()
	{
		return base.GetExtraLineLeft() + "Speed\n";
	}

	public override string GetExtraLineRight()
	{
		// The "0" format prints the whole-number speed beside the "Speed" label from
		// GetExtraLineLeft.
		return base.GetExtraLineRight() + this.GetFirePutOutSpeed().ToString("0") + "\n";
	}

	/// <summary>
	/// This field is written by the owner in OnUpdate, and it drives the visuals and fire effects
	/// on every client.
	/// </summary>
	public bool IsPuttingOutFire;
}
