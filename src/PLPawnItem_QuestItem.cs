/*
 * Represents quest items whose SubType selects both a fixed display name and a visual prefab,
 * while the type string and the empty extra lines are the same for all.
 */
using UnityEngine;

public class PLPawnItem_QuestItem : PLPawnItem
{
	/// <summary>
	/// SubType is stored as given with no range check; values outside 0–18 fall to the default
	/// branches of GetItemName and GetVisualPrefab.
	/// </summary>
	public PLPawnItem_QuestItem(int inSubType)
	{
		this.PawnItemType = EPawnItemType.E_QUEST_ITEM;
		this.SubType = inSubType;
	}

	public override string GetItemName()
	{
		// SubTypes 0–18 each return a fixed name without base.GetItemEnd(); any other value
		// returns the generic "Quest Item" name with the suffix appended.
		switch (this.SubType)
		{
		case 0:
			return "Журналы доставки";
		case 1:
			return "Зашифрованные журналы";
		case 2:
			return "Исследовательская медаль";
		case 3:
			return "Терморегулятор";
		case 4:
			return "Древний зеленый артефакт";
		case 5:
			return "Древний красный артефакт";
		case 6:
			return "Батарея сенсорной станции";
		case 7:
			return "Необработанное варп-топливо";
		case 8:
			return "Запечатанная коробка";
		case 9:
			return "Яйцо песчаной акулы";
		case 10:
			return "Исследовательские журналы";
		case 11:
			return "Металлическая сфера";
		case 12:
			return "Табличка чужих";
		case 13:
			return "Большое яйцо";
		case 14:
			return "Странный ключ";
		case 15:
			return "Журналы сенсоров";
		case 16:
			return "Аудиозапись Фароса";
		case 17:
			return "Катушка сладостей";
		case 18:
			return "Фильтр отходов";
		default:
			return "Quest Item" + base.GetItemEnd();
		}
	}

	public override GameObject GetVisualPrefab()
	{
		// For SubTypes 0–18 this is the same as indexing QuestItemVisualPrefabs by SubType, e.g. 7
		// returns element 7. The array therefore needs at least 19 entries, and any other SubType
		// uses the base prefab.
		switch (this.SubType)
		{
		case 0:
			return PLGlobal.Instance.QuestItemVisualPrefabs[0];
		case 1:
			return PLGlobal.Instance.QuestItemVisualPrefabs[1];
		case 2:
			return PLGlobal.Instance.QuestItemVisualPrefabs[2];
		case 3:
			return PLGlobal.Instance.QuestItemVisualPrefabs[3];
		case 4:
			return PLGlobal.Instance.QuestItemVisualPrefabs[4];
		case 5:
			return PLGlobal.Instance.QuestItemVisualPrefabs[5];
		case 6:
			return PLGlobal.Instance.QuestItemVisualPrefabs[6];
		case 7:
			return PLGlobal.Instance.QuestItemVisualPrefabs[7];
		case 8:
			return PLGlobal.Instance.QuestItemVisualPrefabs[8];
		case 9:
			return PLGlobal.Instance.QuestItemVisualPrefabs[9];
		case 10:
			return PLGlobal.Instance.QuestItemVisualPrefabs[10];
		case 11:
			return PLGlobal.Instance.QuestItemVisualPrefabs[11];
		case 12:
			return PLGlobal.Instance.QuestItemVisualPrefabs[12];
		case 13:
			return PLGlobal.Instance.QuestItemVisualPrefabs[13];
		case 14:
			return PLGlobal.Instance.QuestItemVisualPrefabs[14];
		case 15:
			return PLGlobal.Instance.QuestItemVisualPrefabs[15];
		case 16:
			return PLGlobal.Instance.QuestItemVisualPrefabs[16];
		case 17:
			return PLGlobal.Instance.QuestItemVisualPrefabs[17];
		case 18:
			return PLGlobal.Instance.QuestItemVisualPrefabs[18];
		default:
			return base.GetVisualPrefab();
		}
	}

	public override string GetTypeString()
	{
		return "Quest Item";
	}

	/// <summary>
	/// Both extra lines are empty, so quest items show no extra stat rows.
	/// </summary>
	public override string GetExtraLineLeft()
	{
		return string.Empty;
	}

	public override string GetExtraLineRight()
	{
		return string.Empty;
	}
}
