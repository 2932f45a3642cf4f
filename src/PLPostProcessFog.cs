/*
 * Renders depth-based fog over the camera image, with an optional directional layer whose detail
 * follows the QualityLevel option. OnRenderImage validates the material, reads the quality level
 * from PLXMLOptionsIO and uploads the base fog parameters. It then sets the flip and
 * directional-fog shader keywords, but only when their inputs change. When directional fog is
 * active, it also uploads the far-plane frustum corners and the light and second-colour settings.
 * CheckResources sets firstFrame when it builds a material and OnRenderImage clears it after the
 * blit, so keywords are reapplied to every new material.
 */
using UnityEngine;

public class PLPostProcessFog : PLPostEffectsBase
{
    [HideInInspector]
    public Camera MyCamera;

    public Shader fogShader;

    public Material fogMaterial;

    public Color FogColor;

    public Color FogColor2;

    public float MaxAmt;

    public float Amt;

    public float MinDepthValue;

    public bool Flip;

    public bool DirFogEnabled;

    private bool internalFlip;

    /// <summary>
    /// The last directional fog level written to the keywords: 0 for DIRFOG_OFF, 1 for DIRFOG_ON, 2
    /// for DIRFOG_ON_HQ.
    /// </summary>
    private int internalDirFogLevel;

    public float FogMultiplier;

    public float MaxDepthValue;

    public float DirFog1Scale;

    public float DirFog1Pow;

    public float DirFog2Scale;

    public float FogColor2DepthMin;

    public float FogColorAmbientBrightness;

    public Vector4 LightDir;

    private bool firstFrame;

    /// <summary>
    /// Allocated once in the constructor and refilled on each frame that directional fog is on.
    /// </summary>
    private Vector4[] CameraFrustumCorners;

    public PLPostProcessFog()
    {
        this.FogMultiplier = 250f;
        this.MaxDepthValue = 1f;
        this.DirFog1Scale = 1f;
        this.DirFog1Pow = 1f;
        this.DirFog2Scale = 1f;
        this.FogColor2DepthMin = 1f;
        this.FogColorAmbientBrightness = 1f;
        this.firstFrame = true;
        this.CameraFrustumCorners = new Vector4[4];
    }

    private void Start()
    {
        this.MyCamera = base.GetComponent<Camera>();
        this.MyCamera.depthTextureMode = DepthTextureMode.Depth;
        this.internalFlip = this.Flip;
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        int num;
        if (!this.CheckResources())
        {
            Graphics.Blit(source, destination);
            return;
        }
        // Without the options instance the quality level cannot be read, so the frame is copied
        // without fog.
        if (PLXMLOptionsIO.Instance == null)
        {
            Graphics.Blit(source, destination);
            return;
        }
        int stringValueAsInt = PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("QualityLevel");
        this.fogMaterial.SetColor("_FogColor", this.FogColor);
        this.fogMaterial.SetFloat("_FogMaxAmt", this.MaxAmt);
        this.fogMaterial.SetFloat("_FogAmt", this.Amt);
        this.fogMaterial.SetFloat("_FogMultiplier", this.FogMultiplier);
        this.fogMaterial.SetFloat("_MinDepthValue", this.MinDepthValue);
        this.fogMaterial.SetFloat("_MaxDepthValue", this.MaxDepthValue);
        // firstFrame is not cleared here but after the blit, so the directional keyword block
        // below also sees it on the same frame.
        if (this.internalFlip != this.Flip || this.firstFrame)
        {
            this.internalFlip = this.Flip;
            if (this.Flip)
            {
                this.fogMaterial.EnableKeyword("FLIP_ON");
                this.fogMaterial.DisableKeyword("FLIP_OFF");
            }
            else
            {
                this.fogMaterial.EnableKeyword("FLIP_OFF");
                this.fogMaterial.DisableKeyword("FLIP_ON");
            }
        }
        // Maps quality to a fog level: disabled, or a level of 0 or below, gives 0; levels 1 and 2
        // give 1; 3 or above gives 2. For example, QualityLevel 3 with DirFogEnabled selects the
        // high-quality variant.
        if (!this.DirFogEnabled || stringValueAsInt <= 0)
        {
            num = 0;
        }
        else
        {
            num = (stringValueAsInt <= 2 ? 1 : 2);
        }
        // After this switch exactly one of the three DIRFOG keywords is enabled, since num can
        // only be 0, 1 or 2.
        if (this.internalDirFogLevel != num || this.firstFrame)
        {
            this.internalDirFogLevel = num;
            switch (num)
            {
                case 0:
                {
                    this.fogMaterial.EnableKeyword("DIRFOG_OFF");
                    this.fogMaterial.DisableKeyword("DIRFOG_ON");
                    this.fogMaterial.DisableKeyword("DIRFOG_ON_HQ");
                    break;
                }
                case 1:
                {
                    this.fogMaterial.EnableKeyword("DIRFOG_ON");
                    this.fogMaterial.DisableKeyword("DIRFOG_OFF");
                    this.fogMaterial.DisableKeyword("DIRFOG_ON_HQ");
                    break;
                }
                case 2:
                {
                    this.fogMaterial.EnableKeyword("DIRFOG_ON_HQ");
                    this.fogMaterial.DisableKeyword("DIRFOG_ON");
                    this.fogMaterial.DisableKeyword("DIRFOG_OFF");
                    break;
                }
            }
        }
        if (num > 0)
        {
            // Corners are taken at the far clip plane in viewport order: bottom-left, top-left,
            // top-right, bottom-right.
            this.CameraFrustumCorners[0] = this.MyCamera.ViewportToWorldPoint(new Vector3(0f, 0f, this.MyCamera.farClipPlane));
            this.CameraFrustumCorners[1] = this.MyCamera.ViewportToWorldPoint(new Vector3(0f, 1f, this.MyCamera.farClipPlane));
            this.CameraFrustumCorners[2] = this.MyCamera.ViewportToWorldPoint(new Vector3(1f, 1f, this.MyCamera.farClipPlane));
            this.CameraFrustumCorners[3] = this.MyCamera.ViewportToWorldPoint(new Vector3(1f, 0f, this.MyCamera.farClipPlane));
            this.fogMaterial.SetVectorArray("_CameraFrustumCorners", this.CameraFrustumCorners);
            this.fogMaterial.SetVector("_LightDir", this.LightDir);
            this.fogMaterial.SetColor("_FogColor2", this.FogColor2);
            this.fogMaterial.SetFloat("_FogColor1Scale", this.DirFog1Scale);
            this.fogMaterial.SetFloat("_FogColor1Pow", this.DirFog1Pow);
            this.fogMaterial.SetFloat("_FogColor2Scale", this.DirFog2Scale);
            this.fogMaterial.SetFloat("_FogColor2DepthMin", this.FogColor2DepthMin);
            this.fogMaterial.SetFloat("_FogColorAmbientBrightness", this.FogColorAmbientBrightness);
        }
        Graphics.Blit(source, destination, this.fogMaterial);
        this.firstFrame = false;
    }

    public override bool CheckResources()
    {
        base.CheckSupport(false);
        // The material is built only when missing. A newly built one has no keywords applied yet,
        // so firstFrame is set to force both keyword blocks to run on the next render.
        if (this.fogMaterial == null)
        {
            this.fogMaterial = base.CreateMaterial(this.fogShader, this.fogMaterial);
            this.firstFrame = true;
        }
        return this.isSupported && this.fogMaterial != null;
    }
}
