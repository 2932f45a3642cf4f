/*
 * A trigger volume that sets a pawn's AltBase to Base when a collider tagged Pawn enters. It
 * clears AltBase to null when that collider leaves.
 */
using UnityEngine;

public class PLBaseTransformVolume : MonoBehaviour
{
    public Transform Base;

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Pawn"))
        {
            collider.GetComponent<PLPawn>().AltBase = this.Base;
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("Pawn"))
        {
            collider.GetComponent<PLPawn>().AltBase = null;
        }
    }
}
