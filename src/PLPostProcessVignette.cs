/*
 * Applies a coloured vignette to the camera image, sending aspect ratio, intensity, size,
 * saturation, exposure boost and colour to postProcessMaterial every frame. A detail texture is
 * bound during CheckResources. Start requests a depth texture from the attached camera. When
 * resources fail, frames are copied unchanged.
 */
using UnityEngine;

public class PLPostProcessVignette : PLPostEffectsBase
{
    public Shader postProcessShader;

    public Material postProcessMaterial;

    public Color VignetteColor;

    public float ExposureBoost;

    public Texture2D VignetteDetailTex;

    public float VignetteSaturation;

    public float VignetteAmount;

    public float VignetteSize;

    public PLPostProcessVignette()
    {
        this.VignetteSaturation = 1f;
        this.VignetteAmount = 0.5f;
        this.VignetteSize = 2f;
    }

    private void Start()
    {
        base.GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (!this.CheckResources())
        {
            Graphics.Blit(source, destination);
            return;
        }
        // The float cast keeps the ratio fractional, so 1920/1080 gives about 1.78.
        this.postProcessMaterial.SetFloat("screenAspectRatio", Screen.width / (float)Screen.height);
        this.postProcessMaterial.SetFloat("vignetteIntensity", this.VignetteAmount);
        this.postProcessMaterial.SetFloat("vignetteSize", this.VignetteSize);
        this.postProcessMaterial.SetFloat("saturation", this.VignetteSaturation);
        this.postProcessMaterial.SetFloat("exposureBoost", this.ExposureBoost);
        this.postProcessMaterial.SetColor("vignetteColor", this.VignetteColor);
        Graphics.Blit(source, destination, this.postProcessMaterial);
    }

    public override bool CheckResources()
    {
        base.CheckSupport(false);
        this.postProcessMaterial = base.CreateMaterial(this.postProcessShader, this.postProcessMaterial);
        // Returning early avoids calling SetTexture on a missing material. After this, the null
        // test in the final return can only pass.
        if (this.postProcessMaterial == null)
        {
            return false;
        }
        this.postProcessMaterial.SetTexture("DetailTex", this.VignetteDetailTex);
        return this.isSupported && this.postProcessMaterial != null;
    }
}
