/*
 * Turns a rarity setting into a randomly rolled ship component that can be picked up.
 * SetupRandComp rolls the component but keeps only its hash in RandComp and sets RandCompSetup.
 * Update later rebuilds the component from that hash, spawns a cargo model for it once, and keeps
 * the model's visibility and the persistent picked-up flag in step with PickedUp. Because the
 * component is rebuilt from the hash, setting RandComp and RandCompSetup from elsewhere is enough
 * to show an item.
 */
using System;
using UnityEngine;

public class PLPickupRandomComponent : MonoBehaviour
{
    public PLInterior MyInterior;

    public PLPersistantEncounterInstance MyPEI;

    public PickupRandomCompRarity Rarity;

    private GameObject VisibleObject;

    private PLShipComponent m_InternalComp;

    private bool m_PickedUp;

    /// <summary>
    /// Ensures Update spawns the cargo model only once.
    /// </summary>
    private bool HasSetupVisualObject;

    private int m_RandComp;

    private bool m_RandCompSetup;

    public bool RandCompSetup
    {
        get => m_RandCompSetup;
        set => m_RandCompSetup = value;
    }

    public int RandComp
    {
        get => m_RandComp;
        set => m_RandComp = value;
    }

    public bool PickedUp
    {
        get => m_PickedUp;
        set => m_PickedUp = value;
    }

    public int PickupID
    {
        get => m_PickupID;
        set => m_PickupID = value;
    }

    public void SetupRandComp()
    {
        var level = 3f;
        var randomType = UnityEngine.Random.Range(0, 5000000);
        var typeCount = -1;
        PLShipComponent comp = null;
        // Rarity picks how many switch cases the roll can reach and a base level. Common reaches
        // cases 0-10, uncommon 0-13, rare 0-16 and ultra rare 0-18, so rarer tiers add turrets,
        // thrusters, tracker missiles and nuclear devices. Rarer tiers also start from a lower
        // level value.
        switch (Rarity)
        {
            case PickupRandomCompRarity.E_COMMON:
            default:
                typeCount = 11;
                level = 7f;
                break;
            case PickupRandomCompRarity.E_UNCOMMON:
                typeCount = 14;
                level = 4f;
                break;
            case PickupRandomCompRarity.E_RARE:
                typeCount = 17;
                level = 2f;
                break;
            case PickupRandomCompRarity.E_ULTRA_RARE:
                typeCount = 19;
                level = 1f;
                break;
        }

        // Chaos lowers the level by 10% per point, capped at 80%. With ChaosLevel 3, a common roll
        // gets 7 × 0.7 = 4.9; from ChaosLevel 8 upward it gets 7 × 0.2 = 1.4.
        if (PLServer.Instance != null)
            level *= 1f - Mathf.Clamp(PLServer.Instance.ChaosLevel * 0.1f, 0f,
                0.8f);
        // Range(0, 50) yields 0–49 and 20 of those values pass, so there is a 40% chance that any
        // component is created at all.
        if (UnityEngine.Random.Range(0, 50) < 20)
        {
            // An uncommon roll can land on 13, which has no case, so comp stays null.
            switch (randomType % typeCount)
            {
                case 0:
                case 1:
                case 2:
                    comp = PLReactor.CreateRandom(level,
                        UnityEngine.Random.Range(0, 50000000));
                    break;
                case 3:
                case 4:
                    comp = PLShieldGenerator.CreateRandom(level,
                        UnityEngine.Random.Range(0, 50000000));
                    break;
                case 5:
                case 6:
                    comp = PLWarpDrive.CreateRandom(level,
                        UnityEngine.Random.Range(0, 50000000));
                    break;
                case 7:
                case 8:
                    comp = PLHull.CreateRandom(level,
                        UnityEngine.Random.Range(0, 50000000));
                    break;
                case 9:
                case 10:
                    comp = PLCPU.CreateRandom(level,
                        UnityEngine.Random.Range(0, 50000000));
                    break;
                case 11:
                case 12:
                    comp = PLShieldGenerator.CreateRandom(level,
                        UnityEngine.Random.Range(0, 50000000));
                    break;
                case 14:
                    comp = PLTurret.CreateRandom(level,
                        UnityEngine.Random.Range(0, 50000000));
                    break;
                case 15:
                    comp = PLThruster.CreateRandom(level,
                        UnityEngine.Random.Range(0, 50000000));
                    break;
                case 16:
                    comp = PLTrackerMissile.CreateRandom(level,
                        UnityEngine.Random.Range(0, 50000000));
                    break;
                case 17:
                    comp = PLTurret.CreateRandom(level,
                        UnityEngine.Random.Range(0, 50000000));
                    break;
                case 18:
                    comp = PLNuclearDevice.CreateRandom(level,
                        UnityEngine.Random.Range(0, 50000000));
                    break;
            }
        }

        // When no component was made, RandCompSetup keeps its previous value and no hash is
        // stored.
        if (comp != null)
        {
            RandCompSetup = true;
            RandComp = (int)comp.getHash();
        }
    }

    private void Update()
    {
        if (MyPEI != null && PickupID != -1)
            MyPEI.MyPersistantData.PickupRandomComponentPersistantData[
                PickupID] = PickedUp;

        // The component is rebuilt from the stored hash rather than kept from SetupRandComp.
        if (m_InternalComp == null && RandCompSetup)
            m_InternalComp = PLWare.CreateFromHash(1,
                RandComp) as PLShipComponent;

        if (m_InternalComp != null && !HasSetupVisualObject)
        {
            HasSetupVisualObject = true;
            // The prefab ID is offset by one from the array index, so an ID of 1 picks element 0.
            VisibleObject = Instantiate(PLGlobal.Instance.CargoVisualPrefabs[
                    m_InternalComp.CargoVisualPrefabID - 1], base.transform.position,
                base.transform.rotation);
            VisibleObject.layer = base.gameObject.layer;
            // Parenting the model and then resetting its local position, rotation and scale snaps
            // it onto the pickup, wherever it was instantiated.
            VisibleObject.transform.parent = base.transform;
            VisibleObject.transform.localPosition = Vector3.zero;
            VisibleObject.transform.localScale = Vector3.one;
            VisibleObject.transform.localRotation = Quaternion.identity;
        }

        if (VisibleObject != null)
        {
            if (m_PickedUp)
            {
                if (VisibleObject.activeSelf)
                    VisibleObject.SetActive(false);
            }
            else if (!VisibleObject.activeSelf)
                VisibleObject.SetActive(true);
        }
    }

    public PLShipComponent GetInternalComp() => m_InternalComp;

    /// <summary>
    /// Stays empty until Update has rebuilt the component from a stored hash.
    /// </summary>
    public string GetCompName() => m_InternalComp != null
        ? m_InternalComp.GetItemName()
        : string.Empty;

    private int m_PickupID = -1;
}
