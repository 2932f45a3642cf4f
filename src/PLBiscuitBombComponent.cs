using UnityEngine;

/// <summary>
/// Nuclear device variant; the hash's subtype data is ignored.
/// </summary>
public class PLBiscuitBombComponent : PLNuclearDevice
{
    public static PLShipComponent CreateBiscuitBombFromHash(int inSubType, int inLevel, int inSubTypeData)
    {
        return new PLBiscuitBombComponent((BiscuitBombType)inSubType, inLevel);
    }
}
