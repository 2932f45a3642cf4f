/*
 * Declares empty Start and Update methods, so it adds no behaviour.
 */
using UnityEngine;

public class PLPickupContainer : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
