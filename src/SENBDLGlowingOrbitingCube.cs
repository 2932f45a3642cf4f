/*
 * Makes this cube pulse with a glow in the inverse of the main cube's glow color. The same color
 * is applied to its material emission and its Light.
 */
using System;
using UnityEngine;

public class SENBDLGlowingOrbitingCube : MonoBehaviour
{
    private Vector3 Vec3(float x)
    {
        return new Vector3(x, x, x);
    }

    private void Start()
    {
        transform.localScale = Vec3(1.5f);

        pulseSpeed = UnityEngine.Random.Range(4f, 8f);
        phase = UnityEngine.Random.Range(0f, 2 * Mathf.PI);
    }

    private void Update()
    {
        Color targetCol = SENBDLGlobal.mainCube.glowColor;
        // Inverting each channel turns, for example, (1,0,0) into (0,1,1). The 10% lerp toward
        // white then gives (0.1,1,1).
        targetCol.r = 1f - targetCol.r;
        targetCol.g = 1f - targetCol.g;
        targetCol.b = 1f - targetCol.b;
        targetCol = Color.Lerp(targetCol, Color.white, 0.1f);

        // The base runs from 0.02 to 1.0, so after squaring the brightness goes from 0.0004 to 1.
        // The random speed and phase keep cubes out of sync.
        targetCol *= Mathf.Pow(Mathf.Sin(Time.time * pulseSpeed + phase) * 0.49f + 0.51f, 2f);

        gameObject.GetComponent<Renderer>().material.SetColor("_EmissionColor", targetCol);
        gameObject.GetComponent<Light>().color = targetCol;
    }

    private float pulseSpeed;

    private float phase;
}
