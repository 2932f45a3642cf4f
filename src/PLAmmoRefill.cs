/*
 * Every two seconds, tops up ammunition for nearby players standing at the same teleport location,
 * and reports the supply used to the master client.
 */
using UnityEngine;

public class PLAmmoRefill : MonoBehaviour
{
	public PLTeleportationLocationInstance MyTLI;

	protected float LastAmmoCheckTime;

	public float Range = 3f;

	public float SupplyAmount = 1f;

	protected virtual void Start()
	{
		PLGameStatic.Instance.m_AmmoRefills.Add(this);
	}

	public virtual float GetSupplyAmount()
	{
		return SupplyAmount;
	}

	public virtual void Update()
	{
		if (!(Time.time - LastAmmoCheckTime > 2f) || !(PLServer.Instance != null))
		{
			return;
		}
		LastAmmoCheckTime = Time.time;
		foreach (PLPlayer allPlayer in PLServer.Instance.AllPlayers)
		{
			// Each client refills only its own player, and the master also refills the bots.
			if (allPlayer == null || allPlayer.GetPawn() == null || (allPlayer != PLNetworkManager.Instance.LocalPlayer && (!allPlayer.IsBot || !PhotonNetwork.isMasterClient)) || allPlayer.MyCurrentTLI != MyTLI || allPlayer.GetClassID() == -1)
			{
				continue;
			}
			float num = Vector3.SqrMagnitude(allPlayer.GetPawn().transform.position - base.transform.position);
			if (num >= Range * Range)
			{
				continue;
			}
			foreach (PLPawnItem allItem in allPlayer.MyInventory.AllItems)
			{
				if (!(SupplyAmount > 0f) || allItem == null || !allItem.UsesAmmo)
				{
					continue;
				}
				// Each pass adds 20% of capacity, rounded up and at least 1; an AmmoMax of 12
				// gives 3.
				int num2 = Mathf.CeilToInt(allItem.AmmoMax * 0.2f);
				if (num2 == 0)
				{
					num2 = 1;
				}
				if (allItem.AmmoCurrent >= allItem.AmmoMax)
				{
					continue;
				}
				int ammoCurrent = allItem.AmmoCurrent;
				PLMusic.PostEvent("play_sx_player_item_grenadelauncher_ammorefill", base.gameObject);
				allItem.AmmoCurrent += num2;
				allItem.AmmoCurrent = Mathf.Min(allItem.AmmoCurrent, allItem.AmmoMax);
				// The supply cost scales with the share refilled: 3 rounds out of 12 costs 0.025.
				float num3 = Mathf.Abs(allItem.AmmoCurrent - ammoCurrent) * (0.1f / allItem.AmmoMax);
				if (!PhotonNetwork.isMasterClient)
				{
					SupplyAmount -= num3;
				}
				if (!(num3 != 0f) || !(MyTLI != null) || !(MyTLI.MyShipInfo != null))
				{
					continue;
				}
				// The master is told which of the ship's refills this is by its array index. If
				// this refill isn't in the array, nothing is sent.
				int num4 = -1;
				for (int i = 0; i < MyTLI.MyShipInfo.MyAmmoRefills.Length; i++)
				{
					if (MyTLI.MyShipInfo.MyAmmoRefills[i] == this)
					{
						num4 = i;
						break;
					}
				}
				if (num4 != -1)
				{
					PLServer.Instance.photonView.RPC("RemoveAmmoSupply", PhotonTargets.MasterClient, MyTLI.MyShipInfo.ShipID, num4, num3, PLNetworkManager.Instance.LocalPlayer.GetPlayerID());
				}
			}
		}
	}
}
