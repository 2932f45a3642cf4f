using UnityEngine;
using UnityEngine.UI;

// The scene parts of the weapons and science jobs (start scene).
public static partial class Scenes
{
    // The missile lock-on marker of the HUD, the gunner's overlay (PLUITurretUI: the turret's name and charge, the
    // right-hand readout, the main turret's charge rings) and the sensor dish's parts of the outside-world HUD
    // (its circles, the tractor beam's capacitor, lock-on, targeting and scrap readouts).
    static void BuildWeaponsScienceUI(PLInGameUI hud, PLUIOutsideWorldUI outside)
    {
        // The missile lock-on marker (placed at the locked ship, kept hidden until a lock starts) and its readouts,
        // with one icon per targetable ship system.
        GameObject missileLock = Child(hud.gameObject, "MissileLockUI");
        missileLock.SetActive(false);
        hud.MissileLockUI = missileLock.transform;
        hud.MissileInfoLabel = Child<Text>(missileLock, "MissileInfo");
        hud.MissileAmmoLabel = Child<Text>(missileLock, "MissileAmmo");
        hud.MissileLockTimer = Child<Text>(missileLock, "LockTimer");
        hud.MissileLockOnSystemIcon = Child<Image>(missileLock, "SystemIcon");
        hud.MissileLockOnSprite = Child<Image>(missileLock, "LockOn");
        hud.SystemIconSprites = new[]
        {
            Blank.Sprite("SystemIcon0", 64, 64), Blank.Sprite("SystemIcon1", 64, 64), Blank.Sprite("SystemIcon2", 64, 64),
            Blank.Sprite("SystemIcon3", 64, 64)
        };

        PLUITurretUI turret = UIMenu<PLUITurretUI>();
        turret.LeftUI_Root = Child(turret.Visuals, "LeftUI");
        turret.LeftUI_Label = Child<Text>(turret.LeftUI_Root, "Label");
        turret.LeftUI_Fill = Child<Image>(turret.LeftUI_Root, "Fill");
        turret.LeftUI_FillOut = Child<Image>(turret.LeftUI_Root, "FillOut");
        turret.RightUI_Root = Child(turret.Visuals, "RightUI");
        turret.RightUI_Label = Child<Text>(turret.RightUI_Root, "Label");
        turret.RightUI_Fill = Child<Image>(turret.RightUI_Root, "Fill");
        turret.RightUI_FillOut = Child<Image>(turret.RightUI_Root, "FillOut");
        turret.MegaTurretUI_Root = Child(turret.Visuals, "MegaTurretUI");
        turret.MegaTurretUI_Small = Child<Image>(turret.MegaTurretUI_Root, "Small");
        turret.MegaTurretUI_Large = Child<Image>(turret.MegaTurretUI_Root, "Large");
        turret.MegaTurretUI_VisibleAlpha_Small = Child<Image>(turret.MegaTurretUI_Root, "VisibleSmall");
        turret.MegaTurretUI_VisibleAlpha_Large = Child<Image>(turret.MegaTurretUI_Root, "VisibleLarge");

        outside.SensorDishUIRoot = Child(outside.Visuals, "SensorDishUI");
        outside.SensorDishCircles = Child(outside.SensorDishUIRoot, "Circles");
        outside.TractorBeamUIRoot = Child(outside.Visuals, "TractorBeamUI");
        // The dish's readouts: the capacitor (value and bar), the lock-on and targeting circles, the scrap bar.
        outside.TractorBeamUIOffset = Child(outside.TractorBeamUIRoot, "Offset").transform;
        outside.SensorDish_CapacitorValue = Child<Text>(outside.TractorBeamUIOffset.gameObject, "CapacitorValue");
        outside.SensorDish_CapacitorFill = Child<RawImage>(outside.TractorBeamUIOffset.gameObject, "CapacitorFill");
        outside.LockOnCircle = Child<Image>(outside.TractorBeamUIRoot, "LockOnCircle");
        outside.LockOnCircleFill = Child<Image>(outside.LockOnCircle.gameObject, "Fill");
        outside.TargetingCircle = Child<Image>(outside.TractorBeamUIRoot, "TargetingCircle");
        outside.CollectingScrapRoot = Child(outside.TractorBeamUIOffset.gameObject, "CollectingScrap");
        outside.CollectingScrap_Fill = Child<RawImage>(outside.CollectingScrapRoot, "Fill");
    }
}
