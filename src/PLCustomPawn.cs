/*
 * Builds a pawn's customizable head and body look from a CustomPawnData record. Update calls
 * BeforeUpdate at most every 0.1 seconds, or every frame for preview pawns. BeforeUpdate reads
 * numbered data slots into public IDs and colors, compares each with a Current* cache, and
 * rebuilds the face mesh, hair, tech accessory or faction badge only when a value changed or first
 * setup is still pending. Start sets the caches to -1 so the first pass applies everything, and
 * AfterUpdate sets HasDoneFirstSetup once data has been present. Subclasses extend BeforeUpdate
 * after calling the base.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.XR;

public class PLCustomPawn : MonoBehaviour
{
    /// <summary>
    /// Record applied on the previous pass; BeforeUpdate compares it with MyCustomPawnData to
    /// notice when a different record, or null, is assigned.
    /// </summary>
    private CustomPawnData MyCurrentCustomPawnData;
    public Material[] CUUniforms;
    public Material[] WDUniforms;
    public Material[] AOGUniforms;
    public Material[] FBUniforms;
    private GameObject FactionBadge;
    public GameObject FactionBadge_CU;
    public GameObject FactionBadge_WD;
    public GameObject FactionBadge_FB;
    public Transform FactionBadge_ParentTransform;
    public Mesh[] FaceMeshes;
    public Mesh[] FaceEyebrowMeshes;
    public Material[] BakedFaceMaterials;
    public Texture2D[] ScarTextures;
    public Texture2D[] TattooTextures;
    public Texture2D[] EyeBrowTextures;
    public Texture2D[] DiffuseTextures;
    public Texture2D[] EyeColorTextures;
    public Texture2D[] BaldnessTextures;
    /// <summary>
    /// Faction whose badge is attached; starting at -1 means the first pass with a player always
    /// builds a badge.
    /// </summary>
    public int CurrentBadge_FactionID = -1;
    public int FactionUniformID;
    private int CurrentFactionUniformID = -1;
    private int CurrentClassUniformID = -1;
    private bool shouldResetHeadObjectNextFrame;
    private bool initialHeadResetCompleted;
    protected ProceduralMaterial ProceduralMat;
    public int TattooID;
    public int MaxTattooID;
    private int CurrentTattooIID;
    public Color TattooColor;
    public Color CurrentTattooColor;
    public int ScarID;
    public int MaxScarID;
    private int CurrentScarID;
    public int EyeColor;
    public int MaxEyeColor;
    private int CurrentEyeID;
    public Color SkinColor;
    private Color CurrentSkinColor;
    public Color HairColor;
    public float HairPercent;
    public Color TechColor;
    private GameObject CurrentHairObj;
    private Renderer CurrentHairObjRenderer;
    private int CurrentHairID;
    public int HairID;
    private GameObject CurrentGlassesObj;
    private int CurrentGlassesID;
    public int GlassesID;
    private GameObject CurrentTechObj;
    private Renderer CurrentTechObjRenderer;
    private int CurrentTechAccessoryID;
    private int CurrentTechAccessoryID_FaceID;
    public int TechAccessoryID;
    public PLExosuit MyExosuit;
    public int BakedFaceID;
    /// <summary>
    /// Face mesh index last applied; -1 means none, so the next pass with data reapplies the face
    /// mesh for any valid BakedFaceID.
    /// </summary>
    private int CurrentBakedFaceID = -1;
    public SkinnedMeshRenderer HeadRenderer;
    public MeshFilter EyebrowRendererMeshFilter;
    [HideInInspector]
    public MeshRenderer EyebrowRenderer;
    public SkinnedMeshRenderer BodyRenderer;
    public Transform HeadTransform;
    public Transform HeadAccessoryTransform;
    public MeshRenderer SlyvassiHelmetRenderer;
    public MeshRenderer SlyvassiHelmetGlassRenderer;
    public MeshRenderer SlyvassiPackRenderer;
    public GameObjectArray[] TechAccessoryPrefabsPerFace;
    public GameObject[] HairPrefabs;
    /// <summary>
    /// Time of the last appearance pass, used by Update to limit work to one pass per 0.1 seconds.
    /// </summary>
    private float LastUpdatePawnTime;
    protected bool DirtyProceduralMaterial = true;
    private Material InvisibleShadowCasterMat;
    /// <summary>
    /// Set by AfterUpdate once a pass ran with data; while false, the reattach, face, hair and tech
    /// accessory sections are forced to run.
    /// </summary>
    public bool HasDoneFirstSetup;
    public bool HasDoneFirstProceduralSetup;
    private bool CurrentUsingProceduralMaterial;
    public PLPawn MyPawn;
    public CustomPawnData MyCustomPawnData;
    private float CurrentBaldness = -1f;
    private bool cachedInExosuitForHeadReset;

    public Renderer GetHairRenderer()
    {
        return CurrentHairObjRenderer;
    }

    protected virtual void Start()
    {
        // Marks every applied cosmetic as unset and the wanted hair, glasses and tech IDs as none,
        // so the first BeforeUpdate pass starts from a known cache.
        CurrentHairID = -1;
        HairID = -1;
        CurrentGlassesID = -1;
        GlassesID = -1;
        CurrentTechAccessoryID = -1;
        TechAccessoryID = -1;
        CurrentSkinColor = Color.black;
        CurrentScarID = -1;
        CurrentTattooIID = -1;
        CurrentEyeID = -1;
        InvisibleShadowCasterMat = (Resources.Load("InvisibleShadowCaster") as Material);
        // The cast with as yields null when the head's first material is not a ProceduralMaterial.
        ProceduralMat = (HeadRenderer.materials[0] as ProceduralMaterial);
        MyExosuit = base.GetComponent<PLExosuit>();
        if (MyPawn != null)
        {
            cachedInExosuitForHeadReset = MyPawn.GetExosuitIsActive();
        }
        if (EyebrowRendererMeshFilter != null)
        {
            // The eyebrow mesh gets its own custom-lighting material with a grey texture; its tint
            // is set later from HairColor on each pass with data.
            EyebrowRenderer = EyebrowRendererMeshFilter.GetComponent<MeshRenderer>();
            if (EyebrowRenderer != null)
            {
                EyebrowRenderer.material = new Material(Shader.Find("Custom/CustomLightingShader"));
                EyebrowRenderer.material.mainTexture = PLGlobal.Instance.GreyPixel;
                MyPawn.AddCustomLightingMaterial(EyebrowRenderer);
            }
        }
        // These registrations, like the eyebrow one, use MyPawn without a check, so it must be set
        // before Start; only helmet and pack renderers that are assigned are registered.
        if (SlyvassiHelmetRenderer != null)
        {
            MyPawn.AddCustomLightingMaterial(SlyvassiHelmetRenderer);
        }
        if (SlyvassiHelmetGlassRenderer != null)
        {
            MyPawn.AddCustomLightingMaterial(SlyvassiHelmetGlassRenderer);
        }
        if (SlyvassiPackRenderer != null)
        {
            MyPawn.AddCustomLightingMaterial(SlyvassiPackRenderer);
        }
        MyPawn.AddCustomLightingMaterial(HeadRenderer);
        MyPawn.AddCustomLightingMaterial(MyPawn.MySkinnedMeshRenderer);
    }

    public virtual void DisableCustomPawn()
    {
        // The next BeforeUpdate then takes the no-data branch, which drops hair and tech accessory
        // IDs to -1 so their objects are destroyed; the faction badge stays.
        MyCustomPawnData = null;
    }

    public void VRLastMinuteUpdate()
    {
        // Acts only while the exosuit is active and this object has a PLExosuit.
        if (MyPawn.GetExosuitIsActive() && MyExosuit != null)
        {
            // An Exosuit_Scale of -1 is treated as unset and replaced with 1.2, which is also
            // written back to the options.
            if (PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("Exosuit_Scale") == -1f)
            {
                PLXMLOptionsIO.Instance.CurrentOptions.SetFloatValue("Exosuit_Scale", 1.2f);
            }
            Vector3 b = new Vector3(PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("Exosuit_PosX"), PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("Exosuit_PosY"), PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("Exosuit_PosZ"));
            // The offset from the three position options is added to the helmet's current local
            // position rather than assigned.
            MyExosuit.InteriorHelmet.transform.localPosition += b;
            // The interior helmet is snapped to the first local pawn camera's position and
            // rotation, then scaled uniformly; a scale of 1.2 gives (1.2, 1.2, 1.2).
            MyExosuit.InteriorHelmetTransform.position = PLCameraSystem.Instance.CurrentSubSystem.LocalPawnCameras[0].transform.position;
            MyExosuit.InteriorHelmetTransform.rotation = PLCameraSystem.Instance.CurrentSubSystem.LocalPawnCameras[0].transform.rotation;
            MyExosuit.InteriorHelmetTransform.localScale = Vector3.one * PLXMLOptionsIO.Instance.CurrentOptions.GetFloatValue("Exosuit_Scale");
        }
    }

    public Renderer GetCurrentTechObjRenderer()
    {
        return CurrentTechObjRenderer;
    }

    /// <summary>
    /// Runs one appearance pass. It reads the data slots, and each section then compares a wanted
    /// value with its Current* cache and rebuilds only on change or while first setup is pending.
    /// </summary>
    protected virtual void BeforeUpdate()
    {
        if (MyCustomPawnData != MyCurrentCustomPawnData)
        {
            MyCurrentCustomPawnData = MyCustomPawnData;
            // On a new record, or before first setup, the body renderer becomes the pawn's skinned
            // mesh and the head's parent is reattached under HeadTransform with an identity local
            // transform; a switch to null after setup skips this.
            if (MyCurrentCustomPawnData != null || !HasDoneFirstSetup)
            {
                if (BodyRenderer != null)
                {
                    MyPawn.MySkinnedMeshRenderer = BodyRenderer;
                }
                HeadRenderer.transform.parent.parent = HeadTransform;
                HeadRenderer.transform.parent.localPosition = Vector3.zero;
                HeadRenderer.transform.parent.localRotation = Quaternion.identity;
                HeadRenderer.transform.parent.localScale = Vector3.one;
            }
        }
        if (MyCustomPawnData != null)
        {
            // Each cosmetic choice sits in a numbered slot of the record; the subclasses read
            // further slots for lips and facial hair.
            TattooID = MyCustomPawnData.GetData(2);
            ScarID = MyCustomPawnData.GetData(4);
            EyeColor = MyCustomPawnData.GetData(5);
            HairID = MyCustomPawnData.GetData(13);
            TechAccessoryID = MyCustomPawnData.GetData(16);
            BakedFaceID = MyCustomPawnData.GetData(26);
            // Each color channel is stored as 0 to 255, scaled to 0 to 1 and clamped, so 128 gives
            // about 0.502 and 300 gives 1.
            TattooColor = new Color(Mathf.Clamp01(MyCustomPawnData.GetData(20) / 255f), Mathf.Clamp01(MyCustomPawnData.GetData(21) / 255f), Mathf.Clamp01(MyCustomPawnData.GetData(22) / 255f));
            TechColor = new Color(Mathf.Clamp01(MyCustomPawnData.GetData(23) / 255f), Mathf.Clamp01(MyCustomPawnData.GetData(24) / 255f), Mathf.Clamp01(MyCustomPawnData.GetData(25) / 255f));
            HairColor = new Color(Mathf.Clamp01(MyCustomPawnData.GetData(9) / 255f), Mathf.Clamp01(MyCustomPawnData.GetData(10) / 255f), Mathf.Clamp01(MyCustomPawnData.GetData(11) / 255f));
            // In an exosuit, hair (queried with 2) and the tech accessory (queried with 3) are
            // dropped to -1 when their unlock info says DisableInExosuit; a cosmetic with no
            // unlock info stays.
            if (MyPawn.GetExosuitIsActive())
            {
                if (HairID != -1)
                {
                    UnlockInfo_Internal unlockInfoForCosmetic = PLUIPawnAppearanceMenu.Instance.UnlockCosmeticManager.GetUnlockInfoForCosmetic(MyPawn.GetPlayer().GetPawnCosmeticType(), 2, HairID);
                    if (unlockInfoForCosmetic != null && unlockInfoForCosmetic.DisableInExosuit)
                    {
                        HairID = -1;
                    }
                }
                if (TechAccessoryID != -1)
                {
                    UnlockInfo_Internal unlockInfoForCosmetic2 = PLUIPawnAppearanceMenu.Instance.UnlockCosmeticManager.GetUnlockInfoForCosmetic(MyPawn.GetPlayer().GetPawnCosmeticType(), 3, TechAccessoryID);
                    if (unlockInfoForCosmetic2 != null && unlockInfoForCosmetic2.DisableInExosuit)
                    {
                        TechAccessoryID = -1;
                    }
                }
            }
            // Skin channels map from 0..255 to 0.15..1.0, and the color is then moved 85% toward
            // its grey average. For 255, 0, 0 the vector is (1, 0.15, 0.15), the average is 0.433,
            // and SkinColor is about (0.518, 0.390, 0.390).
            Vector3 vector = new Vector3(Mathf.Clamp01(MyCustomPawnData.GetData(6) / 255f) * 0.85f + 0.15f, Mathf.Clamp01(MyCustomPawnData.GetData(7) / 255f) * 0.85f + 0.15f, Mathf.Clamp01(MyCustomPawnData.GetData(8) / 255f) * 0.85f + 0.15f);
            float num = (vector.x + vector.y + vector.z) * 0.333f;
            SkinColor = Color.Lerp(new Color(vector.x, vector.y, vector.z), new Color(num, num, num), 0.85f);
            if (MyPawn.GetPlayer() != null)
            {
                FactionUniformID = MyPawn.GetPlayer().FactionID;
            }
            // The head is hidden only for the local pawn in first-person view with XR enabled; in
            // every other case it is drawn.
            HeadRenderer.enabled = (MyPawn.ExteriorViewActive() || MyPawn != PLNetworkManager.Instance.MyLocalPawn || !XRSettings.enabled);
        }
        else
        {
            // Without data, hair and tech accessory are set to none so the sections below destroy
            // them. The face cache is cleared so the face mesh is reapplied when data returns,
            // even with the same ID.
            TechAccessoryID = -1;
            HairID = -1;
            CurrentBakedFaceID = -1;
        }
        // The viewed pawn outside exterior view keeps casting shadows from its head parts without
        // drawing them; any other pawn draws them normally.
        ShadowCastingMode shadowCastingMode = (MyPawn != PLNetworkManager.Instance.ViewedPawn || MyPawn.ExteriorViewActive()) ? ShadowCastingMode.On : ShadowCastingMode.ShadowsOnly;
        // The face changes only for a real face ID that differs from the applied one, or on first
        // setup; an out-of-range ID is still cached but leaves the mesh as is. FaceEyebrowMeshes
        // is indexed with the same ID, so it must be at least as long as FaceMeshes.
        if (MyCustomPawnData != null && ((BakedFaceID != -1 && CurrentBakedFaceID != BakedFaceID) || !HasDoneFirstSetup))
        {
            CurrentBakedFaceID = BakedFaceID;
            if (CurrentBakedFaceID >= 0 && CurrentBakedFaceID < FaceMeshes.Length)
            {
                HeadRenderer.sharedMesh = FaceMeshes[CurrentBakedFaceID];
                if (EyebrowRendererMeshFilter != null)
                {
                    EyebrowRendererMeshFilter.sharedMesh = FaceEyebrowMeshes[CurrentBakedFaceID];
                }
            }
        }
        if (MyCurrentCustomPawnData != null)
        {
            MyPawn.MySkinnedMeshRenderer.receiveShadows = false;
            HeadRenderer.receiveShadows = false;
            // Eye color is TechColor blended halfway toward its greyscale. Pure red (1, 0, 0) has
            // greyscale 0.299 and gives about (0.65, 0.15, 0.15).
            Color value = Color.Lerp(TechColor, Color.white * TechColor.grayscale, 0.5f);
            if (MyPawn.GetPlayer() != null && MyPawn.GetPlayer().RaceID == 2)
            {
                // For race 2 the head glow is 60 when the PostProcessBloom option is 1, and 1
                // otherwise.
                HeadRenderer.material.SetFloat("_GlowAmt", (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("PostProcessBloom") != 1) ? 1 : 60);
            }
            HeadRenderer.material.SetColor("_EyeColor", value);
            // Slot 27 goes to both the head and the body shaders as _SkinID.
            int data = MyCustomPawnData.GetData(27);
            HeadRenderer.material.SetFloat("_SkinID", data);
            MyPawn.MySkinnedMeshRenderer.material.SetFloat("_SkinID", data);
            if (EyebrowRenderer != null)
            {
                EyebrowRenderer.receiveShadows = false;
            }
            // ClassColors is indexed directly by class ID, so it needs an entry for every class a
            // player can hold; -1 skips this.
            if (MyPawn.GetPlayer() != null && MyPawn.GetPlayer().GetClassID() != -1)
            {
                MyPawn.MySkinnedMeshRenderer.material.SetColor("_ClassColor", PLGlobal.Instance.ClassColors[MyPawn.GetPlayer().GetClassID()]);
            }
        }
        // Hair is rebuilt only when its ID changes. The old object is destroyed, and for an ID
        // inside HairPrefabs a new one is attached under HeadAccessoryTransform with an identity
        // local transform; -1 or any out-of-range ID leaves no hair.
        if (CurrentHairID != HairID || !HasDoneFirstSetup)
        {
            CurrentHairID = HairID;
            if (CurrentHairObj != null)
            {
                UnityEngine.Object.Destroy(CurrentHairObj);
                CurrentHairObj = null;
            }
            if (HairID >= 0 && HairID < HairPrefabs.Length)
            {
                CurrentHairObj = UnityEngine.Object.Instantiate(HairPrefabs[HairID]);
                CurrentHairObj.transform.parent = HeadAccessoryTransform;
                CurrentHairObj.transform.localPosition = Vector3.zero;
                CurrentHairObj.transform.localRotation = Quaternion.identity;
                CurrentHairObj.transform.localScale = Vector3.one;
                CurrentHairObjRenderer = CurrentHairObj.GetComponent<Renderer>();
                if (CurrentHairObjRenderer != null)
                {
                    CurrentHairObjRenderer.receiveShadows = false;
                    // The prefab's material is replaced by a custom-lighting material that keeps
                    // its main texture, so the pawn's lighting and the HairColor tint below apply
                    // to it.
                    Texture mainTexture = CurrentHairObjRenderer.material.mainTexture;
                    CurrentHairObjRenderer.material = new Material(Shader.Find("Custom/CustomLightingShader"));
                    CurrentHairObjRenderer.material.mainTexture = mainTexture;
                    MyPawn.AddCustomLightingMaterial(CurrentHairObjRenderer);
                }
            }
        }
        // The badge is rebuilt only when the player's faction differs from the one shown. Factions
        // 0, 2 and 3 have badge prefabs, and any other faction ends with no badge because the old
        // one is destroyed either way.
        if (MyPawn.GetPlayer() != null && FactionBadge_ParentTransform != null && CurrentBadge_FactionID != MyPawn.GetPlayer().FactionID)
        {
            CurrentBadge_FactionID = MyPawn.GetPlayer().FactionID;
            GameObject gameObject = null;
            switch (CurrentBadge_FactionID)
            {
                case 0:
                    gameObject = FactionBadge_CU;
                    break;
                case 2:
                    gameObject = FactionBadge_WD;
                    break;
                case 3:
                    gameObject = FactionBadge_FB;
                    break;
            }
            if (FactionBadge != null)
            {
                UnityEngine.Object.Destroy(FactionBadge);
            }
            if (gameObject != null)
            {
                FactionBadge = UnityEngine.Object.Instantiate(gameObject);
                FactionBadge.transform.parent = FactionBadge_ParentTransform;
                FactionBadge.transform.localPosition = Vector3.zero;
                FactionBadge.transform.localRotation = Quaternion.identity;
                FactionBadge.transform.localScale = Vector3.one;
                Renderer component = FactionBadge.GetComponent<Renderer>();
                MyPawn.AddCustomLightingMaterial(component);
            }
        }
        // Tech accessory prefabs are listed per face, so the accessory is rebuilt when either its
        // ID or the face ID changes.
        if (CurrentTechAccessoryID != TechAccessoryID || CurrentTechAccessoryID_FaceID != BakedFaceID || !HasDoneFirstSetup)
        {
            CurrentTechAccessoryID = TechAccessoryID;
            CurrentTechAccessoryID_FaceID = BakedFaceID;
            if (CurrentTechObj != null)
            {
                UnityEngine.Object.Destroy(CurrentTechObj);
                CurrentTechObj = null;
            }
            if (TechAccessoryID != -1)
            {
                if (BakedFaceID >= 0 && TechAccessoryPrefabsPerFace.Length > BakedFaceID && TechAccessoryPrefabsPerFace[BakedFaceID].Items.Length > TechAccessoryID)
                {
                    CurrentTechObj = UnityEngine.Object.Instantiate(TechAccessoryPrefabsPerFace[BakedFaceID].Items[TechAccessoryID]);
                    CurrentTechObj.transform.parent = HeadAccessoryTransform;
                    CurrentTechObj.transform.localPosition = Vector3.zero;
                    CurrentTechObj.transform.localRotation = Quaternion.identity;
                    CurrentTechObj.transform.localScale = Vector3.one;
                    CurrentTechObjRenderer = CurrentTechObj.GetComponent<Renderer>();
                    if (CurrentTechObjRenderer != null)
                    {
                        CurrentTechObjRenderer.receiveShadows = false;
                        Texture mainTexture2 = CurrentTechObjRenderer.material.mainTexture;
                        CurrentTechObjRenderer.material = new Material(Shader.Find("Custom/CustomLightingShader"));
                        CurrentTechObjRenderer.material.mainTexture = mainTexture2;
                        MyPawn.AddCustomLightingMaterial(CurrentTechObjRenderer);
                    }
                }
                else
                {
                    // With no prefab for this face and ID, the accessory falls back to 0 and slot
                    // 16 is written as 0. The next pass reads 0, sees it differ from the cached ID
                    // and builds entry 0; ID 5 on a face with three entries becomes 0. This only
                    // runs with data, since no data forces the ID to -1.
                    TechAccessoryID = 0;
                    MyCustomPawnData.SetData(0, 16, true);
                }
            }
        }
        // On every pass with data, attachments take the head's layer and the shadow mode chosen
        // above, and hair and eyebrows get HairColor, so view changes apply without a rebuild.
        if (MyCustomPawnData != null)
        {
            if (CurrentHairObj != null)
            {
                CurrentHairObj.layer = HeadRenderer.gameObject.layer;
                CurrentHairObjRenderer.material.SetColor("_Color", HairColor);
                CurrentHairObjRenderer.shadowCastingMode = shadowCastingMode;
            }
            if (EyebrowRenderer != null)
            {
                EyebrowRenderer.material.SetColor("_Color", HairColor);
                EyebrowRenderer.gameObject.layer = HeadRenderer.gameObject.layer;
                EyebrowRenderer.shadowCastingMode = shadowCastingMode;
            }
            if (SlyvassiHelmetRenderer != null)
            {
                SlyvassiHelmetRenderer.gameObject.layer = HeadRenderer.gameObject.layer;
                SlyvassiHelmetRenderer.shadowCastingMode = shadowCastingMode;
            }
            if (SlyvassiHelmetGlassRenderer != null)
            {
                SlyvassiHelmetGlassRenderer.gameObject.layer = HeadRenderer.gameObject.layer;
                SlyvassiHelmetGlassRenderer.shadowCastingMode = shadowCastingMode;
            }
            if (SlyvassiPackRenderer != null)
            {
                SlyvassiPackRenderer.gameObject.layer = HeadRenderer.gameObject.layer;
                SlyvassiPackRenderer.shadowCastingMode = shadowCastingMode;
            }
            if (MyPawn.PawnLightMeshRenderer != null)
            {
                MyPawn.PawnLightMeshRenderer.gameObject.layer = HeadRenderer.gameObject.layer;
                MyPawn.PawnLightMeshRenderer.shadowCastingMode = shadowCastingMode;
            }
            if (FactionBadge != null)
            {
                FactionBadge.layer = HeadRenderer.gameObject.layer;
            }
            if (CurrentTechObj != null)
            {
                CurrentTechObj.layer = HeadRenderer.gameObject.layer;
                if (CurrentTechObjRenderer != null)
                {
                    CurrentTechObjRenderer.shadowCastingMode = shadowCastingMode;
                }
            }
        }
    }

    protected virtual void Update()
    {
        // Does nothing until MyPawn is set; otherwise it runs a pass at most every 0.1 seconds, or
        // every frame for a preview pawn.
        if (MyPawn != null && (MyPawn.PreviewPawn || Time.time - LastUpdatePawnTime > 0.1f))
        {
            LastUpdatePawnTime = Time.time;
            BeforeUpdate();
            AfterUpdate();
        }
    }

    private void AfterUpdate()
    {
        // First setup counts as done only after a pass with data, so earlier passes keep forcing
        // the rebuild sections.
        if (MyCurrentCustomPawnData != null)
        {
            HasDoneFirstSetup = true;
        }
    }
}
