using UnityEngine.UI;

/// <summary>
/// The dropdown used by the game's uGUI menus (settings, controls, tab menu); it behaves as the
/// standard uGUI dropdown.
/// </summary>
public class PLUI_Dropdown : Dropdown
{
}
