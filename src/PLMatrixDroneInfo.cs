/*
 * Sets up an unnamed drone ship type and drives its visuals and attacks. SetupShipStats sets slot
 * limits and, on the master client only, a loadout whose levels and number of extra CPUs depend on
 * a per-ship generator and the chaos level. Start clones a prefab into 32 points spread over a
 * sphere around the exterior; Update makes those points pulse in and out while the master client
 * now and then fires a volley at the player ship. MatrixPoints is filled in Start and read every
 * frame in Update.
 */
using UnityEngine;

/// <summary>
/// PLMatrixDroneInfo
/// </summary>
public class PLMatrixDroneInfo : PLShipInfoBase
{
    public override void SetupShipStats(bool previewStats = false, bool startingPlayerShip = false)
    {
        base.SetupShipStats(previewStats, startingPlayerShip);
        ShipTypeID = EShipType.E_MATRIX_DRONE;
        IsDrone = true;
        ShouldUseExteriorRendererMeshAsHullMesh = false;
        MyStats.Mass = 400f;
        GX_ID = 11;

        MyStats.SetSlotLimit(ESlotType.E_COMP_HULL, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_CPU, 8);
        MyStats.SetSlotLimit(ESlotType.E_COMP_REACTOR, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_SENS, 5);
        MyStats.SetSlotLimit(ESlotType.E_COMP_SHLD, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_TELE, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_WARP, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_O2, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_THRUSTER, 2);
        MyStats.SetSlotLimit(ESlotType.E_COMP_TURRET, 4);
        MyStats.SetSlotLimit(ESlotType.E_COMP_INERTIA_THRUSTER, 1);
        MyStats.SetSlotLimit(ESlotType.E_COMP_MANEUVER_THRUSTER, 1);

        ShipName = "???";
        // The generator is created on every client but drawn from only on the master, in a fixed
        // order, so reordering draws changes the levels rolled.
        PLRand shipDeterministicRand = PLShipInfoBase.GetShipDeterministicRand(this.PersistantShipInfo, 0);
        if (PhotonNetwork.isMasterClient)
        {
            MyStats.AddShipComponent(new PLSensor_EM(2 + GetChaosBoost(shipDeterministicRand.Next() % 50)));
            MyStats.AddShipComponent(new PLSensor_Quantum(0));
            MyStats.AddShipComponent(new PLSensor_Radioactive(0));
            MyStats.AddShipComponent(new PLSensor_LifeForm(0));

            MyStats.AddShipComponent(new PLHull(EHullType.E_CCG_LIGHT_HULL, GetChaosBoost(shipDeterministicRand.Next() % 50)));
            MyStats.AddShipComponent(new PLReactor(EReactorType.E_REAC_WD_NULL_POINT_REACTOR_B, GetChaosBoost(shipDeterministicRand.Next() % 50)));
            MyStats.AddShipComponent(new PLShieldGenerator(EShieldGeneratorType.E_SG_SUPERIOR_BEAM_SHIELDS, 3 + GetChaosBoost(shipDeterministicRand.Next() % 50)));

            MyStats.AddShipComponent(new PLWarpDrive(EWarpDriveType.E_WARPDR_CU_STANDARD_JUMP_MODULE));

            MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL, GetChaosBoost(shipDeterministicRand.Next() % 50)));
            MyStats.AddShipComponent(new PLThruster(EThrusterType.E_THRUSTER_NORMAL, GetChaosBoost(shipDeterministicRand.Next() % 50)));

            MyStats.AddShipComponent(new PLManeuverThruster(EManeuverThrusterType.E_NORMAL));
            MyStats.AddShipComponent(new PLInertiaThruster(EInertiaThrusterType.E_MINI));

            MyStats.AddShipComponent(new PLCPU(ECPUClass.E_CPUTYPE_CYBER_DEF));

