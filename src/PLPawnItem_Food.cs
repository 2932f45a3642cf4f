/*
 * Models a food or drink inventory item whose food type sets its healing, price, alcohol, biscuit
 * madness, display name and prefab. The constructor fixes these values once from the type. The
 * stat-line and name methods read them back for the item tooltip. OnAction consumes the item: it
 * plays a sound, raises blood alcohol, changes health by race, removes the item from its inventory
 * and adds madness. For effect biscuits, OnAction also puts a timed status effect in the pawn's
 * single effect slot, scaled by the cooked level.
 */
using UnityEngine;

public class PLPawnItem_Food : PLPawnItem
{
	public float HealAmt;

	private float AlcoholContent;

	private float FBMadnessAmt;

	/// <summary>
	/// Plain values by kind: meals heal 25 to 50, snacks 5 to 20 and drinks 5 to 10; engine sludge
	/// (BAR_CUP_1) hurts everyone but the race that PLPawnItem_Food.OnAction heals with it. Drinks
	/// get the "Drink" action and the rest "Eat"; beers hold 5% alcohol, wine 12%, spirits more;
	/// every biscuit adds 0.05 biscuit madness. Each item weighs 1.
	/// </summary>
	public PLPawnItem_Food(EFoodType inType)
	{
		PawnItemType = EPawnItemType.E_FOOD;
		SubType = (int)inType;
		Weight = 1f;
		// Types that no case below names keep these defaults of 20 healing and a price of 40.
		HealAmt = 20f;
		m_MarketPrice = 40;
		bool isDrink = false;
		switch (inType)
		{
		case EFoodType.PERFECT_BISC:
		case EFoodType.JUMBO_BISC:
		case EFoodType.JERKY_STICK_COLLECTION:
		case EFoodType.OVERSIZED_BISCUIT:
			HealAmt = 40f;
			m_MarketPrice = 80;
			break;
		case EFoodType.DEHY_SANDWICH:
			HealAmt = 25f;
			m_MarketPrice = 50;
			break;
		case EFoodType.CU_RATIONS_CAN:
		case EFoodType.WD_RATIONS:
			HealAmt = 30f;
			m_MarketPrice = 60;
			break;
		case EFoodType.SAND_SHARK_FILET:
			HealAmt = 35f;
			m_MarketPrice = 70;
			break;
		case EFoodType.CU_RATIONS_EMERGENCY:
			HealAmt = 50f;
			m_MarketPrice = 100;
			break;
		case EFoodType.JERKY_STICK:
		case EFoodType.FUNGAL_SPORE_POD:
			HealAmt = 10f;
			m_MarketPrice = 20;
			break;
		case EFoodType.SPACE_APPLE:
		case EFoodType.ANT_MEAT:
			HealAmt = 15f;
			m_MarketPrice = 30;
			break;
		case EFoodType.CANDY_PACK:
			HealAmt = 5f;
			m_MarketPrice = 10;
			break;
		case EFoodType.EARL_GREY_TEA:
			HealAmt = 10f;
			m_MarketPrice = 20;
			isDrink = true;
			break;
		case EFoodType.BAR_CUP_1:
			HealAmt = -10f;
			m_MarketPrice = 5;
			isDrink = true;
			break;
		case EFoodType.SYLVAASSI_BREW:
		case EFoodType.BAR_CUP_2:
		case EFoodType.BAR_CUP_3:
		case EFoodType.BOTTLED_SYLVASSI_BREW:
			HealAmt = 5f;
			m_MarketPrice = 30;
			AlcoholContent = 0.05f;
			isDrink = true;
			break;
		case EFoodType.BALMY_GLOOM:
		case EFoodType.BAR_CUP_7:
			HealAmt = 5f;
			m_MarketPrice = 40;
			AlcoholContent = 0.1f;
			isDrink = true;
			break;
		case EFoodType.BAR_CUP_5:
			HealAmt = 5f;
			m_MarketPrice = 50;
			AlcoholContent = 0.12f;
			isDrink = true;
			break;
		case EFoodType.BAR_CUP_4:
			HealAmt = 5f;
			m_MarketPrice = 60;
			AlcoholContent = 0.2f;
			isDrink = true;
			break;
		case EFoodType.BAR_CUP_6:
			HealAmt = 5f;
			m_MarketPrice = 80;
			AlcoholContent = 0.4f;
			isDrink = true;
			break;
		}
		// Three biscuits are matched by name, and every type from REVIVAL_BISCUIT upward is
		// matched by enum order, so a value added after it in the enum also counts as a biscuit.
		// This runs after the switch, so it overrides prices set there: PERFECT_BISC drops from 80
		// to 2.
		if (inType == EFoodType.CLASSIC_BISC || inType == EFoodType.PERFECT_BISC || inType == EFoodType.JUMBO_BISC || inType >= EFoodType.REVIVAL_BISCUIT)
		{
			FBMadnessAmt = 0.05f;
			// A shop pays half: 1 credit a biscuit, as the biscuit buyers do.
			m_MarketPrice = 2;
		}
		// The action string chosen here is the one OnAction compares against.
		AddAvailableAction(isDrink ? "Drink" : "Eat");
	}

