/*
 * Passes the source image to the destination unchanged and reports its resources as always ready.
 */
using UnityEngine;

public class PLDummyImageEffect : PLPostEffectsBase
{
    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination);
    }

    public override bool CheckResources()
    {
        return true;
    }
}
