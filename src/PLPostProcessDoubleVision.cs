/*
 * Runs a camera image effect that passes Amount and Multiplier to fogMaterial every frame. It also
 * switches the shader between the FLIP_ON and FLIP_OFF keyword variants from the Flip flag. Start
 * must run first, because it fetches the Camera that OnRenderImage relies on and requests a depth
 * texture. OnRenderImage then validates the material through CheckResources and falls back to a
 * plain copy when that fails.
 */
using UnityEngine;

public class PLPostProcessDoubleVision : PLPostEffectsBase
{
    [HideInInspector]
    public Camera MyCamera;

    public Shader fogShader;

    public Material fogMaterial;

    public float Amount;

    public float Multiplier;

    public bool Flip;

    private bool internalFlip;

    private bool firstFrame;

    public PLPostProcessDoubleVision()
    {
        this.firstFrame = true;
    }

    private void Start()
    {
        this.MyCamera = base.GetComponent<Camera>();
        this.MyCamera.depthTextureMode = DepthTextureMode.Depth;
        this.internalFlip = this.Flip;
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (!this.CheckResources())
        {
            Graphics.Blit(source, destination);
            return;
        }
        this.fogMaterial.SetFloat("_Amt", this.Amount);
        this.fogMaterial.SetFloat("_Multiplier", this.Multiplier);
        // Keywords are rewritten only when Flip differs from the last applied value, or on the
        // first rendered frame, so that one variant is chosen at the start.
        if (this.internalFlip != this.Flip || this.firstFrame)
        {
            this.firstFrame = false;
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
        Graphics.Blit(source, destination, this.fogMaterial);
    }

    public override bool CheckResources()
    {
        base.CheckSupport(false);
        this.fogMaterial = base.CreateMaterial(this.fogShader, this.fogMaterial);
        return this.isSupported && this.fogMaterial != null;
    }
}
