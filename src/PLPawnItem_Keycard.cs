/*
 * Keycard item whose SubType picks its name and visual: subtype 0 is the train keycard and uses
 * the first keycard visual prefab, while any other subtype uses a generic name and the base
 * visual; neither shows extra info lines.
 */
using UnityEngine;

public class PLPawnItem_Keycard : PLPawnItem
{
  public PLPawnItem_Keycard(int inSubType)
  {
    this.PawnItemType = EPawnItemType.E_KEYCARD;
    this.SubType = inSubType;
  }

  public override string GetItemName()
  {
    int subType = this.SubType;
    if (subType != 0)
    {
      return "Ключ-карта";
    }
    return "Ключ-карта поезда";
  }

  public override GameObject GetVisualPrefab()
  {
    int subType = this.SubType;
    if (subType != 0)
    {
      return base.GetVisualPrefab();
    }
    return PLGlobal.Instance.KeycardVisualPrefabs[0];
  }

  public override string GetTypeString()
  {
    return "Keycard";
  }

  public override string GetExtraLineLeft()
  {
    return string.Empty;
  }

  public override string GetExtraLineRight()
  {
    return string.Empty;
  }
}
