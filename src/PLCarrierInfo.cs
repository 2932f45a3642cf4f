/*
 * Defines the carrier ship type: its slot limits, its default loadout and the secret poster, ramp
 * and switch that share one open/closed flag. SetupShipStats calls the base setup first and then
 * overrides type, slots and fuel; default components are added only on the master client or for a
 * preview. Hull, shield and reactor for non-starting ships come from rolls that mix a random draw
 * with the server's ChaosLevel. Update turns clicks on the poster or switch into a toggle of
 * SecretDoorIsOpen and sends it to the master client, then eases the poster, ramp and switch
 * toward that state. OnPhotonSerializeView sends the flag to the other clients.
 */
using System;
using Photon;
using UnityEngine;
using UnityEngine.XR;

public class PLCarrierInfo : PLShipInfo
{
    public GameObject SecretPosterRotRoot;

    public BoxCollider SecretPoster;

    /// <summary>
    /// Shared open/closed state for the poster, ramp and switch. It is flipped locally on click,
    /// set on the master client through the RPC, and overwritten on readers by
    /// OnPhotonSerializeView.
    /// </summary>
    private bool SecretDoorIsOpen;

    public GameObject SecretRamp;

    public Animation SecretSwitch;

    public BoxCollider SecretSwitchCollider;

    /// <summary>
    /// Records which switch animation direction was last started, so the animation plays once per
    /// change of SecretDoorIsOpen rather than restarting every frame.
    /// </summary>
    private bool SecretSwitchIsActive;

