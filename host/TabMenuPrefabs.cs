using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

// The assets of the tab menu's pages: the default icon that ship components show on the ship page (Resources
// "defaultShipCompIcon", a texture) and the starmap's distress-signal ring (an image; three per sector in distress).
public static partial class Prefabs
{
    public static GameObject StarmapDistress;

    static void BuildTabMenuPrefabs()
    {
        Engine.RegisterResource("defaultShipCompIcon", new Texture2D { name = "defaultShipCompIcon" });
        StarmapDistress = new GameObject("StarmapDistress");
        StarmapDistress.AddComponent<RectTransform>();
        StarmapDistress.AddComponent<Image>();
    }
}
