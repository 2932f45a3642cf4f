/// <summary>
/// Laser pistol gun item with a 50-unit AI range, classed as a damage weapon.
/// </summary>
public class PLPawnItem_LaserPistol : PLPawnItem_Gun
{
  public PLPawnItem_LaserPistol()
  {
    AIEffectiveRange = 50f;
    MyUtilityType = EItemUtilityType.E_DAMAGE;
  }

  public override string GetItemName()
  {
    return "Лазерный пистолет";
  }
}
