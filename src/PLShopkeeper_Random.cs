/*
 * A shopkeeper that is not a space trader and whose starting stock adds up to 25 randomly chosen
 * pawn items after the base and configured stock. Item level falls as the server's chaos level
 * rises.
 */
using System;
using UnityEngine;

public class PLShopkeeper_Random : PLShopkeeper
{
	public PLShopkeeper_Random()
	{
		this.m_SpaceTrader = false;
	}

	public override void CreateInitialWares(TraderPersistantDataEntry inPDE)
	{
		base.CreateInitialWares(inPDE);
		if (inPDE != null)
		{
			for (int i = 0; i < 25; i++)
			{
				// The integer range excludes 25, so values run from 0 to 24. Values 1 to 9 pick a
				// specific item, while 0 and 10 to 24 fall through to food, so food is chosen
				// about 16 times in 25.
				int num = UnityEngine.Random.Range(0, 25);
				PLWare inWare = null;
				// For example, chaos level 2 gives item level 5.
				float inLevel = 7f - PLServer.Instance.ChaosLevel;
				switch (num)
				{
				default:
					inWare = PLPawnItem_Food.CreateRandom(inLevel, UnityEngine.Random.Range(0, 50000));
					break;
				case 1:
					inWare = PLPawnItem_BurstPistol.CreateRandom(inLevel, UnityEngine.Random.Range(0, 50000));
					break;
				case 2:
					inWare = PLPawnItem_FireGun.CreateRandom(inLevel, UnityEngine.Random.Range(0, 50000));
					break;
				case 3:
					inWare = PLPawnItem_PhasePistol.CreateRandom(inLevel, UnityEngine.Random.Range(0, 50000));
					break;
				case 4:
					inWare = PLPawnItem_Ranger.CreateRandom(inLevel, UnityEngine.Random.Range(0, 50000));
					break;
				case 5:
					inWare = PLPawnItem_RepairGun.CreateRandom(inLevel, UnityEngine.Random.Range(0, 50000));
					break;
				case 6:
					inWare = PLPawnItem_PierceLaserPistol.CreateRandom(inLevel, UnityEngine.Random.Range(0, 50000));
					break;
				case 7:
					inWare = PLPawnItem_SmugglersPistol.CreateRandom(inLevel, UnityEngine.Random.Range(0, 50000));
					break;
				case 8:
					inWare = PLPawnItem_Scanner.CreateRandom(inLevel, UnityEngine.Random.Range(0, 50000));
					break;
				case 9:
					inWare = PLPawnItem_HandShotgun.CreateRandom(inLevel, UnityEngine.Random.Range(0, 50000));
					break;
				}
				// Items whose creation returns null are skipped, so fewer than 25 wares can be
				// added.
				if (inWare != null)
				{
					inPDE.ServerAddWare(inWare);
				}
			}
		}
	}
}