	public override string GetStatLineLeft()
	{
		// A drink without alcohol has 0 and gets no Alcohol row. GetStatLineRight uses the same
		// test, so the label and value columns keep the same number of rows.
		if (AlcoholContent > 0.01f)
		{
			return "Weight\nHeal Amount\nAlcohol\n";
		}
		return "Weight\nHeal Amount\n";
	}

	public override string GetStatLineRight()
	{
		if (AlcoholContent > 0.01f)
		{
			// The fraction is shown as a whole percent: 0.4 becomes "40%" and 0.12 becomes "12%".
			return Weight.ToString("0") + "\n" + HealAmt.ToString("0") + "\n" + Mathf.RoundToInt(AlcoholContent * 100f).ToString() + "%\n";
		}
		return Weight.ToString("0") + "\n" + HealAmt.ToString("0") + "\n";
	}

	public override string GetExtraLineRight()
	{
		// Adds the cooked-level text for base.Level below the base class's extra line.
		return base.GetExtraLineRight() + "\n" + PLFluffyOven.GetBiscuitCookedLevel_String(base.Level);
	}

	/// <summary>
	/// Turns the cooked level into a status effect strength: level 2 gives 1.25, levels 1 and 3
	/// give 0.75, and any other level gives 1.
	/// </summary>
	private float GenericStatMultiplierBasedOnCookedLevel()
	{
		switch (base.Level)
		{
		case 1:
		case 3:
			return 0.75f;
		case 2:
			return 1.25f;
		default:
			return 1f;
		}
	}

