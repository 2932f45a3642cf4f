/*
 * Holds one biscuit buyer's state and resolves the local player's sale attempts against it. Each
 * sell method first scales the buyer's desire through GetScaledBiscuitDesireCount, then rolls a
 * success check. On success it updates the sale fields, notifies the UI, reports the count to the
 * master client, and credits progress for the local seller. On failure it records the time and
 * spends one of the local player's sell attempts. Every attempt, successful or not, advances
 * StepID.
 */
using System;
using UnityEngine;

public class BiscuitBuyerData
{
    public int BiscuitsBought;

    public int BiscuitDesireCount;

    public bool BoughtCrate;

    public int LatestSaleCount;

    public int StepID;

    public float LastSaleTime;

    public float LastNoSaleTime;

    // Returns what was the desire count when accounting for perks.
    public int GetScaledBiscuitDesireCount(PLPlayer seller)
    {
        // Starts as a neutral multiplier. Each LUCKY effect on the seller's pawn adds 0.4 times
        // its strength, so one effect of strength 1 gives 1.4.
        float count = 1f;
        if (seller != null && seller.GetPawn() != null)
        {
            foreach (PawnStatusEffect statusEffect in seller.GetPawn().MyStatusEffects)
            {
                if (statusEffect != null && statusEffect.Type == EPawnStatusEffectType.LUCKY)
                {
                    count += 0.4f * statusEffect.Strength;
                }
            }
        }

        if (PLServer.GetCurrentSector() != null)
        {
            // Each biscuit already sold in the current sector lowers the multiplier by 0.2
            // percent, down to a floor of 10 percent at 450 sold. For example, 100 sold gives 0.8,
            // so 1.4 × 0.8 = 1.12, and a raw desire of 20 rounds to 22.
            count *= Mathf.Clamp(1 - PLServer.GetCurrentSector().BiscuitsSoldCounter * 0.002f, 0.1f, 1);
        }

        return Mathf.RoundToInt(BiscuitDesireCount * count);
    }

    // The amount to sell, should be called only by the local player.
    public void HardSell(PLUIInsideWorldUI ui, PLPlayer seller)
    {
        int desireCount = GetScaledBiscuitDesireCount(seller);
        // The integer Random.Range excludes its upper bound, so the roll is 0 to desireCount−1,
        // scaled to hundredths.
        float chance = UnityEngine.Random.Range(0, desireCount) * 0.01f;

        // Succeeds when the roll is at least 11, or outright when the scaled desire is above 22.
        // At desire 20, rolls 11 to 19 win, which is 9 of 20.
        if (chance > 0.1f || (desireCount > 22))
        {
            LatestSaleCount = 25;
            BiscuitsBought += 25;
            BiscuitDesireCount = 0;
            ui.OnFBSellSuccess();
            LastSaleTime = Time.time;
            if (PLServer.Instance != null)
            {
                PLServer.Instance.photonView.RpcSecure("ClientSoldBiscuits", PhotonTargets.MasterClient, true, new object[]
                {
                    PLNetworkManager.Instance.LocalPlayerID,
                    25,
                });
                if (PLNetworkManager.Instance.LocalPlayer == seller)
                {
                    PLGameProgressManager.Instance.OnBiscuitsSold(25);
                }
            }
        }
        else
        {
            ui.OnFBSellFailure();
            LastNoSaleTime = Time.time;
            // The attempt is taken from the local player, not from the seller argument.
            PLNetworkManager.Instance.LocalPlayer.FBSellAttemptsLeft--;
        }
        // A hard sell advances the step by two; every other action advances it by one.
        StepID += 2;
    }
    // The amount to sell, should be called only by the local player.
    public void SoftSell(PLUIInsideWorldUI ui, PLPlayer seller)
    {
        int desireCount = GetScaledBiscuitDesireCount(seller);
        float chance = UnityEngine.Random.Range(0, desireCount) * 0.01f;

        // The bar is lower than in HardSell: a roll of 5 or more succeeds, and any scaled desire
        // above 4 always does.
        if (chance > 0.04f || (desireCount > 4))
        {
            // Sells a fifth of the scaled desire, so a scaled 12 sells 2. That amount is then
            // subtracted from the unscaled BiscuitDesireCount field.
            int amount = Mathf.RoundToInt(desireCount * 0.2F);
            LatestSaleCount = amount;
            BiscuitDesireCount -= amount;
            BiscuitsBought += amount;
            ui.OnFBSellSuccess();
            LastSaleTime = Time.time;
            if (PLServer.Instance != null)
            {
                PLServer.Instance.photonView.RpcSecure("ClientSoldBiscuits", PhotonTargets.MasterClient, true, new object[]
                {
                    PLNetworkManager.Instance.LocalPlayerID,
                    amount,
                });
                if (PLNetworkManager.Instance.LocalPlayer == seller)
                {
                    PLGameProgressManager.Instance.OnBiscuitsSold(amount);
                }
            }
        }
        else
        {
            ui.OnFBSellFailure();
            LastNoSaleTime = Time.time;
            PLNetworkManager.Instance.LocalPlayer.FBSellAttemptsLeft--;
        }
        StepID += 1;
    }

    // The customer is annoyed and the desire was set to 0, should be called only by the local player.
    public void BackOff(PLUIInsideWorldUI ui, PLPlayer seller)
    {
        BiscuitDesireCount = 0;
        StepID += 1;
    }

    // The customer found a loosely held crate, should be called only by the local player.
    public void SellCrate(PLUIInsideWorldUI ui, PLPlayer seller)
    {
        int desireCount = GetScaledBiscuitDesireCount(seller);
        // Unlike the other sells, the chance is linear in the scaled desire and compared against
        // Random.value. A scaled desire of 30 gives a 30 percent chance.
        float chance = desireCount * 0.01f;

        float rand = UnityEngine.Random.value;
        // BoughtCrate allows only one crate per buyer. Once it is set, every later call takes the
        // failure branch and spends an attempt.
        if (rand < chance && !BoughtCrate)
        {
            BoughtCrate = true;
            LatestSaleCount = 100;
            BiscuitsBought += 100;
            ui.OnFBSellSuccess();
            LastSaleTime = Time.time;
            if (PLServer.Instance != null)
            {
                // Sends a crate RPC and a separate 100‑biscuit RPC, so the master receives both.
                PLServer.Instance.photonView.RpcSecure("ClientSoldCrate", PhotonTargets.MasterClient, true, new object[]
                {
                    PLNetworkManager.Instance.LocalPlayerID,
                    1,
                });
                PLServer.Instance.photonView.RpcSecure("ClientSoldBiscuits", PhotonTargets.MasterClient, true, new object[]
                {
                    PLNetworkManager.Instance.LocalPlayerID,
                    100,
                });
                if (PLNetworkManager.Instance.LocalPlayer == seller)
                {
                    PLGameProgressManager.Instance.OnBiscuitsSold(100);
                }
            }
        }
        else
        {
            ui.OnFBSellFailure();
            LastNoSaleTime = Time.time;
            PLNetworkManager.Instance.LocalPlayer.FBSellAttemptsLeft--;
        }
        StepID += 1;
    }
}
