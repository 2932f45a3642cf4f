/*
 * Lets an arena refill station spend the player ship's ammo refill supply instead of its own. Each
 * frame, while no refill is cached, Update searches the registered refills for the first one whose
 * TLI belongs to the encounter's player ship. Every two seconds it tops up ammo-using items of
 * players standing within Range on this station's TLI. It then lowers the borrowed supply and
 * sends the master client a RemoveAmmoSupply request for the same amount. GetSupplyAmount reports
 * that borrowed supply, or zero until a refill has been found.
 */
using UnityEngine;

public class PLAmmoRefill_Arena: PLAmmoRefill
{
    /// <summary>
    /// Stays null until a matching refill is found, so the search repeats every frame until then;
    /// once set it is never cleared here.
    /// </summary>
    private PLAmmoRefill MyRefill;
public override float GetSupplyAmount()
{
    if (MyRefill != null)
    {
        return MyRefill.SupplyAmount;
    }
    return 0f;
}

public override void Update()
{
    if (MyRefill==null)
    {
        foreach (PLAmmoRefill plammoRefill in PLGameStatic.Instance.m_AmmoRefills)
        {
            if (plammoRefill!=null && plammoRefill.MyTLI!=null && plammoRefill.MyTLI.MyShipInfo==PLEncounterManager.Instance.PlayerShip)
            {
                MyRefill = plammoRefill;
                break;
            }
        }
    }
    // LastAmmoCheckTime throttles refills to one pass every two seconds.
    if (Time.time - LastAmmoCheckTime>2f && PLServer.Instance!=null && MyRefill!=null)
    {
        LastAmmoCheckTime = Time.time;
        foreach (PLPlayer plplayer in PLServer.Instance.AllPlayers)
        {
            // Only the local player, or bots when this client is master, are refilled; players
            // with class ID -1 are skipped.
            if (plplayer!=null && plplayer.GetPawn()!=null && (plplayer==PLNetworkManager.Instance.LocalPlayer || (plplayer.IsBot && PhotonNetwork.isMasterClient)) && plplayer.MyCurrentTLI==MyTLI && plplayer.GetClassID()!=-1)
            {
                float num = Vector3.SqrMagnitude(plplayer.GetPawn().transform.position - base.transform.position);
                // Compares squared distances so no square root is needed.
                if (num<Range * Range)
                {
                    foreach (PLPawnItem plpawnItem in plplayer.MyInventory.AllItems)
                    {
                        if (MyRefill.SupplyAmount>0f && plpawnItem!=null && plpawnItem.UsesAmmo)
                        {
                            // Step is 20% of the magazine, rounded up and at least 1: AmmoMax 12
                            // gives 2.4, which becomes 3.
                            int num2 = Mathf.CeilToInt(plpawnItem.AmmoMax * 0.2f);
                            if (num2==0)
                            {
                                num2 = 1;
                            }
                            if (plpawnItem.AmmoCurrent<plpawnItem.AmmoMax)
                            {
                                int ammoCurrent = plpawnItem.AmmoCurrent;
                                PLMusic.PostEvent("play_sx_player_item_grenadelauncher_ammorefill", base.gameObject);
                                plpawnItem.AmmoCurrent += num2;
                                plpawnItem.AmmoCurrent = Mathf.Min(plpawnItem.AmmoCurrent, plpawnItem.AmmoMax);
                                // One full magazine costs 0.1 supply: AmmoMax 12 going from 10 to
                                // 12 rounds costs 2 * 0.1 / 12, about 0.0167.
                                float num3 = Mathf.Abs(plpawnItem.AmmoCurrent - ammoCurrent) * (0.1f / plpawnItem.AmmoMax);
                                // Non-master clients lower the supply locally at once; on the
                                // master this line is skipped, while the request below is sent in
                                // both cases.
                                if (!PhotonNetwork.isMasterClient)
                                {
                                    MyRefill.SupplyAmount -= num3;
                                }
                                if (num3 != 0f && MyRefill.MyTLI != null && MyRefill.MyTLI.MyShipInfo != null)
                                {
                                    int num4 = -1;
                                    // The request names the refill by its index in the ship's
                                    // MyAmmoRefills, so it is sent only when that index is found.
                                    for (int i = 0; i < MyRefill.MyTLI.MyShipInfo.MyAmmoRefills.Length; i++)
                                    {
                                        if (MyRefill.MyTLI.MyShipInfo.MyAmmoRefills[i] == MyRefill)
                                        {
                                            num4 = i;
                                            break;
                                        }
                                    }
                                    if (num4 != -1)
                                    {
                                        PLServer.Instance.photonView.RPC("RemoveAmmoSupply", PhotonTargets.MasterClient, new object[]
                                        {
                                        MyRefill.MyTLI.MyShipInfo.ShipID,
                                        num4,
                                        num3,
                                        PLNetworkManager.Instance.LocalPlayer.GetPlayerID()
                                        });
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}

}
