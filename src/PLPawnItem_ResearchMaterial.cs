/*
 * Represents a research sample whose material type sets its name, visual prefab and a six-slot
 * ResearchResult with one unit in one slot; the right stat line lists the research types with
 * units.
 */
using UnityEngine;

public class PLPawnItem_ResearchMaterial : PLPawnItem
{
	/// <summary>
	/// The name is the type's name in words, e.g. SYLVASSI_STEMS gives "Sylvassi Stems" and IU_03020
	/// gives "IU-03020". Each material holds one unit of one research type, type (material % 6), so
	/// the 19 materials cover all six types.
	/// </summary>
	public PLPawnItem_ResearchMaterial(EResearchMaterialType inType)
	{
		this.PawnItemType = EPawnItemType.E_RESEARCH_MAT;
		this.SubType = (int)inType;
		this.m_MarketPrice = 500;
		// Enum names are split on underscores. A two-part name whose second part starts with a
		// digit is joined with a hyphen; any other name is title-cased part by part and joined
		// with spaces.
		string[] parts = inType.ToString().Split('_');
		if (parts.Length == 2 && char.IsDigit(parts[1][0]))
		{
			base.Name = parts[0] + "-" + parts[1];
		}
		else
		{
			base.Name = string.Join(" ", System.Array.ConvertAll(parts, (string part) => part.Substring(0, 1) + part.Substring(1).ToLower()));
		}
		this.ResearchResult = new int[6];
		this.ResearchResult[(int)inType % 6] = 1;
	}

	public override string GetStatLineLeft()
	{
		return "Содержит";
	}

	public static string GetResearchTypeString(int inID)
	{
		switch (inID)
		{
		default:
			return "<color=#4493BD>Стаманы</color>";
		case 1:
			return "<color=#977C4F>Аэдификаты</color>";
		case 2:
			return "<color=#70A56E>Аэвемеры</color>";
		case 3:
			return "<color=#732968>Сенсуситы</color>";
		case 4:
			return "<color=#FFFFFF>Мутоматы</color>";
		case 5:
		{
			// The grey level cycles each second from 255×0.3 ≈ 77 (hex 4D) up to 255, so the hex
			// always has two digits and the colour pulses; 0.5 s into a second gives 166, #A6A6A6.
			int i = Mathf.RoundToInt(255f * (0.3f + Time.time % 1f * 0.7f));
			string text = i.ToString("X");
			return "<color=#" + text + text + text + ">Вортоситы</color>";
		}
		}
	}

	public static string GetResearchTypeString_NameOnly(int inID)
	{
		switch (inID)
		{
		default:
			return "Стаманы";
		case 1:
			return "Аэдификаты";
		case 2:
			return "Аэвемеры";
		case 3:
			return "Сенсуситы";
		case 4:
			return "Мутоматы";
		case 5:
			return "Вортоситы";
		}
	}

	public override string GetStatLineRight()
	{
		string text = string.Empty;
		// Lists each research type with a positive amount, separated by a comma and a line break;
		// a constructor-built material has one such type.
		for (int i = 0; i < 6; i++)
		{
			if (this.ResearchResult[i] > 0)
			{
				if (text != string.Empty)
				{
					text += ",\n";
				}
				text += PLPawnItem_ResearchMaterial.GetResearchTypeString(i);
			}
		}
		return text;
	}

	public override string GetItemName()
	{
		return base.Name;
	}

	public override string GetTypeString()
	{
		return "Образец исследования";
	}

	public override GameObject GetVisualPrefab()
	{
		// Indexed directly by SubType, so ResearchMaterialsVisualPrefabs needs an entry for every
		// material type value.
		return PLGlobal.Instance.ResearchMaterialsVisualPrefabs[this.SubType];
	}

	public override bool OnAction(string inAction)
	{
		return base.OnAction(inAction);
	}

	private bool HasBeenSold;

	public int[] ResearchResult;
}
