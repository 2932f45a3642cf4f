/*
 * Drives a depth-based fog pass tinted by FogColorTexture, sending its amounts, multiplier and
 * depth range to fogMaterial each frame. It selects the FLIP_ON or FLIP_OFF keyword variant from
 * Flip. Separately, Update watches MaxAmt and posts start and stop sound events through PLMusic as
 * the value crosses 0.4. The hasPlayedSound flag ensures each crossing posts a single event. Start
 * fetches the Camera and requests a depth texture before rendering begins.
 */
using UnityEngine;

public class PLPostProcessFluffyBiscuit : PLPostEffectsBase
{
    [HideInInspector]
    public Camera MyCamera;

    public Shader fogShader;

    public Material fogMaterial;

    public Texture2D FogColorTexture;

    public float MaxAmt;

    public float Amt;

    public float MinDepthValue;

    public float Amount;

    public bool Flip;

    private bool internalFlip;

    /// <summary>
    /// True from the moment the start event is posted until the stop event is posted.
    /// </summary>
    private bool hasPlayedSound;

    public float FogMultiplier;

    public float MaxDepthValue;

    private bool firstFrame;

    public PLPostProcessFluffyBiscuit()
    {
        this.FogMultiplier = 250f;
        this.MaxDepthValue = 1f;
        this.firstFrame = true;
    }

    private void Start()
    {
        this.MyCamera = base.GetComponent<Camera>();
        this.MyCamera.depthTextureMode = DepthTextureMode.Depth;
        this.internalFlip = this.Flip;
    }

    private void Update()
    {
        // A MaxAmt of exactly 0.4 matches neither test, so the current sound state is kept. For
        // example, rising from 0.3 to 0.5 posts start once, and falling back to 0.35 posts stop
        // once.
        if (this.MaxAmt > 0.4 && !this.hasPlayedSound)
        {
            PLMusic.PostEvent("play_sx_biscuit_madness", base.gameObject);
            Debug.Log("gethigh");
            this.hasPlayedSound = true;
        }
        if (this.MaxAmt < 0.4 && this.hasPlayedSound)
        {
            PLMusic.PostEvent("stop_sx_biscuit_madness", base.gameObject);
            this.hasPlayedSound = false;
        }
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (!this.CheckResources())
        {
            Graphics.Blit(source, destination);
            return;
        }
        this.fogMaterial.SetFloat("_Amt", this.Amount);
        this.fogMaterial.SetTexture("_FogColorTexture", this.FogColorTexture);
        this.fogMaterial.SetFloat("_FogMaxAmt", this.MaxAmt);
        this.fogMaterial.SetFloat("_FogAmt", this.Amt);
        this.fogMaterial.SetFloat("_FogMultiplier", this.FogMultiplier);
        this.fogMaterial.SetFloat("_MinDepthValue", this.MinDepthValue);
        this.fogMaterial.SetFloat("_MaxDepthValue", this.MaxDepthValue);
        // Keyword changes are applied only when Flip differs from the last applied value or on the
        // first frame.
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