	public override string GetItemName()
	{
		// Display names by subtype. A type with no case gets an empty name.
		switch ((EFoodType)SubType)
		{
		case EFoodType.JUMBO_BISC:
			return "Печенье \"Джамбо\"";
		case EFoodType.SYLVAASSI_BREW:
			return "Сильвасское пиво";
		case EFoodType.CLASSIC_BISC:
			return "\"Классическое\" печенье";
		case EFoodType.PERFECT_BISC:
			return "\"Отличное\" печенье";
		case EFoodType.DEHY_SANDWICH:
			return "Дегидрированный сэндвич";
		case EFoodType.JERKY_STICK:
			return "Сладкая палочка";
		case EFoodType.JERKY_STICK_COLLECTION:
			return "Коллекция сладких палочек";
		case EFoodType.SAND_SHARK_FILET:
			return "Филе маринованной песчаной акулы";
		case EFoodType.EARL_GREY_TEA:
			return "Чай Эрл Грей";
		case EFoodType.SPACE_APPLE:
			return "Яблоко";
		case EFoodType.CU_RATIONS_CAN:
			return "CU Рацион";
		case EFoodType.CU_RATIONS_EMERGENCY:
			return "CU Экстренный рацион";
		case EFoodType.WD_RATIONS:
			return "WD Рацион";
		case EFoodType.NUTRIENT_PACKET:
			return "Пакет протеина";
		case EFoodType.CANDY_PACK:
			return "Конфеты";
		case EFoodType.BAR_CUP_1:
			return "Осадок двигателя";
		case EFoodType.BAR_CUP_2:
			return "Порт Эль";
		case EFoodType.BAR_CUP_3:
			return "Сильвасское пиво";
		case EFoodType.BALMY_GLOOM:
			return "Мрачный бальзам";
		case EFoodType.BOTTLED_SYLVASSI_BREW:
			return "Бутыллированное сильвасское пиво";
		case EFoodType.FUNGAL_SPORE_POD:
			return "Грибной нарост";
		case EFoodType.BAR_CUP_4:
			return "Специальное предложение Халли";
		case EFoodType.BAR_CUP_5:
			return "Вино";
		case EFoodType.BAR_CUP_6:
			return "Ром новобранцев";
		case EFoodType.BAR_CUP_7:
			return "Джентльменский колер";
		case EFoodType.ANT_MEAT:
			return "Мясо дрона";
		case EFoodType.REVIVAL_BISCUIT:
			return "Печенье долгой жизни";
		case EFoodType.OXYGEN_BISCUIT:
			return "Вакуумное печенье";
		case EFoodType.EMERGENCY_BISCUIT:
			return "Экстренное печенье";
		case EFoodType.STAMINA_BISCUIT:
			return "Печенье энергии";
		case EFoodType.HEARTY_BISCUIT:
			return "Печенье для сердца";
		case EFoodType.HEALTH_REGEN_BISCUIT:
			return "Печенье для здоровья";
		case EFoodType.ACCURACY_BISCUIT:
			return "Бисквит из морковного пирога";
		case EFoodType.OVERSIZED_BISCUIT:
			return "Печенье из цельной пшеницы";
		case EFoodType.HEALBERRY_CRUMBLE_BISCUIT:
			return "Кроличье печенье";
		case EFoodType.SUGAR_BISCUIT:
			return "Сахарное печенье";
		case EFoodType.GARLIC_BISCUIT:
			return "Чесночное печенье";
		case EFoodType.FUNKY_BISCUIT:
			return "Веселое печенье";
		case EFoodType.SPICY_BISCUIT:
			return "Рассыпчатое печенье";
		case EFoodType.SPICY_CRUMBLE_BISCUIT:
			return "Пряное рассыпчатое печенье";
		case EFoodType.FROZEN_BISCUIT:
			return "Замороженное печенье";
		case EFoodType.MOLTEN_BISCUIT:
			return "Топленое печенье";
		case EFoodType.GRENADE_DAMAGE_BISCUIT:
			return "Печенье урона гранат";
		case EFoodType.LUCKY_BISCUIT:
			return "Печенье удачи";
		default:
			return string.Empty;
		}
	}

	public override string GetTypeString()
	{
		return "Food";
	}

