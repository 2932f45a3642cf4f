/*
 * Sets up a third contraband-dealing shop with a fixed name, description, greeting and stock. The
 * stock is appended to the base wares when a persistent data entry is given. Start assigns the
 * name after base.Start, and base Update carries it into the menu title and sensor name. The
 * greeting is written each frame after base.Update.
 */
using UnityEngine;

public class PLShop_Exotic3 : PLShop
{
	protected override void Start()
	{
		base.Start();
		Name = "Торговый центр Корбина";
		Desc = "Лучшие товары на этой стороне галактики! Без возвратов.";
		ContrabandDealer = true;
	}

	public override void CreateInitialWares(TraderPersistantDataEntry inPDE)
	{
		base.CreateInitialWares(inPDE);
		// Without a data entry nothing below runs.
		if (inPDE != null)
		{
			// Twenty-three wares in this order. The thruster, burst turret and defender turret
			// lines each appear twice, adding duplicate items.
			inPDE.ServerAddWare(new PLHull(EHullType.E_CCG_MILITARYGRADE, 3));
			inPDE.ServerAddWare(new PLThruster(EThrusterType.E_THRUSTER_PERF, 2));
			inPDE.ServerAddWare(new PLThruster(EThrusterType.E_THRUSTER_PERF, 2));
			inPDE.ServerAddWare(new PLNuclearDevice(ENuclearDeviceType.WD_LARGE));
			inPDE.ServerAddWare(new PLBurstTurret(3));
			inPDE.ServerAddWare(new PLBurstTurret(3));
			inPDE.ServerAddWare(new PLWarpDriveProgram(EWarpDriveProgramType.BLOCK_LONG_RANGE_COMMS));
			inPDE.ServerAddWare(new PLWarpDriveProgram(EWarpDriveProgramType.CAPACITOR));
			inPDE.ServerAddWare(new PLWarpDriveProgram(EWarpDriveProgramType.BARRAGE));
			inPDE.ServerAddWare(new PLWarpDriveProgram(EWarpDriveProgramType.OVERCHARGE));
			inPDE.ServerAddWare(new PLWarpDriveProgram(EWarpDriveProgramType.SYBER_SHEILD));
			inPDE.ServerAddWare(new PLReactor(EReactorType.THERMOCORE_REACTOR, 1));
			inPDE.ServerAddWare(new PLHull(EHullType.E_LAYERED_HULL, 1));
			inPDE.ServerAddWare(new PLPhaseTurret());
			inPDE.ServerAddWare(new PLPhaseTurret(2));
			inPDE.ServerAddWare(new PLDefenderTurret(1));
			inPDE.ServerAddWare(new PLDefenderTurret(1));
			inPDE.ServerAddWare(new PLShieldGenerator(EShieldGeneratorType.E_DENSE_PARTICLE_SHIELD));
			inPDE.ServerAddWare(new PLShieldGenerator(EShieldGeneratorType.E_DENSE_PARTICLE_SHIELD, 2));
			inPDE.ServerAddWare(new PLWarpDriveProgram(EWarpDriveProgramType.SHUTDOWN_DEFENSES));
			inPDE.ServerAddWare(new PLShieldGenerator(EShieldGeneratorType.E_CORBINS_WALL));
			inPDE.ServerAddWare(new PLWarpDrive(EWarpDriveType.E_WARPDR_SNAPDRIVE));
			inPDE.ServerAddWare(new PLReactor(EReactorType.E_REAC_PF_ANTIMATTER_REACTOR, 2));
		}
	}

	protected override void Update()
	{
		base.Update();
		// Skipped when the menu builder left the paragraph unset.
		if (MyTextParagraph != null)
		{
			MyTextParagraph.Text = "Приветствую. У вас приятные путешествия? Да? Нет? Это не имеет значения. У меня есть то, что вам нужно, гарантирую!";
		}
	}
}
