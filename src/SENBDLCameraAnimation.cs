/*
 * Orbits the object around the world origin and keeps it facing there, along a random axis picked
 * once at start.
 */
using System;
using UnityEngine;

public class SENBDLCameraAnimation : MonoBehaviour
{
    private void Start()
    {
        // Random components are normalized so the spin rate depends only on the 25 multiplier in
        // Update.
        randomRotation = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
        randomRotation = Vector3.Normalize(randomRotation);

        randomModRotation = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
        randomModRotation = Vector3.Normalize(randomModRotation);
    }

    private void Update()
    {
        // The cosine cycles every 30 s: at t=0 it gives 15+1³·35=50, at t=15 it gives 15+0=15, and
        // the cubic keeps it near 15 longer.
        float radius = 15f + Mathf.Pow(Mathf.Cos(Time.time * Mathf.PI / 15f) * 0.5f + 0.5f, 3) * 35f;
        // Rotating the up vector by a growing Euler angle sweeps the point around the origin at
        // that radius.
        Vector3 pos = (Quaternion.Euler(randomRotation * Time.time * 25f)) * (Vector3.up * radius);
        transform.position = pos;
        transform.LookAt(Vector3.zero);
    }

    private Vector3 randomRotation;

    private Vector3 randomModRotation;
}
