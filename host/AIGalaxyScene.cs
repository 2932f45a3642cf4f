using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

// The tab menu's AI page (crew page 2, the captain's): its page buttons (priorities, tweaks, class priorities,
// save/load, appearance, crew settings), the bot's name, the priority rows' grid, the override and metadata columns
// with the new-override button, the program-priority window's grid, the save/load list (a row per Saves/AI file: the
// row loads it, its Delete button deletes it), the appearance page's name field and the crew settings' equipment
// labels. The rows themselves are built by the menu in code. In the alien cave sector, the creature's eye.
public static partial class Scenes
{
    // Scene view ID of the creature in the alien cave.
    const int AlienCaveMonsterViewID = 991;

    // The infected flagship's sector (PLInfectedFlagshipEncounter; its level a planet encounter's): the objects its
    // encounter finds by name, the infected fog that follows the viewed ship, the two spawners it launches infected
    // fighters and carriers at (400 units either side of the ship's arrival) and the target it sends them to (the arrival).
    static void BuildInfectedFlagship()
    {
        if (!(PLEncounterManager.Instance.GetCPEI() is PLInfectedFlagshipEncounter))
        {
            return;
        }
        Root("InfectedSpecialFog");
        Root("InfectedFighterSpawner").transform.position = new Vector3(400f, 0f, 0f);
        Root("InfectedFighterSpawner2").transform.position = new Vector3(-400f, 0f, 0f);
        Root("InfectedFighterTarget");
    }

    // The alien cave's creature (PLAlienTentacleMonsterInCave), in the sector whose encounter is
    // PLAlienTentacleCreatureEncounter, at the spot its ship (the eye's hull) spawns: its idle clip, aim IK on the eye
    // bone (EyeBJ, which the beam leaves along), a skinned model of two materials (eye, skin), its lights, charge and
    // beam particles, flare and eye collider. Found by the creature's ship, it turns to the player ship, charges and
    // fires the beam.
    static void BuildAlienCaveMonster()
    {
        if (!(PLEncounterManager.Instance.GetCPEI() is PLAlienTentacleCreatureEncounter))
        {
            return;
        }
        GameObject go = Root("AlienTentacleMonsterInCave");
        go.transform.position = new Vector3(-555f, -106f, 438f);
        PhotonView view = go.AddComponent<PhotonView>();
        go.AddComponent<Animation>();
        RootMotion.FinalIK.AimIK aim = go.AddComponent<RootMotion.FinalIK.AimIK>();
        PLAlienTentacleMonsterInCave monster = go.AddComponent<PLAlienTentacleMonsterInCave>();
        Child<SkinnedMeshRenderer>(go, "Model").sharedMaterials = Blank.Materials("AlienTentacle", 2);
        monster.EyeBJ = Child(go, "EyeBJ").transform;
        aim.solver.transform = monster.EyeBJ;
        monster.EyeCollider = monster.EyeBJ.gameObject.AddComponent<SphereCollider>();
        monster.AlienSpaceCaveParticles = Child<ParticleSystem>(go, "AlienSpaceCaveParticles");
        monster.TentacleLights = Children<Light>(go, "TentacleLight", 2);
        monster.ChargingLight = Child<Light>(monster.EyeBJ.gameObject, "ChargingLight");
        monster.ChargingPS1 = Child<ParticleSystem>(monster.EyeBJ.gameObject, "ChargingPS1");
        monster.EyeLight = Child<Light>(monster.EyeBJ.gameObject, "EyeLight");
        monster.EyeLightSpot = Child<Light>(monster.EyeBJ.gameObject, "EyeLightSpot");
        monster.BeamLight = Child<Light>(monster.EyeBJ.gameObject, "BeamLight");
        monster.BeamFlare = Child<ProFlare>(monster.EyeBJ.gameObject, "BeamFlare");
        monster.BeamPS1 = Child<ParticleSystem>(monster.EyeBJ.gameObject, "BeamPS1");
        view.ObservedComponents.Add(monster);
        view.viewID = AlienCaveMonsterViewID;
    }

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
