/*
 * Adds lip color to the shared head setup: after the base pass, slots 17 to 19 are scaled from
 * 0..255 to 0..1 into LipColor and set as _LipColor on the head material.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class PLCustomPawn_Female : PLCustomPawn
{
    public Color LipColor;
    public Texture2D[] LipTextures;
    private Color CurrentLipColor;

    protected override void BeforeUpdate()
    {
        base.BeforeUpdate();
        if (MyCustomPawnData != null)
        {
            LipColor = new Color(Mathf.Clamp01(MyCustomPawnData.GetData(17) / 255f), Mathf.Clamp01(MyCustomPawnData.GetData(18) / 255f), Mathf.Clamp01(MyCustomPawnData.GetData(19) / 255f));
            if (HeadRenderer != null)
            {
                HeadRenderer.material.SetColor("_LipColor", LipColor);
            }
        }
    }
}