	public override GameObject GetVisualPrefab()
	{
		// Each case picks a fixed slot in PLGlobal.Instance.FoodPrefabs. Types not listed fall
		// back to the base item's prefab.
		switch ((EFoodType)SubType)
		{
		case EFoodType.JERKY_STICK:
			return PLGlobal.Instance.FoodPrefabs[4];
		case EFoodType.JERKY_STICK_COLLECTION:
			return PLGlobal.Instance.FoodPrefabs[8];
		case EFoodType.DEHY_SANDWICH:
			return PLGlobal.Instance.FoodPrefabs[10];
		case EFoodType.SPACE_APPLE:
			return PLGlobal.Instance.FoodPrefabs[0];
		case EFoodType.SAND_SHARK_FILET:
			return PLGlobal.Instance.FoodPrefabs[1];
		case EFoodType.CU_RATIONS_CAN:
			return PLGlobal.Instance.FoodPrefabs[11];
		case EFoodType.CU_RATIONS_EMERGENCY:
			return PLGlobal.Instance.FoodPrefabs[7];
		case EFoodType.NUTRIENT_PACKET:
			return PLGlobal.Instance.FoodPrefabs[2];
		case EFoodType.CLASSIC_BISC:
			return PLGlobal.Instance.FoodPrefabs[27];
		case EFoodType.PERFECT_BISC:
			return PLGlobal.Instance.FoodPrefabs[37];
		case EFoodType.CANDY_PACK:
			return PLGlobal.Instance.FoodPrefabs[14];
		case EFoodType.WD_RATIONS:
			return PLGlobal.Instance.FoodPrefabs[9];
		case EFoodType.BAR_CUP_1:
			return PLGlobal.Instance.FoodPrefabs[15];
		case EFoodType.BAR_CUP_2:
			return PLGlobal.Instance.FoodPrefabs[16];
		case EFoodType.BAR_CUP_3:
			return PLGlobal.Instance.FoodPrefabs[17];
		case EFoodType.BALMY_GLOOM:
			return PLGlobal.Instance.FoodPrefabs[18];
		case EFoodType.BOTTLED_SYLVASSI_BREW:
			return PLGlobal.Instance.FoodPrefabs[19];
		case EFoodType.FUNGAL_SPORE_POD:
			return PLGlobal.Instance.FoodPrefabs[20];
		case EFoodType.BAR_CUP_4:
			return PLGlobal.Instance.FoodPrefabs[21];
		case EFoodType.BAR_CUP_5:
			return PLGlobal.Instance.FoodPrefabs[22];
		case EFoodType.BAR_CUP_6:
			return PLGlobal.Instance.FoodPrefabs[23];
		case EFoodType.BAR_CUP_7:
			return PLGlobal.Instance.FoodPrefabs[24];
		case EFoodType.ANT_MEAT:
			return PLGlobal.Instance.FoodPrefabs[25];
		case EFoodType.REVIVAL_BISCUIT:
			return PLGlobal.Instance.FoodPrefabs[34];
		case EFoodType.OXYGEN_BISCUIT:
			return PLGlobal.Instance.FoodPrefabs[25];
		case EFoodType.EMERGENCY_BISCUIT:
			return PLGlobal.Instance.FoodPrefabs[28];
		case EFoodType.STAMINA_BISCUIT:
			return PLGlobal.Instance.FoodPrefabs[25];
		case EFoodType.HEARTY_BISCUIT:
			return PLGlobal.Instance.FoodPrefabs[33];
		case EFoodType.HEALTH_REGEN_BISCUIT:
			return PLGlobal.Instance.FoodPrefabs[32];
		case EFoodType.ACCURACY_BISCUIT:
			return PLGlobal.Instance.FoodPrefabs[26];
		case EFoodType.LUCKY_BISCUIT:
			return PLGlobal.Instance.FoodPrefabs[35];
		case EFoodType.MOLTEN_BISCUIT:
			return PLGlobal.Instance.FoodPrefabs[36];
		case EFoodType.SPICY_BISCUIT:
			return PLGlobal.Instance.FoodPrefabs[38];
		case EFoodType.SPICY_CRUMBLE_BISCUIT:
			return PLGlobal.Instance.FoodPrefabs[39];
		case EFoodType.SUGAR_BISCUIT:
			return PLGlobal.Instance.FoodPrefabs[40];
		case EFoodType.FUNKY_BISCUIT:
			return PLGlobal.Instance.FoodPrefabs[30];
		case EFoodType.HEALBERRY_CRUMBLE_BISCUIT:
			return PLGlobal.Instance.FoodPrefabs[31];
		case EFoodType.FROZEN_BISCUIT:
			return PLGlobal.Instance.FoodPrefabs[29];
		default:
			return base.GetVisualPrefab();
		}
	}

	public static PLWare CreateRandom(float inRarity, int inSeed)
	{
		PLRand pLRand = new PLRand(inSeed);
		// The food type is the seeded draw's remainder by 14, so only the first 14 enum values can
		// come out of this.
		return new PLPawnItem_Food((EFoodType)(pLRand.Next() % 14));
	}

