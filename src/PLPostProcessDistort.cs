/*
 * Applies a full-screen distortion pass: each frame is blitted through a material built from
 * postProcessShader. The material gets a noise texture, the screen aspect ratio and a clamped
 * distortion strength. When resources are unavailable, the frame is copied unchanged.
 */
using UnityEngine;

public class PLPostProcessDistort : PLPostEffectsBase
{
    public Shader postProcessShader;

    public Material postProcessMaterial;

    public Texture2D NoiseTex;

    public float DistortAmt;

    public PLPostProcessDistort()
    {
        this.DistortAmt = 0.05f;
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (!this.CheckResources())
        {
            Graphics.Blit(source, destination);
            return;
        }
        // The float cast avoids integer division, so a 1920x1080 screen gives about 1.78 rather
        // than 1.
        this.postProcessMaterial.SetFloat("screenAspectRatio", Screen.width / (float)Screen.height);
        // Values outside 0 to 0.3 are clamped, so a DistortAmt of 0.5 is sent as 0.3.
        this.postProcessMaterial.SetFloat("_DistortAmt", Mathf.Clamp(this.DistortAmt, 0f, 0.3f));
        Graphics.Blit(source, destination, this.postProcessMaterial);
    }

    public override bool CheckResources()
    {
        base.CheckSupport(false);
        this.postProcessMaterial = base.CreateMaterial(this.postProcessShader, this.postProcessMaterial);
        if (this.postProcessMaterial != null)
        {
            this.postProcessMaterial.SetTexture("NoiseTex", this.NoiseTex);
        }
        return this.isSupported && this.postProcessMaterial != null;
    }
}
