/*
 * Sets up a second contraband-dealing shop with its own name, description, curt greeting and fixed
 * stock. The stock is appended after the base wares. Name is assigned after base.Start, so it
 * reaches the menu title and sensor entry through the base Update. The greeting text is reassigned
 * every frame.
 */
using UnityEngine;

public class PLShop_Exotic2 : PLShop
{
	protected override void Start()
	{
		base.Start();
		Name = "Аноним";
		Desc = "Это магазин. Купи что-нибудь";
		ContrabandDealer = true;
	}

	public override void CreateInitialWares(TraderPersistantDataEntry inPDE)
	{
		base.CreateInitialWares(inPDE);
		// A null entry skips the whole list, leaving only what the base call did.
		if (inPDE != null)
		{
			// Twenty-one wares in this order. The second and third lightning turret lines are the
			// same, so two identical entries result.
			inPDE.ServerAddWare(new PLWarpDrive(EWarpDriveType.E_WARPDR_CU_WORKHORSE));
			inPDE.ServerAddWare(new PLNuclearDevice(ENuclearDeviceType.CU_PEACEKEEPER));
			inPDE.ServerAddWare(new PLLightningTurret(1));
			inPDE.ServerAddWare(new PLLightningTurret(3));
			inPDE.ServerAddWare(new PLLightningTurret(3));
			inPDE.ServerAddWare(new PLWarpDriveProgram(EWarpDriveProgramType.CAPACITOR));
			inPDE.ServerAddWare(new PLWarpDriveProgram(EWarpDriveProgramType.BARRAGE));
			inPDE.ServerAddWare(new PLWarpDriveProgram(EWarpDriveProgramType.SYBER_SHEILD));
			inPDE.ServerAddWare(new PLShieldGenerator(EShieldGeneratorType.E_SG_SECOND_HULL));
			inPDE.ServerAddWare(new PLExtractor(EExtractorType.E_STARSALVAGE_E900));
			inPDE.ServerAddWare(new PLBioHazardTurret());
			inPDE.ServerAddWare(new PLBioHazardTurret(2));
			inPDE.ServerAddWare(new PLShieldGenerator(EShieldGeneratorType.E_DENSE_PARTICLE_SHIELD, 1));
			inPDE.ServerAddWare(new PLShieldGenerator(EShieldGeneratorType.E_TETRAGONAL_SURFACE));
			inPDE.ServerAddWare(new PLWarpDriveProgram(EWarpDriveProgramType.HULL_POWERED_ARMOR_FLAW));
			inPDE.ServerAddWare(new PLShieldGenerator(EShieldGeneratorType.E_SG_SUPERIOR_BEAM_SHIELDS));
			inPDE.ServerAddWare(new PLShieldGenerator(EShieldGeneratorType.E_SG_SUPERIOR_BEAM_SHIELDS, 1));
			inPDE.ServerAddWare(new PLWarpDrive(EWarpDriveType.E_WARPDR_DARKDRIVE));
			inPDE.ServerAddWare(new PLWarpDrive(EWarpDriveType.E_WARPDR_EXPLORERS));
			inPDE.ServerAddWare(new PLShieldGenerator(EShieldGeneratorType.E_FORTIFIED_HOLOSCREEN, 2));
			inPDE.ServerAddWare(new PLReactor(EReactorType.E_REAC_PF_ANTIMATTER_REACTOR, 2));
		}
	}

	protected override void Update()
	{
		base.Update();
		// The paragraph exists only if CreateBRMenu created it.
		if (MyTextParagraph != null)
		{
			MyTextParagraph.Text = "... Покупай или проваливай.";
		}
	}
}
