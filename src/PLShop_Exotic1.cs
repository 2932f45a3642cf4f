/*
 * Sets up a contraband-dealing shop with a fixed name, description and greeting. Its stock is a
 * fixed list added after whatever the base class creates. Start sets the name after base.Start, so
 * the menu title and sensor name pick it up on the next Update. The greeting is rewritten every
 * frame after base.Update.
 */
using UnityEngine;

public class PLShop_Exotic1 : PLShop
{
	protected override void Start()
	{
		base.Start();
		Name = "Граф Стафф";
		Desc = "Отличные товары и услуги";
		ContrabandDealer = true;
	}

	public override void CreateInitialWares(TraderPersistantDataEntry inPDE)
	{
		base.CreateInitialWares(inPDE);
		// With no persistent data entry, only the base wares call runs and nothing is added here.
		if (inPDE != null)
		{
			// Twenty-three wares are added in this order. The repeated defender turret line adds
			// two separate items.
			inPDE.ServerAddWare(new PLWarpDrive(EWarpDriveType.E_WARPDR_CU_EXTREMERANGE_JUMP_MODULE, 2));
			inPDE.ServerAddWare(new PLReactor(EReactorType.E_REAC_PF_ANTIMATTER_REACTOR, 3));
			inPDE.ServerAddWare(new PLNuclearDevice(ENuclearDeviceType.WD_SMALL));
			inPDE.ServerAddWare(new PLHull(EHullType.E_LAYERED_HULL));
			inPDE.ServerAddWare(new PLBurstTurret());
			inPDE.ServerAddWare(new PLLightningTurret(2));
			inPDE.ServerAddWare(new PLWarpDriveProgram(EWarpDriveProgramType.BLOCK_LONG_RANGE_COMMS));
			inPDE.ServerAddWare(new PLWarpDriveProgram(EWarpDriveProgramType.BARRAGE));
			inPDE.ServerAddWare(new PLWarpDriveProgram(EWarpDriveProgramType.OVERCHARGE));
			inPDE.ServerAddWare(new PLReactor(EReactorType.THERMOCORE_REACTOR));
			inPDE.ServerAddWare(new PLShieldGenerator(EShieldGeneratorType.E_SG_SECOND_HULL));
			inPDE.ServerAddWare(new PLFlamelanceTurret());
			inPDE.ServerAddWare(new PLFlamelanceTurret(1));
			inPDE.ServerAddWare(new PLDefenderTurret(2));
			inPDE.ServerAddWare(new PLDefenderTurret(2));
			inPDE.ServerAddWare(new PLShieldGenerator(EShieldGeneratorType.E_TETRAGONAL_SURFACE));
			inPDE.ServerAddWare(new PLWarpDriveProgram(EWarpDriveProgramType.SHUTDOWN_DEFENSES));
			inPDE.ServerAddWare(new PLPhaseTurret());
			inPDE.ServerAddWare(new PLPhaseTurret(3));
			inPDE.ServerAddWare(new PLPhaseTurret(3));
			inPDE.ServerAddWare(new PLWarpDrive(EWarpDriveType.E_WARPDR_EXPLORERS));
			inPDE.ServerAddWare(new PLWarpDrive(EWarpDriveType.E_WARPDR_SNAPDRIVE));
			inPDE.ServerAddWare(new PLShieldGenerator(EShieldGeneratorType.E_FORTIFIED_HOLOSCREEN));
		}
	}

	protected override void Update()
	{
		base.Update();
		// Guards against a CreateBRMenu override that never creates the paragraph.
		if (MyTextParagraph != null)
		{
			MyTextParagraph.Text = "Вы прекрасны! Мой магазин открыт для вас в любое время!";
		}
	}
}
