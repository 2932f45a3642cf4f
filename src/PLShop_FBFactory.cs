/*
 * Stocks a recipe vendor with up to eight randomly chosen recipe modules and shows a fixed
 * greeting each frame. Each module is drawn by mapping a random number to one of 24 weighted
 * slots. Start marks the shop as a space trader after base.Start.
 */
using UnityEngine;

public class PLShop_FBFactory : PLShop
{
	protected override void Start()
	{
		base.Start();
		Name = "Товары компании Fluffy Biscuit";
		Desc = "Поставщик рецептов";
		SpaceTrader = true;
	}

	public override void CreateInitialWares(TraderPersistantDataEntry inPDE)
	{
		base.CreateInitialWares(inPDE);
		if (inPDE != null)
		{
			for (int i = 0; i < 8; i++)
			{
				// The upper bound is exclusive, so values run 0 to 4999999; taken mod 24, they
				// land on each remainder almost evenly.
				int num = Random.Range(0, 5000000);
				int num2 = 24;
				int num3 = num % num2;
				PLFBRecipeModule pLFBRecipeModule = null;
				float inGrade = 4f;
				// A recipe with two remainders gets twice the chance of one with a single
				// remainder; remainders 0 to 2 give accuracy, 3 in 24. Remainders 18, 19 and 21
				// match no case and leave the module null, so on average about 7 of the 8 draws
				// add a ware.
				switch (num3)
				{
				case 0:
				case 1:
				case 2:
					pLFBRecipeModule = new PLFBRecipeModule(FBRecipe.E_ACCURACY);
					break;
				case 3:
				case 4:
					pLFBRecipeModule = new PLFBRecipeModule(FBRecipe.E_EMERGENCY);
					break;
				case 5:
				case 6:
					pLFBRecipeModule = new PLFBRecipeModule(FBRecipe.E_FROZEN);
					break;
				case 7:
				case 8:
					pLFBRecipeModule = new PLFBRecipeModule(FBRecipe.E_FUNKY);
					break;
				case 9:
				case 10:
					pLFBRecipeModule = new PLFBRecipeModule(FBRecipe.E_GARLIC);
					break;
				case 11:
				case 12:
					pLFBRecipeModule = new PLFBRecipeModule(FBRecipe.E_GRENADE_DMG);
					break;
				case 13:
					pLFBRecipeModule = new PLFBRecipeModule(FBRecipe.E_HEALBERRY_CRUMBLE);
					break;
				case 14:
				case 15:
					pLFBRecipeModule = new PLFBRecipeModule(FBRecipe.E_HEALTHY);
					break;
				case 16:
				case 17:
					pLFBRecipeModule = new PLFBRecipeModule(FBRecipe.E_HEARTY);
					break;
				case 20:
					pLFBRecipeModule = new PLFBRecipeModule(FBRecipe.E_SPICY_CRUMBLE);
					break;
				case 22:
					pLFBRecipeModule = new PLFBRecipeModule(FBRecipe.E_LUCKY);
					break;
				case 23:
					pLFBRecipeModule = new PLFBRecipeModule(FBRecipe.E_REVIVE);
					break;
				}
				if (pLFBRecipeModule != null)
				{
					inPDE.ServerAddWare(pLFBRecipeModule);
				}
			}
		}
	}

	protected override void Update()
	{
		base.Update();
		if (MyTextParagraph != null)
		{
			MyTextParagraph.Text = "Поменяйте свои рецепты здесь! Продавайте больше печенья!";
		}
	}
}