	public override bool OnAction(string inAction)
	{
		// With no owning pawn nothing is consumed, and the action goes straight to the base class.
		if (MySetupPawn == null)
		{
			return base.OnAction(inAction);
		}
		if (inAction == "Eat" || inAction == "Drink")
		{
			// Flagged before the item is removed below, so the tab menu rebuilds the local
			// inventory without it.
			PLTabMenu.Instance.ShouldRecreateLocalInventory = true;
			if (inAction == "Eat")
			{
				// Subtypes 0, 1 and 25 to 42 play the biscuit sound; any other eaten item plays
				// the generic eating sound.
				if (SubType == 0 || SubType == 1 || (SubType >= 25 && SubType <= 42))
				{
					PLMusic.PostEvent("play_sx_player_item_biscuit_eat", MySetupPawn.gameObject);
				}
				else
				{
					PLMusic.PostEvent("play_sx_player_item_eat", MySetupPawn.gameObject);
				}
			}
			if (inAction == "Drink" && MySetupPawn.GetPlayer() != null)
			{
				// Blood alcohol rises by twice the drink's content: wine at 0.12 adds 0.24.
				MySetupPawn.GetPlayer().BAC += AlcoholContent * 2f;
			}
			// RaceID 1 heals by HealAmt, except that subtype 15 always gives a flat 80. RaceID 2
			// gets no health change at all. A pawn with no player, or with any other race, heals
			// by HealAmt, which is negative for some drinks.
			if (MySetupPawn.GetPlayer() != null && MySetupPawn.GetPlayer().RaceID == 1)
			{
				if (SubType == 15)
				{
					MySetupPawn.Health += 80f;
				}
				else
				{
					MySetupPawn.Health += HealAmt;
				}
			}
			else if (MySetupPawn.GetPlayer() == null || MySetupPawn.GetPlayer().RaceID != 2)
			{
				MySetupPawn.Health += HealAmt;
			}
			// Keeps health within 0 to MaxHealth, so a negative HealAmt cannot drop it below zero
			// and overhealing is cut off.
			MySetupPawn.Health = Mathf.Clamp(MySetupPawn.Health, 0f, MySetupPawn.MaxHealth);
			// The item leaves the inventory before the effect is applied; the method still reads
			// its own fields afterwards.
			MyInventory.RemoveItem(this);
			MySetupPawn.BiscuitMadnessAmt += FBMadnessAmt;
			EFoodType eFoodType = (EFoodType)SubType;
			if (eFoodType == EFoodType.FUNKY_BISCUIT)
			{
				// The same item in the same galaxy always rolls the same effect. A negative sum
				// leaves a negative remainder, which lands in default and so gives the same result
				// as 0.
				switch ((NetID + PLServer.Instance.GalaxySeed) % 10)
				{
				default:
				case 0:
					eFoodType = EFoodType.ACCURACY_BISCUIT;
					break;
				case 1:
					eFoodType = EFoodType.EMERGENCY_BISCUIT;
					break;
				case 2:
					eFoodType = EFoodType.HEALTH_REGEN_BISCUIT;
					break;
				case 3:
					eFoodType = EFoodType.HEARTY_BISCUIT;
					break;
				case 4:
					eFoodType = EFoodType.OXYGEN_BISCUIT;
					break;
				case 5:
					eFoodType = EFoodType.REVIVAL_BISCUIT;
					break;
				case 6:
					eFoodType = EFoodType.SPICY_BISCUIT;
					break;
				case 7:
					eFoodType = EFoodType.MOLTEN_BISCUIT;
					break;
				case 8:
					eFoodType = EFoodType.HEALBERRY_CRUMBLE_BISCUIT;
					break;
				case 9:
					eFoodType = EFoodType.SPICY_CRUMBLE_BISCUIT;
					break;
				}
			}
			// The effect's start time is the estimated server time, so effects are only built when
			// a server instance exists.
			if (PLServer.Instance != null)
			{
				PawnStatusEffect statusEffect = null;
				switch (eFoodType)
				{
				case EFoodType.ACCURACY_BISCUIT:
					statusEffect = new PawnStatusEffect(PLServer.Instance.GetEstimatedServerMs(), EPawnStatusEffectType.ACCURACY, GenericStatMultiplierBasedOnCookedLevel());
					break;
				case EFoodType.EMERGENCY_BISCUIT:
					statusEffect = new PawnStatusEffect(PLServer.Instance.GetEstimatedServerMs(), EPawnStatusEffectType.EMERGENCY, GenericStatMultiplierBasedOnCookedLevel());
					break;
				case EFoodType.HEALTH_REGEN_BISCUIT:
					statusEffect = new PawnStatusEffect(PLServer.Instance.GetEstimatedServerMs(), EPawnStatusEffectType.HEALTH_REGEN, GenericStatMultiplierBasedOnCookedLevel());
					break;
				case EFoodType.OXYGEN_BISCUIT:
					statusEffect = new PawnStatusEffect(PLServer.Instance.GetEstimatedServerMs(), EPawnStatusEffectType.OXYGEN, GenericStatMultiplierBasedOnCookedLevel());
					break;
				case EFoodType.REVIVAL_BISCUIT:
					statusEffect = new PawnStatusEffect(PLServer.Instance.GetEstimatedServerMs(), EPawnStatusEffectType.REVIVAL, GenericStatMultiplierBasedOnCookedLevel());
					break;
				case EFoodType.SPICY_BISCUIT:
					statusEffect = new PawnStatusEffect(PLServer.Instance.GetEstimatedServerMs(), EPawnStatusEffectType.SPICY, GenericStatMultiplierBasedOnCookedLevel());
					break;
				case EFoodType.SPICY_CRUMBLE_BISCUIT:
					statusEffect = new PawnStatusEffect(PLServer.Instance.GetEstimatedServerMs(), EPawnStatusEffectType.SPICY_TEAM, GenericStatMultiplierBasedOnCookedLevel());
					break;
				case EFoodType.GRENADE_DAMAGE_BISCUIT:
					statusEffect = new PawnStatusEffect(PLServer.Instance.GetEstimatedServerMs(), EPawnStatusEffectType.GRENADE_DMG_UP, GenericStatMultiplierBasedOnCookedLevel());
					break;
				case EFoodType.HEALBERRY_CRUMBLE_BISCUIT:
					statusEffect = new PawnStatusEffect(PLServer.Instance.GetEstimatedServerMs(), EPawnStatusEffectType.HEAL_TEAM, GenericStatMultiplierBasedOnCookedLevel());
					break;
				case EFoodType.LUCKY_BISCUIT:
					statusEffect = new PawnStatusEffect(PLServer.Instance.GetEstimatedServerMs(), EPawnStatusEffectType.LUCKY, GenericStatMultiplierBasedOnCookedLevel());
					break;
				case EFoodType.MOLTEN_BISCUIT:
					statusEffect = new PawnStatusEffect(PLServer.Instance.GetEstimatedServerMs(), EPawnStatusEffectType.MOLTEN, GenericStatMultiplierBasedOnCookedLevel());
					break;
				case EFoodType.HEARTY_BISCUIT:
					statusEffect = new PawnStatusEffect(PLServer.Instance.GetEstimatedServerMs(), EPawnStatusEffectType.HEARTY, GenericStatMultiplierBasedOnCookedLevel());
					break;
				case EFoodType.FROZEN_BISCUIT:
					statusEffect = new PawnStatusEffect(PLServer.Instance.GetEstimatedServerMs(), EPawnStatusEffectType.GUN_COOLING, GenericStatMultiplierBasedOnCookedLevel());
					break;
				case EFoodType.GARLIC_BISCUIT:
					statusEffect = new PawnStatusEffect(PLServer.Instance.GetEstimatedServerMs(), EPawnStatusEffectType.LIFESTEAL, GenericStatMultiplierBasedOnCookedLevel());
					break;
				}
				// Types without an effect case leave this null and add nothing.
				if (statusEffect != null)
				{
					if (MySetupPawn.MyStatusEffects.Count == 0)
					{
						MySetupPawn.MyStatusEffects.Add(statusEffect);
					}
					else if (MySetupPawn.MyStatusEffects[0] != null && MySetupPawn.MyStatusEffects[0].Type == statusEffect.Type)
					{
						// Eating the same effect type again does not stack strength: the running
						// effect keeps its own strength and only its end time grows by the new
						// effect's duration.
						MySetupPawn.MyStatusEffects[0].EndTime += statusEffect.EndTime - statusEffect.StartTime;
					}
					else
					{
						// A different effect type replaces whatever sits in slot 0, so the pawn
						// holds one food effect at a time.
						MySetupPawn.MyStatusEffects.Clear();
						MySetupPawn.MyStatusEffects.Add(statusEffect);
					}
				}
			}
		}
		// The base class still handles the action after consumption, as it does for all other
		// actions.
		return base.OnAction(inAction);
	}
}