    public override void SetupShipStats(bool previewStats = false, bool startingPlayerShip = false)
    {
        // The base setup runs first, so every assignment below overrides what it set.
        base.SetupShipStats(previewStats, startingPlayerShip);
        ShipTypeID = EShipType.E_CARRIER;
        ThrusterSFXEventName = "ship_carrier_external_thruster_large";
        GX_ID = 7;
        ReverseThrustEnabled = true;
        MyStats.SetSlotLimit(ESlotType.E_COMP_HULL, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_CPU, 5);
        MyStats.SetSlotLimit(ESlotType.E_COMP_REACTOR, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_SENS, 4);
        MyStats.SetSlotLimit(ESlotType.E_COMP_SHLD, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_TELE, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_TURRET, 2);
        MyStats.SetSlotLimit(ESlotType.E_COMP_MAINTURRET, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_WARP, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_O2, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_THRUSTER, 2);
        MyStats.SetSlotLimit(ESlotType.E_COMP_CARGO, 34);
        MyStats.SetSlotLimit(ESlotType.E_COMP_HULLPLATING, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_NUCLEARDEVICE, 2);
        MyStats.SetSlotLimit(ESlotType.E_COMP_TRACKERMISSILE, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_CAPTAINS_CHAIR, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_SALVAGE_SYSTEM, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_SENSORDISH, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_CLOAKING_SYS, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_HIDDENCARGO, 8);
        NumberOfFuelCapsules = 25;
        FactionID = 1;
        // The screen theme is only set when a screen is attached; a null MyScreenBase is skipped.
        if (MyScreenBase != null)
        {
            MyScreenBase.ScreenThemeAtlas = PLGlobal.Instance.SquareThemeAtlas;
        }
        // Without default components the ship keeps only the slot limits and stats set above.
        if (!ShouldCreateDefaultComponents)
        {
            return;
        }
        if (PhotonNetwork.isMasterClient || previewStats)
        {
            MyStats.AddShipComponent(new PLLaserTurret());
            MyStats.AddShipComponent(new PLBasicTurret());
            MyStats.AddShipComponent(new PLMegaTurret());
            MyStats.AddShipComponent(new PLCaptainsChair(ECaptainsChairType.E_COLONIAL_CLASSIC));
            MyStats.AddShipComponent(new PLExtractor(EExtractorType.E_AOG_REMOVER));
            MyStats.AddShipComponent(new PLSensor_EM(2));
            MyStats.AddShipComponent(new PLSensor_Quantum(1));
            MyStats.AddShipComponent(new PLSensor_Radioactive());
            MyStats.AddShipComponent(new PLSensor_LifeForm());
            MyStats.AddShipComponent(new PLSensorDish(ESensorDishType.E_NORMAL));
            MyStats.AddShipComponent(new PLCloakingSystem(ECloakingSystemType.E_NORMAL));
            if (startingPlayerShip)
            {
                MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_LIGHT_HULL, 1));
                MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_HEAVY_TACTICAL_HOLOSCREEN));
                MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_GTC_QUIET_CUPCAKE, 1));
            }
            else
            {
                // The three rolls are drawn in the order shield, hull, reactor, even though the
                // components are added hull first. Reordering the draws, or the later Next()
                // calls, changes which value feeds which roll for the same sequence.
                PLRand shipDeterministicRand = GetShipDeterministicRand(PersistantShipInfo);
                // Each roll is half a random draw plus 0.12 per chaos level, clamped to 0..1, so
                // higher chaos pushes rolls toward the later branches. Example: a draw of 0.6 at
                // ChaosLevel 2 gives 0.3 + 0.24 = 0.54.
                float shieldRoll = Mathf.Clamp01(shipDeterministicRand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
                float hullRoll = Mathf.Clamp01(shipDeterministicRand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
                float reactorRoll = Mathf.Clamp01(shipDeterministicRand.NextFloat() * 0.5f + PLServer.Instance.ChaosLevel * 0.12f);
                // Hull tiers: below 0.5 light, 0.5 to 0.8 standard, 0.8 to 0.95 military grade,
                // otherwise layered. A roll of 0.54 picks E_CCG_HULL.
                if (hullRoll < 0.5f)
                {
                    MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_LIGHT_HULL, GetChaosBoost(shipDeterministicRand.Next() % 50)));
                }
                else if (hullRoll < 0.8f)
                {
                    MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_HULL, GetChaosBoost(shipDeterministicRand.Next() % 50)));
                }
                else if (hullRoll < 0.95f)
                {
                    MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_MILITARYGRADE, GetChaosBoost(shipDeterministicRand.Next() % 50)));
                }
                else
                {
                    MyStats.AddShipComponent(new PLHull(EHullType.E_LAYERED_HULL, GetChaosBoost(shipDeterministicRand.Next() % 50)));
                }
                // Shield tiers: below 0.6 holoscreen, 0.6 to 0.9 blue goose, otherwise beam
                // shields.
                if (shieldRoll < 0.6f)
                {
                    MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_HEAVY_TACTICAL_HOLOSCREEN, GetChaosBoost(shipDeterministicRand.Next() % 50)));
                }
                else if (shieldRoll < 0.9f)
                {
                    MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_GTC_BLUE_GOOSE, GetChaosBoost(shipDeterministicRand.Next() % 50)));
                }
                else
                {
                    MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_BEAM_SHIELDS, GetChaosBoost(shipDeterministicRand.Next() % 50)));
                }
                // The antimatter branch covers only the band 0.7 to 0.725. Every roll from 0.725
                // up picks the fusion reactor.
                if (reactorRoll < 0.7f)
                {
                    MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_GTC_QUIET_CUPCAKE, GetChaosBoost(shipDeterministicRand.Next() % 50)));
                }
                else if (reactorRoll < 0.725f)
                {
                    MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_PF_ANTIMATTER_REACTOR, GetChaosBoost(shipDeterministicRand.Next() % 50)));
                }
                else
                {
                    MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_CU_FUSION_REACTOR_MK3, GetChaosBoost(shipDeterministicRand.Next() % 50)));
                }
            }
            // Everything from here on is added to every ship that gets default components,
            // starting or not.
            MyStats.AddShipComponent(new PLHullPlating(EHullPlatingType.E_HULLPLATING_CCGE));
            MyStats.AddShipComponent(new PLTrackerMissile(ETrackerMissileType.SHIELD_PIERCE));
            MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_JUMP_PROCESSOR));
            MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF));
            MyStats.AddShipComponent(new PLWarpDrive(EWarpDriveType.E_WARPDR_GTC_CUSTOM));
            MyStats.AddShipComponent(new PLOxygenGenerator());
            MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL, 1));
            MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL, 1));
            MyStats.AddShipComponent(new PLDistressSignal(EDistressSignalType.UNION));
            MyStats.AddShipComponent(new PLDistressSignal(EDistressSignalType.CIVILIAN));
            MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SHIELD_BOOSTER, 1));
            MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SITTING_DUCK_VIRUS_PROGRAM, 2));
            MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.PHALANX_VIRUS_PROGRAM, 2));
            MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.BLOCK_LONG_RANGE_COMMS, 4));
            MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.GENTLEMENS_WELCOME));
            MyStats.AddShipComponent(new PLWarpDriveProgram(EWarpDriveProgramType.SIPHEN));
            MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_NORMAL));
            MyStats.AddShipComponent(new PLManeuverThruster(EManeuverThrusterType.E_NORMAL));
        }
    }

    /// <summary>
    /// Called over the network so that clicks from any client set the master client's copy of the
    /// flag. The master client then sends it to the others in OnPhotonSerializeView.
    /// </summary>
    [PunRPC]
    public void SetSecretDoorIsOpen(bool isOpen)
    {
        SecretDoorIsOpen = isOpen;
    }

    public override void Update()
    {
        base.Update();
        if (SecretPoster != null)
        {
            bool isLookingAtPoster = false;
            RaycastHit hitInfo = default(RaycastHit);
            // The ray starts at the first local pawn camera and follows its forward direction, and
            // only counts hits within 8 units. Looking at the poster is what lets a click toggle
            // it and what gives it the slight tilt below.
            if (SecretPoster.Raycast(new Ray(PLCameraSystem.Instance.CurrentSubSystem.LocalPawnCameras[0].transform.position, PLCameraSystem.Instance.CurrentSubSystem.LocalPawnCameras[0].transform.forward), out hitInfo, 8f))
            {
                isLookingAtPoster = true;
            }
            if (isLookingAtPoster && PLInput.Instance.GetButtonDown(PLInput.EInputActionName.click))
            {
                // The toggle takes effect locally at once, and the new value is sent to the master
                // client. Other clients see it only after the master client serializes it.
                SecretDoorIsOpen = !SecretDoorIsOpen;
                photonView.RPC("SetSecretDoorIsOpen", PhotonTargets.MasterClient, SecretDoorIsOpen);
            }
            if (SecretDoorIsOpen)
            {
                // Each frame covers a fraction of the remaining gap given by 5 × deltaTime,
                // clamped to 1. At 60 fps that is about 8 percent of the rest. The poster tilts to
                // -20° when open, -5° while looked at, and back to identity otherwise.
                SecretPosterRotRoot.transform.localRotation = Quaternion.Lerp(SecretPosterRotRoot.transform.localRotation, Quaternion.Euler(-20f, 0f, 0f), Mathf.Clamp01(5f * Time.deltaTime));
            }
            else if (isLookingAtPoster)
            {
                SecretPosterRotRoot.transform.localRotation = Quaternion.Lerp(SecretPosterRotRoot.transform.localRotation, Quaternion.Euler(-5f, 0f, 0f), Mathf.Clamp01(5f * Time.deltaTime));
            }
            else
            {
                SecretPosterRotRoot.transform.localRotation = Quaternion.Lerp(SecretPosterRotRoot.transform.localRotation, Quaternion.identity, Mathf.Clamp01(5f * Time.deltaTime));
            }
        }
        if (SecretRamp != null)
        {
            if (SecretDoorIsOpen)
            {
                // A rate of 0.3 makes the ramp much slower than the poster: at 60 fps each frame
                // closes only about 0.5 percent of the remaining gap to -25°.
                SecretRamp.transform.localRotation = Quaternion.Lerp(SecretRamp.transform.localRotation, Quaternion.Euler(-25f, 0f, 0f), Mathf.Clamp01(0.3f * Time.deltaTime));
            }
            else
            {
                SecretRamp.transform.localRotation = Quaternion.Lerp(SecretRamp.transform.localRotation, Quaternion.identity, Mathf.Clamp01(0.3f * Time.deltaTime));
            }
        }
        if (SecretSwitch != null)
        {
            if (SecretDoorIsOpen && !SecretSwitchIsActive)
            {
                // Opening plays "SwitchON" forward from the start. Closing below plays the same
                // clip at speed -1 from its end, so it runs backward.
                SecretSwitch["SwitchON"].speed = 1f;
                SecretSwitch["SwitchON"].time = 0f;
                SecretSwitch.Play("SwitchON");
                SecretSwitchIsActive = true;
            }
            if (!SecretDoorIsOpen && SecretSwitchIsActive)
            {
                SecretSwitch["SwitchON"].speed = -1f;
                SecretSwitch["SwitchON"].time = SecretSwitch["SwitchON"].length;
                SecretSwitch.Play("SwitchON");
                SecretSwitchIsActive = false;
            }
        }
        // With no switch collider, the rest of Update is skipped; everything above has already
        // run.
        if (!(SecretSwitchCollider != null))
        {
            return;
        }
        RaycastHit hitInfo2 = default(RaycastHit);
        // In XR the ray comes from the VR input module's ray transform. Otherwise it is cast from
        // the mouse position through a camera.
        Ray ray = ((!XRSettings.enabled) ? PLCameraSystem.GetACamera().ScreenPointToRay(Input.mousePosition) : new Ray(PLTabMenu.Instance.vrInputModule.rayTransform.position, PLTabMenu.Instance.vrInputModule.rayTransform.forward));
        if (SecretSwitchCollider.Raycast(ray, out hitInfo2, 8f))
        {
            // The gaze pointer is moved onto the hit point and shown while the ray is on the
            // switch.
            OVRGazePointer.instance.SetPosition(hitInfo2.point, hitInfo2.normal);
            OVRGazePointer.instance.RequestShow();
            // The switch toggles on button release, while the poster above toggles on button
            // press.
            if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.click))
            {
                SecretDoorIsOpen = !SecretDoorIsOpen;
                photonView.RPC("SetSecretDoorIsOpen", PhotonTargets.MasterClient, SecretDoorIsOpen);
            }
        }
    }

    public override string GetShipAttributes()
    {
        // Returns fixed display text for the ship's attributes.
        return "Больший шанс выпадения лучших деталей";
    }

    public override string GetShipTypeName()
    {
        return "Перевозчик";
    }

    public override string GetShipShortDesc()
    {
        return "Грузовой корабль";
    }

    public override Transform GetSecretPoster()
    {
        // Dereferences SecretPoster directly, with no null check like the one in Update.
        return SecretPoster.transform;
    }

    public override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // The base class data goes first, so the bool written here must be read back in the same
        // position after base reads its own data.
        base.OnPhotonSerializeView(stream, info);
        if (stream.isWriting)
        {
            stream.SendNext(SecretDoorIsOpen);
            return;
        }
        try
        {
            // A value of the wrong type raises InvalidCastException, which is swallowed. In that
            // case the flag keeps its previous value.
            SecretDoorIsOpen = (bool)stream.ReceiveNext();
        }
        catch (InvalidCastException)
        {
        }
    }
}
