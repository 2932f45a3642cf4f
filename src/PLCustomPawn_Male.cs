/*
 * Adds per-face facial hair to the shared pawn setup. After the base pass, slot 15 selects a
 * prefab from the list for the current face. The object is rebuilt only when that ID or the face
 * changes, then attached to the head, and on every pass it is tinted and layered like the hair.
 * Start also marks the facial hair as unset so the first pass builds it.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Rendering;

public class PLCustomPawn_Male : PLCustomPawn
{
    public GameObjectArray[] FacialHairPrefabsPerFace;
    private GameObject CurrentFacialHairObj;
    [HideInInspector]
    public Renderer CurrentFacialHairObjRenderer;
    private int CurrentFacialHairID;
    private int CurrentFacialHairID_FaceID;
    public int FacialHairID;

    protected override void Start()
    {
        base.Start();
        CurrentFacialHairID = -1;
        FacialHairID = -1;
    }

    protected override void BeforeUpdate()
    {
        base.BeforeUpdate();
        if (MyCustomPawnData != null)
        {
            FacialHairID = MyCustomPawnData.GetData(15);
            // In an exosuit, the facial hair (queried with 1) is dropped to -1 when its unlock
            // info says DisableInExosuit.
            if (FacialHairID != -1 && MyPawn.GetExosuitIsActive())
            {
                UnlockInfo_Internal unlockInfoForCosmetic = PLUIPawnAppearanceMenu.Instance.UnlockCosmeticManager.GetUnlockInfoForCosmetic(MyPawn.GetPlayer().GetPawnCosmeticType(), 1, FacialHairID);
                if (unlockInfoForCosmetic != null && unlockInfoForCosmetic.DisableInExosuit)
                {
                    FacialHairID = -1;
                }
            }
        }
        else
        {
            FacialHairID = -1;
        }
        // Same shadow rule as the base: shadows only for the viewed pawn outside exterior view.
        ShadowCastingMode shadowCastingMode = (MyPawn != PLNetworkManager.Instance.ViewedPawn || MyPawn.ExteriorViewActive()) ? ShadowCastingMode.On : ShadowCastingMode.ShadowsOnly;
        // Prefabs are listed per face, so a face change rebuilds the facial hair even with the
        // same ID. An ID outside that face's list, or -1, leaves none, with no fallback.
        if (CurrentFacialHairID != FacialHairID || CurrentFacialHairID_FaceID != BakedFaceID || !HasDoneFirstSetup)
        {
            CurrentFacialHairID = FacialHairID;
            CurrentFacialHairID_FaceID = BakedFaceID;
            if (CurrentFacialHairObj != null)
            {
                UnityEngine.Object.Destroy(CurrentFacialHairObj);
                CurrentFacialHairObj = null;
            }
            if (BakedFaceID >= 0 && FacialHairPrefabsPerFace.Length > BakedFaceID && FacialHairID >= 0 && FacialHairID < FacialHairPrefabsPerFace[BakedFaceID].Items.Length)
            {
                CurrentFacialHairObj = UnityEngine.Object.Instantiate(FacialHairPrefabsPerFace[BakedFaceID].Items[FacialHairID]);
                CurrentFacialHairObj.transform.parent = HeadAccessoryTransform;
                CurrentFacialHairObj.transform.localPosition = Vector3.zero;
                CurrentFacialHairObj.transform.localRotation = Quaternion.identity;
                CurrentFacialHairObj.transform.localScale = Vector3.one;
                CurrentFacialHairObjRenderer = CurrentFacialHairObj.GetComponent<Renderer>();
                // Assumes every facial hair prefab has a Renderer; its material is swapped for a
                // custom-lighting one that keeps the main texture.
                CurrentFacialHairObjRenderer.receiveShadows = false;
                Texture mainTexture = CurrentFacialHairObjRenderer.material.mainTexture;
                CurrentFacialHairObjRenderer.material = new Material(Shader.Find("Custom/CustomLightingShader"));
                CurrentFacialHairObjRenderer.material.mainTexture = mainTexture;
                MyPawn.AddCustomLightingMaterial(CurrentFacialHairObjRenderer);
            }
        }
        // Runs on every pass, so layer, HairColor tint and shadow mode follow the head and view;
        // without data the ID is -1, so no object exists here.
        if (CurrentFacialHairObj != null)
        {
            CurrentFacialHairObj.layer = HeadRenderer.gameObject.layer;
            CurrentFacialHairObjRenderer.material.SetColor("_Color", HairColor);
            CurrentFacialHairObjRenderer.shadowCastingMode = shadowCastingMode;
        }
    }
}
