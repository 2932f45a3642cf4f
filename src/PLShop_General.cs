/*
 * Stocks an automated trading station with 50 random ship components of grade 4. A weighted roll
 * over 24 remainders picks each component type, and that type's CreateRandom gets a second random
 * seed for the rest. Start sets only the name and description, and Update shows a fixed line each
 * frame.
 */
using UnityEngine;

public class PLShop_General : PLShop
{
	protected override void Start()
	{
		base.Start();
		Name = "Автоматическая торговая станция";
		Desc = "Поставщик общих товаров";
	}

	public override void CreateInitialWares(TraderPersistantDataEntry inPDE)
	{
		base.CreateInitialWares(inPDE);
		// The early return leaves only the base wares when there is no data entry.
		if (inPDE == null)
		{
			return;
		}
		for (int i = 0; i < 50; i++)
		{
			int num = Random.Range(0, 5000000);
			int num2 = 24;
			int num3 = num % num2;
			PLShipComponent pLShipComponent = null;
			float inGrade = 4f;
			// Every remainder 0 to 23 has a case. Reactors take 3 of 24 and most types take 2,
			// while plating, missiles, maneuver and inertia thrusters, auto turrets, chairs and
			// extractors take 1 each. Example: a roll of 4999999 gives remainder 7, a hull.
			switch (num3)
			{
			case 0:
			case 1:
			case 2:
				pLShipComponent = PLReactor.CreateRandom(inGrade, Random.Range(0, 50000000));
				break;
			case 3:
			case 4:
				pLShipComponent = PLShieldGenerator.CreateRandom(inGrade, Random.Range(0, 50000000));
				break;
			case 5:
			case 6:
				pLShipComponent = PLWarpDrive.CreateRandom(inGrade, Random.Range(0, 50000000));
				break;
			case 7:
			case 8:
				pLShipComponent = PLHull.CreateRandom(inGrade, Random.Range(0, 50000000));
				break;
			case 9:
			case 10:
				pLShipComponent = PLCPU.CreateRandom(inGrade, Random.Range(0, 50000000));
				break;
			case 11:
			case 12:
				pLShipComponent = PLWarpDriveProgram.CreateRandom(inGrade, Random.Range(0, 50000000));
				break;
			case 13:
				pLShipComponent = PLHullPlating.CreateRandom(inGrade, Random.Range(0, 50000000));
				break;
			case 14:
			case 15:
				pLShipComponent = PLThruster.CreateRandom(inGrade, Random.Range(0, 50000000));
				break;
			case 16:
			case 17:
				pLShipComponent = PLTurret.CreateRandom(inGrade, Random.Range(0, 50000000));
				break;
			case 18:
				pLShipComponent = PLTrackerMissile.CreateRandom(inGrade, Random.Range(0, 50000000));
				break;
			case 19:
				pLShipComponent = PLManeuverThruster.CreateRandom(inGrade, Random.Range(0, 50000000));
				break;
			case 20:
				pLShipComponent = PLInertiaThruster.CreateRandom(inGrade, Random.Range(0, 50000000));
				break;
			case 21:
				pLShipComponent = PLAutoTurret.CreateRandom(inGrade, Random.Range(0, 50000000));
				break;
			case 22:
				pLShipComponent = PLCaptainsChair.CreateRandom(inGrade, Random.Range(0, 50000000));
				break;
			case 23:
				pLShipComponent = PLExtractor.CreateRandom(inGrade, Random.Range(0, 50000000));
				break;
			}
			// A draw adds nothing if CreateRandom returns null.
			if (pLShipComponent != null)
			{
				inPDE.ServerAddWare(pLShipComponent);
			}
		}
	}

	protected override void Update()
	{
		base.Update();
		if (MyTextParagraph != null)
		{
			MyTextParagraph.Text = "Продаем товары. Да-да покупайте";
		}
	}
}
