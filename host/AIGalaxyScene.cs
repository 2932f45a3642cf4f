using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

// The tab menu's AI page (crew page 2, the captain's): its page buttons (priorities, tweaks, class priorities,
// save/load, appearance, crew settings), the bot's name, the priority rows' grid, the override and metadata columns
// with the new-override button, the program-priority window's grid, the save/load list (a row per Saves/AI file: the
// row loads it, its Delete button deletes it), the appearance page's name field and the crew settings' equipment
// labels. The rows themselves are built by the menu in code.
public static partial class Scenes
{
    static void BuildAIPage(PLTabMenu tab)
    {
        GameObject page = tab.CrewPages[2];
        tab.AIPageButtons = Children<Button>(page, "AIPageButton", 6);
        foreach (Button button in tab.AIPageButtons)
        {
            Child<Text>(button.gameObject, "Label");
        }
        tab.OrderAIPlayerName = Child<Text>(page, "OrderAIPlayerName");
        tab.OrderGrid = Child<RectTransform>(page, "OrderGrid");
        tab.ThirdColumn = Child<Image>(page, "ThirdColumn");
        tab.PriorityOverrideRoot = Child<RectTransform>(tab.ThirdColumn.gameObject, "PriorityOverrideRoot");
        tab.PriorityOverrideGrid = Child<RectTransform>(tab.PriorityOverrideRoot.gameObject, "PriorityOverrideGrid");
        tab.NewOverrideBtn = Child<Button>(tab.PriorityOverrideRoot.gameObject, "NewOverrideBtn");
        tab.MetadataRoot = Child<RectTransform>(tab.ThirdColumn.gameObject, "MetadataRoot");
        tab.ProgramPriorityGridBG = Child(tab.NewProgramPriorityMenu, "ProgramPriorityGridBG");
        tab.ProgramPriDisplayPrefab = Prefabs.ProgramPriorityRow();
        tab.AISaveLoadMenu = Child(page, "AISaveLoadMenu");
        tab.AIDataSaveLoadRoot = Child<RectTransform>(tab.AISaveLoadMenu, "AIDataSaveLoadRoot");
        tab.FileDisplayPrefab = Prefabs.AIFileRow();
        tab.AIAppearanceMenu = Child(page, "AIAppearanceMenu");
        tab.AIBotInputField = Child<InputField>(tab.AIAppearanceMenu, "AIBotName");
        tab.CrewSettingsMenu = Child(page, "CrewSettingsMenu");
        tab.AICrewSettings_EquipLabels = Children<Text>(tab.CrewSettingsMenu, "EquipLabel", 6);
    }
}
