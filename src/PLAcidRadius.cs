/*
 * Marks a spherical acid zone of a given range. On start it records the parent interior and
 * whether any parent has a ship connection. In the editor it draws the range as a red wire sphere.
 */
using System;
using UnityEngine;

public class PLAcidRadius : MonoBehaviour
{
    public float Range = 600f;
    public bool Acidic = true;
    [HideInInspector]
    public PLInterior MyInterior;
    [HideInInspector]
    public bool IsOnShip;

    private void Start()
    {
        this.MyInterior = this.GetComponentInParent<PLInterior>();
        this.IsOnShip = this.GetComponentInParent<PLShipConnection>() != null;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(this.transform.position, this.Range);
        // Resets the gizmo colour so later gizmo drawing does not inherit red.
        Gizmos.color = Color.white;
    }
}
