using UnityEngine;
using UnityEngine.UI;

// The scene parts of the save-game and session-end jobs: the main menu's load page and the effects of a
// ship's end.
public static partial class Scenes
{
    // What the end of a ship shows: the sparks of its damaged screens, the fires they start (PLFire) and an explosion
    // effect per ShipExplosionID (0-13, as the ship types set it).
    static void BuildSessionEndData(PLGlobal plGlobal)
    {
        plGlobal.ScreenSparksPrefab = Prefabs.Empty("ScreenSparks");
        plGlobal.FireObject = Prefabs.Empty("Fire");
        plGlobal.FireObject.AddComponent<PLFire>();
        plGlobal.ShipExplosions = new GameObject[14];
        for (int i = 0; i < plGlobal.ShipExplosions.Length; i++)
        {
            plGlobal.ShipExplosions[i] = Prefabs.Empty("ShipExplosion" + i);
        }
    }

    // The main menu's load page (PLLoadGameMenu): the save list (its row template, an inactive child: a button with
    // the "Text" and "Time" labels) and the chosen save's panel with the room fields, toggles and info label.
    static void BuildLoadMenu()
    {
        PLUILoadMenu load = UIMenu<PLUILoadMenu>();
        load.LoadGamePrefab = Inactive(Child(load.gameObject, "LoadGameRow"));
        load.LoadGamePrefab.AddComponent<RectTransform>();
        load.LoadGamePrefab.AddComponent<Button>();
        Child<Text>(load.LoadGamePrefab, "Text");
        Child<Text>(load.LoadGamePrefab, "Time");
        load.LoadUIGrid = Child(load.Visuals, "LoadUIGrid").transform;
        load.GameInfo = Child(load.Visuals, "GameInfo");
        load.GameNameField = Child<InputField>(load.GameInfo, "GameName");
        load.ShipNameField = Child<InputField>(load.GameInfo, "ShipName");
        load.IsPrivateGame = Child<Toggle>(load.GameInfo, "Private");
        load.PassDrawer = Child(load.GameInfo, "PassDrawer");
        load.PasswordField = Child<InputField>(load.PassDrawer, "Password");
        load.IronManMode = Child<Toggle>(load.GameInfo, "IronMan");
        load.GameInfoLabel = Child<Text>(load.GameInfo, "GameInfoLabel");
    }
}
