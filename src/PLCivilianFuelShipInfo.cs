/*
 * Defines a civilian fuel ship that is not auto-aggressive, broadcasts on the trading channel and
 * has a fixed default loadout. SetupShipStats runs the base setup, sets the slot limits and type,
 * and adds components only on the master client or for a preview.
 */
using Photon;
using UnityEngine;

public class PLCivilianFuelShipInfo : PLShipInfoBase
{
    protected override void Start()
    {
        // These flags are set before base.Start runs, so they are already in place while it
        // executes.
        AI_IsAutoAggressive = false;
        IsBroadcastingTradingChannel = true;
        base.Start();
    }

    public override string GetShipTypeName()
    {
        return "Гражданский корабль";
    }

    /// <summary>
    /// Adds no data of its own; only the base class state is serialized.
    /// </summary>
    public override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        base.OnPhotonSerializeView(stream, info);
    }

    public override void SetupShipStats(bool previewStats = false, bool startingPlayerShip = false)
    {
        // The slot limits and ShipTypeID below override whatever the base setup assigned.
        base.SetupShipStats(previewStats, startingPlayerShip);
        MyStats.SetSlotLimit(ESlotType.E_COMP_HULL, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_CPU, 8);
        MyStats.SetSlotLimit(ESlotType.E_COMP_REACTOR, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_SENS, 4);
        MyStats.SetSlotLimit(ESlotType.E_COMP_SHLD, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_TELE, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_TURRET, 2);
        MyStats.SetSlotLimit(ESlotType.E_COMP_MAINTURRET, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_WARP, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_O2, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_THRUSTER, 2);
        MyStats.SetSlotLimit(ESlotType.E_COMP_CARGO, 12);
        MyStats.SetSlotLimit(ESlotType.E_COMP_HULLPLATING, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_NUCLEARDEVICE, 2);
        ShipTypeID = EShipType.E_CIVILIAN_FUEL;
        // The loadout is fixed, with no random rolls. Every ship of this type built here gets the
        // same components, and clients that are not the master client add none unless previewing.
        if (PhotonNetwork.isMasterClient || previewStats)
        {
            MyStats.AddShipComponent(new PLSensor_EM(1));
            MyStats.AddShipComponent(new PLSensor_Quantum(1));
            MyStats.AddShipComponent(new PLSensor_Radioactive());
            MyStats.AddShipComponent(new PLSensor_LifeForm());
            MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_LIGHT_HULL));
            MyStats.AddShipComponent(new PLHullPlating(EHullPlatingType.E_HULLPLATING_CCGE));
            MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_WD_NULL_POINT_REACTOR_A));
            MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_WD_PARTICLE_SHIELD));
            MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF));
            MyStats.AddShipComponent(new PLWarpDrive(EWarpDriveType.E_WARPDR_CU_STANDARD_JUMP_MODULE));
            MyStats.AddShipComponent(new PLThruster());
            MyStats.AddShipComponent(new PLThruster());
        }
    }
}