            // Two random CPUs always, a third above chaos 1.5 and two more above chaos 4, giving
            // 2, 3 or 5 beside the cyber-defence CPU, within the limit of 8.
            AddRandomCPU(shipDeterministicRand.Next() % 50);
            AddRandomCPU(shipDeterministicRand.Next() % 50);
            if (PLServer.Instance.ChaosLevel > 1.5f)
            {
                AddRandomCPU(shipDeterministicRand.Next() % 50);
            }
            if (PLServer.Instance.ChaosLevel > 4f)
            {
                AddRandomCPU(shipDeterministicRand.Next() % 50);
                AddRandomCPU(shipDeterministicRand.Next() % 50);
            }
        }
    }

    protected override void Start()
    {
        base.Start();
        // The prefab serves only as a template; it is hidden so that just its clones appear.
        MatrixPointPrefab.SetActive(false);
        int numInCircle = 32;
        MatrixPoints = new PLMatrixPoint[numInCircle];
        float num = 2f / numInCircle;
        // Golden angle π(3 − √5), about 2.4 rad; stepping the angle by it while heights run evenly
        // from −1 to 1 spreads the points evenly over a sphere.
        float num2 = 3.1415927f * (3f - Mathf.Sqrt(5f));
        for (int i = 0; i < numInCircle; i++)
        {
            // With 32 points the step is 0.0625, so i = 0 gives height −0.96875 and i = 31 gives
            // 0.96875; num4 is the ring radius at that height.
            float num3 = i * num - 1f + num / 2f;
            float num4 = Mathf.Sqrt(1f - Mathf.Pow(num3, 2f));
            float num5 = ((i + 1) % numInCircle) * num2;
            float num6 = Mathf.Cos(num5) * num4;
            float num7 = Mathf.Sin(num5) * num4;
            Vector3 point = new Vector3(num6, num3, num7);
            GameObject gameObject = Object.Instantiate<GameObject>(this.MatrixPointPrefab, ExteriorTransformCached);
            // The unit direction is scaled to radius 16 (32 × 0.5).
            gameObject.transform.localPosition = point.normalized * numInCircle * 0.5f;
            gameObject.transform.localRotation = Quaternion.identity;
            gameObject.transform.localScale = Vector3.one;
            gameObject.SetActive(true);
            MatrixPoints[i] = gameObject.GetComponent<PLMatrixPoint>();
        }
    }

    public override void Update()
    {
        base.Update();
        for (int i = 0; i < MatrixPoints.Length; i++)
        {
            // Radius swings between 15 and 17, each point one radian out of phase with the next,
            // so the sphere ripples.
            MatrixPoints[i].transform.localPosition = MatrixPoints[i].transform.localPosition.normalized * (MatrixPoints.Length * 0.5f + Mathf.Sin(Time.time - i));
        }
        // Master only: integer Random.Range excludes the upper bound, so this is a 1-in-1000
        // chance each frame, and only while a player ship exists.
        if (PhotonNetwork.isMasterClient && Random.Range(0, 1000) == 0 && PLEncounterManager.Instance.PlayerShip != null)
        {
            for (int i = 0; i < RegularTurretPoints.Length; i++)
            {
                // One projectile per regular turret point, aimed at the player ship; the
                // post-increment gives each its own ProjID.
                GameObject gameObject = PhotonNetwork.Instantiate("NetworkPrefabs/SpecialObjects/MatrixAttackProj_Prefab", RegularTurretPoints[i].position, RegularTurretPoints[i].rotation, 0);
                gameObject.GetComponent<PLMissle>().TargetShipID = PLEncounterManager.Instance.PlayerShip.ShipID;
                gameObject.GetComponent<PLMissle>().OwnerShipID = ShipID;
                gameObject.GetComponent<PLMissle>().TurretID = -1;
                gameObject.GetComponent<PLMissle>().TargetShipSystemID = -1;
                gameObject.GetComponent<PLMissle>().ProjID = PLServer.Instance.ServerProjIDCounter++;
            }
        }
    }

    public override float TakeDamage(float dmg, bool bottomHit, EDamageType dmgType, float randomNum, int SystemTargetID, PLShipInfoBase attackingShip, int turretID)
    {
        return base.TakeDamage(dmg, bottomHit, dmgType, randomNum, SystemTargetID, attackingShip, turretID);
    }


    /// <summary>
    /// Template cloned 32 times by Start.
    /// </summary>
    public GameObject MatrixPointPrefab;
    public PLMatrixPoint[] MatrixPoints;
}
