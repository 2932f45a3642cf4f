/*
 * Stocks a general store with up to twenty random food items and shows a fixed thank-you line
 * every frame. Each item type comes from a random number reduced mod 24 and mapped through a
 * weighted switch. Start sets the name and description after base.Start and clears SpaceTrader.
 */
using UnityEngine;

public class PLShop_FBSpace : PLShop
{
	protected override void Start()
	{
		base.Start();
		Name = "Fluffy Biscuit общий магазин";
		Desc = "Поставщик печенья";
		SpaceTrader = false;
	}

	public override void CreateInitialWares(TraderPersistantDataEntry inPDE)
	{
		base.CreateInitialWares(inPDE);
		if (inPDE != null)
		{
			// Twenty draws. Remainders 11, 12, 18 and 22 have no case, so about 16.7 foods are
			// added on average.
			for (int i = 0; i < 20; i++)
			{
				int num = Random.Range(0, 5000000);
				int num2 = 24;
				int num3 = num % num2;
				PLPawnItem_Food pLPawnItem_Food = null;
				float inGrade = 4f;
				// Example: a draw of 1000 gives 1000 mod 24 = 16, a hearty biscuit; 1002 gives 18
				// and adds nothing.
				switch (num3)
				{
				case 0:
				case 1:
				case 2:
					pLPawnItem_Food = new PLPawnItem_Food(EFoodType.ACCURACY_BISCUIT);
					break;
				case 3:
				case 4:
					pLPawnItem_Food = new PLPawnItem_Food(EFoodType.EMERGENCY_BISCUIT);
					break;
				case 5:
				case 6:
					pLPawnItem_Food = new PLPawnItem_Food(EFoodType.FROZEN_BISCUIT);
					break;
				case 7:
				case 8:
					pLPawnItem_Food = new PLPawnItem_Food(EFoodType.FUNKY_BISCUIT);
					break;
				case 9:
				case 10:
					pLPawnItem_Food = new PLPawnItem_Food(EFoodType.GARLIC_BISCUIT);
					break;
				case 13:
					pLPawnItem_Food = new PLPawnItem_Food(EFoodType.HEALBERRY_CRUMBLE_BISCUIT);
					break;
				case 14:
				case 15:
					pLPawnItem_Food = new PLPawnItem_Food(EFoodType.HEALTH_REGEN_BISCUIT);
					break;
				case 16:
				case 17:
					pLPawnItem_Food = new PLPawnItem_Food(EFoodType.HEARTY_BISCUIT);
					break;
				case 19:
					pLPawnItem_Food = new PLPawnItem_Food(EFoodType.PERFECT_BISC);
					break;
				case 20:
					pLPawnItem_Food = new PLPawnItem_Food(EFoodType.SPICY_CRUMBLE_BISCUIT);
					break;
				case 21:
					pLPawnItem_Food = new PLPawnItem_Food(EFoodType.SUGAR_BISCUIT);
					break;
				case 23:
					pLPawnItem_Food = new PLPawnItem_Food(EFoodType.REVIVAL_BISCUIT);
					break;
				}
				if (pLPawnItem_Food != null)
				{
					inPDE.ServerAddWare(pLPawnItem_Food);
				}
			}
		}
	}

	protected override void Update()
	{
		base.Update();
		if (MyTextParagraph != null)
		{
			MyTextParagraph.Text = "Спасибо, что выбрали компанию Fluffy Biscuit!";
		}
	}
}
