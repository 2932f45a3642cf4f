/*
 * Represents a ship component lying in an interior as something that can be picked up. Each frame,
 * Update copies the picked-up flag into the encounter's persistent data and hides or shows the
 * visible model to match. GetCompName builds the component from its type, sub-type and level the
 * first time it is called.
 */
using UnityEngine;

public class PLPickupComponent : MonoBehaviour
{
    public PLInterior MyInterior;

    public PLPersistantEncounterInstance MyPEI;

    public ESlotType ItemType;

    public int SubItemType;

    public int ItemLevel;

    public GameObject VisibleObject;

    public Collider Collider;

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

    private void Update()
    {
        // A PickupID of -1 means there is no persistent slot, so nothing is written.
        if (MyPEI != null && PickupID != -1)
            MyPEI.MyPersistantData.PickupComponentPersistantData[PickupID] = PickedUp;

        if (m_PickedUp)
        {
            if (VisibleObject.activeSelf)
                VisibleObject.SetActive(false);
        }
        else if (!VisibleObject.activeSelf)
            VisibleObject.SetActive(true);
    }

    /// <summary>
    /// Returns null until GetCompName has built and cached the component.
    /// </summary>
    public PLShipComponent GetInternalComp() => m_InternalComp;

    public string GetCompName()
    {
        if (m_InternalComp == null)
            m_InternalComp = PLWare.CreateFromHash(1,
                    (int)PLShipComponent.createHashFromInfo((int)ItemType, SubItemType,
                        ItemLevel, 0, 12)) as
                PLShipComponent;
        return m_InternalComp.GetItemName();
    }

    private bool m_PickedUp;

    private PLShipComponent m_InternalComp;

    private int m_PickupID = -1;
}
