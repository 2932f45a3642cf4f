/*
 * Models a collectible artifact whose whole behaviour comes from the EArtifactType stored in
 * SubType. The constructor turns that type into a market price. GetItemName turns it into a
 * display name, and GetVisualPrefab turns it into an entry of PLGlobal.Instance.ArtifactPrefabs.
 * The three switches must stay in step: a type missing from one of them gets the fallback there,
 * which is a price of 200, an empty name, or the base prefab.
 */
using UnityEngine;

public class PLPawnItem_Artifact : PLPawnItem
{
	public PLPawnItem_Artifact(EArtifactType inType)
	{
		this.PawnItemType = EPawnItemType.E_ARTIFACT;
		// SubType holds the enum as an int, and it is the only record of which artifact this is;
		// GetItemName and GetVisualPrefab cast it back to read it.
		this.SubType = (int)inType;
		// Broken sculptures and scrap fetch less than whole pieces; the larger the crown, the higher its price.
		switch (inType)
		{
		case EArtifactType.ANCIENT_SCULPTURE_1:
		case EArtifactType.ANCIENT_SCULPTURE_3:
		case EArtifactType.ANCIENT_SCULPTURE_6:
		case EArtifactType.SMALL_CROWN:
			this.m_MarketPrice = 2000;
			break;
		case EArtifactType.ANCIENT_SCULPTURE_2:
		case EArtifactType.ANCIENT_SCULPTURE_4:
			this.m_MarketPrice = 800;
			break;
		case EArtifactType.ANCIENT_SCULPTURE_5:
		case EArtifactType.BORTHIX_CRYSTAL:
		case EArtifactType.MEDIUM_CROWN:
			this.m_MarketPrice = 3000;
			break;
		case EArtifactType.LARGE_CROWN:
			this.m_MarketPrice = 5000;
			break;
		case EArtifactType.WEATHERED_OBJECT:
			this.m_MarketPrice = 500;
			break;
		// The fallback price of 200 covers JUNK_METAL, DISCARDED_SCRAP, DEFORMED_METAL_PIECE,
		// OLD_BATTERY and any value not listed above.
		default:
			this.m_MarketPrice = 200;
			break;
		}
	}

	public override string GetItemName()
	{
		// Each listed type gets a fixed display name, while SubType values outside the enum cases
		// fall to the empty-string default instead of throwing.
		switch ((EArtifactType)this.SubType)
		{
		case EArtifactType.ANCIENT_SCULPTURE_1:
			return "Древняя скульптура 1";
		case EArtifactType.ANCIENT_SCULPTURE_2:
			return "Древняя скульптура 1 (Сломана)";
		case EArtifactType.ANCIENT_SCULPTURE_3:
			return "Древняя скульптура 2";
		case EArtifactType.ANCIENT_SCULPTURE_4:
			return "Древняя скульптура 2 (Сломана)";
		case EArtifactType.ANCIENT_SCULPTURE_5:
			return "Темный артефакт";
		case EArtifactType.ANCIENT_SCULPTURE_6:
			return "Древняя скульптура 6";
		case EArtifactType.BORTHIX_CRYSTAL:
			return "Кристалл Бортикса";
		case EArtifactType.SMALL_CROWN:
			return "Маленькая корона";
		case EArtifactType.MEDIUM_CROWN:
			return "Украшенная корона";
		case EArtifactType.LARGE_CROWN:
			return "Королевская корона";
		case EArtifactType.WEATHERED_OBJECT:
			return "Прочный объект";
		case EArtifactType.JUNK_METAL:
			return "Гнутый металл";
		case EArtifactType.DISCARDED_SCRAP:
			return "Брошенный металлолом";
		case EArtifactType.DEFORMED_METAL_PIECE:
			return "Деформированный металлический кусок";
		case EArtifactType.OLD_BATTERY:
			return "Старая батарея";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Unlike the name, this label is the same for every artifact type.
	/// </summary>
	public override string GetTypeString()
	{
		return "Artifact";
	}

	public override GameObject GetVisualPrefab()
	{
		switch ((EArtifactType)this.SubType)
		{
		// Prefab indices run 0 to 13 in case order, so ArtifactPrefabs needs at least 14 entries
		// in exactly this order; reordering the array swaps the models shown for these types.
		case EArtifactType.ANCIENT_SCULPTURE_1:
			return PLGlobal.Instance.ArtifactPrefabs[0];
		case EArtifactType.ANCIENT_SCULPTURE_2:
			return PLGlobal.Instance.ArtifactPrefabs[1];
		case EArtifactType.ANCIENT_SCULPTURE_3:
			return PLGlobal.Instance.ArtifactPrefabs[2];
		case EArtifactType.ANCIENT_SCULPTURE_4:
			return PLGlobal.Instance.ArtifactPrefabs[3];
		case EArtifactType.ANCIENT_SCULPTURE_5:
			return PLGlobal.Instance.ArtifactPrefabs[4];
		case EArtifactType.BORTHIX_CRYSTAL:
			return PLGlobal.Instance.ArtifactPrefabs[5];
		case EArtifactType.SMALL_CROWN:
			return PLGlobal.Instance.ArtifactPrefabs[6];
		case EArtifactType.MEDIUM_CROWN:
			return PLGlobal.Instance.ArtifactPrefabs[7];
		case EArtifactType.LARGE_CROWN:
			return PLGlobal.Instance.ArtifactPrefabs[8];
		case EArtifactType.WEATHERED_OBJECT:
			return PLGlobal.Instance.ArtifactPrefabs[9];
		case EArtifactType.JUNK_METAL:
			return PLGlobal.Instance.ArtifactPrefabs[10];
		case EArtifactType.DISCARDED_SCRAP:
			return PLGlobal.Instance.ArtifactPrefabs[11];
		case EArtifactType.DEFORMED_METAL_PIECE:
			return PLGlobal.Instance.ArtifactPrefabs[12];
		case EArtifactType.OLD_BATTERY:
			return PLGlobal.Instance.ArtifactPrefabs[13];
		}
		// Only types without a case reach the base class's prefab.
		return base.GetVisualPrefab();
	}

	public override bool OnAction(string inAction)
	{
		// Adds no artifact-specific actions and defers every action to the base item.
		return base.OnAction(inAction);
	}

	private bool HasBeenSold;
}
