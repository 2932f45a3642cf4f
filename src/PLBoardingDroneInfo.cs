/*
 * Configures a small drone ship. Its interior is moved to a fixed height before base
 * initialisation, setup sets slot limits and a fixed starter loadout, and each frame the oxygen
 * level is forced to zero after the base update. Network serialization is passed straight to the
 * base class.
 */
using UnityEngine;

public class PLBoardingDroneInfo : PLShipInfo
{
	protected override void Awake()
	{
		// Both interior roots are placed before base.Awake so the base initialisation sees their
		// final positions. The dynamic interior is copied from the static one so the two coincide.
		this.InteriorStatic.transform.position = new Vector3(0f, 300f, 0f);
		this.InteriorDynamic.transform.position = this.InteriorStatic.transform.position;
		base.Awake();
	}

	public override void SetupShipStats(bool previewStats = false, bool startingPlayerShip = false)
	{
		base.SetupShipStats(previewStats, startingPlayerShip);
		this.ShipTypeID = EShipType.E_BOARDING_DRONE;
		this.ShipExplosionID = 6;
		this.IsDrone = true;
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_HULL, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_CPU, 8);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_REACTOR, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_SENS, 4);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_SHLD, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_TELE, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_TURRET, 2);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_MAINTURRET, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_WARP, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_O2, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_THRUSTER, 2);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_CARGO, 12);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_HULLPLATING, 1);
		this.MyStats.SetSlotLimit(ESlotType.E_COMP_NUCLEARDEVICE, 2);
		this.GX_ID = -1;
		// The screen base can be absent, so the theme atlas is only set when one exists.
		if (this.MyScreenBase != null)
		{
			this.MyScreenBase.ScreenThemeAtlas = PLGlobal.Instance.SquareThemeAtlas;
		}
		// No ShouldCreateDefaultComponents check is made here: the master or a preview always gets
		// this fixed loadout, with no random rolls.
		if (PhotonNetwork.isMasterClient || previewStats)
		{
			this.MyStats.AddShipComponent(new PLBasicTurret(0, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLBasicTurret(0, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLBasicTurret(0, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLSensor_EM(2), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLSensor_Quantum(1), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLSensor_Radioactive(0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLSensor_LifeForm(0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_HULL, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLHullPlating(EHullPlatingType.E_HULLPLATING_CCGE, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_WD_NULL_POINT_REACTOR_A, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_WD_PARTICLE_SHIELD, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLWarpDrive(EWarpDriveType.E_WARPDR_CU_STANDARD_JUMP_MODULE, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF, 0), -1, ESlotType.E_COMP_NONE);
			this.MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_PERF, 0), -1, ESlotType.E_COMP_NONE);
		}
	}

	public override string GetShipTypeName()
	{
		return "W.D. Транспортный корабль";
	}

	public override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		base.OnPhotonSerializeView(stream, info);
	}

	public override void Update()
	{
		base.Update();
		if (this.MyStats != null)
		{
			// This runs after base.Update, so any oxygen level the base logic sets for the frame
			// is overwritten with zero.
			this.MyStats.OxygenLevel = 0f;
		}
	}
}
