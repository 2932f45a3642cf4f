/*
 * Ship interior setup and cargo display for a networked Unity ship component. Awake registers the
 * ship in the shared AllShipInfosWithInteriors list, and on the master client it gives the ship an
 * interior location ID one above the highest already in use. It also links child components back
 * to the ship and builds one display slot per cargo base. SetupInteriorPosition waits until
 * InteriorLocID is no longer -1, then detaches both interior roots and stacks them on a vertical
 * grid. Each pass of UpdateCargoVisuals matches cargo components to slots by SortID through the
 * lookup methods, SetupCOD instantiates their models and UpdateCODList removes stale ones.
 * ClickAtomize asks the master client to turn the research locker contents into research
 * materials.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class PLShipInfo : PLShipInfoBase
{
    /// <summary>
    /// The texture is not released during this call. The coroutine releases it after two
    /// end-of-frame waits, so ShipRenderTexture is still set when this method returns.
    /// </summary>
    public void ResetShipNameRenderTexture()
    {
        StartCoroutine(LateResetShipNameRenderTexture());
    }
    private IEnumerator LateResetShipNameRenderTexture()
    {
        // Two end-of-frame waits keep the texture alive through the rest of this frame and all of
        // the next before it is freed.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        // Expects ShipRenderTexture to be non-null when the coroutine resumes, because it is
        // dereferenced without a check.
        ShipRenderTexture.Release();
        ShipRenderTexture = null;
        // Setting the name to empty, not null, keeps it safe to compare as a string after the
        // reset.
        LastShipRenderedName = string.Empty;
        yield break;
    }

    /// <summary>
    /// Like the other wrappers below, the getter and setter only forward to the backing field, with
    /// no validation or side effects.
    /// </summary>
    public int LastStartWarpPrime
    {
        get
        {
            return m_LastStartWarpPrime;
        }
        set
        {
            m_LastStartWarpPrime = value;
        }
    }

    /// <summary>
    /// The base version returns null. Callers must handle null unless a derived ship overrides
    /// this.
    /// </summary>
    public virtual Transform GetSecretPoster()
    {
        return null;
    }

    private bool hasPlayedFlash;
    private bool isPlayingLockingOn_SensorDishSFX;
    private bool hasPlayedReady;
    public UnityEngine.Object[] Spawners;
    public GameObject InteriorStatic;
    public GameObject InteriorDynamic;
    public Transform BridgeCameraTransform;
    public PLAtrium MyAtrium;
    [HideInInspector]
    private bool isPlayingCloakingFailingSFX;
    [HideInInspector]
    private bool isPlayingCloakingPowerSFX;
    public int SpawnID;
    public PLStartupSwitchBoard StartupSwitchBoard;
    public List<Light> InteriorShipLights;
    /// <summary>
    /// The saved colours and intensities sit in arrays, so they must stay index-aligned with
    /// InteriorShipLights wherever they are filled.
    /// </summary>
    private float[] AllInteriorShipLightIntensities;
    private Color[] AllInteriorShipLightColors;
    public float[] AllInteriorShipLightModIntensities;
    private float LightAlpha;
    public PLPathNode CaptainNode;
    public PLPathNode PilotNode;
    public PLPilotingHUD PilotingHUD;
    public GameObject[] Alarms;
    public PLSensorDish MySensorDish;
    private AudioSource[] MyAudioSources;
    /// <summary>
    /// Handed out by reference through GetAllHailTargets. Any code that gets it shares this one
    /// list.
    /// </summary>
    private List<PLHailTarget> m_AllHailingTargets = new List<PLHailTarget>();
    public MeshRenderer ExteriorMeshRenderer;
    public List<MeshRenderer> ExteriorRenderers;
    public List<MeshRenderer> InteriorRenderers;

    /// <summary>
    /// Returns the live list, not a copy, so changes by the caller change the ship's own list.
    /// </summary>
    public List<PLFakeWall> GetFakeWalls()
    {
        return m_FakeWalls;
    }

    public List<PLHailTarget> GetAllHailTargets()
    {
        return m_AllHailingTargets;
    }


    public int LastStartBootTime
    {
        get
        {
            return m_LastStartBootTime;
        }
        set
        {
            m_LastStartBootTime = value;
        }
    }

    public int NormalBootTimeMs
    {
        get
        {
            return m_NormalBootTimeMs;
        }
        set
        {
            m_NormalBootTimeMs = value;
        }
    }

    public bool IsShipOSBootingUp
    {
        get
        {
            return m_IsShipOSBootingUp;
        }
        set
        {
            m_IsShipOSBootingUp = value;
        }
    }

    public int NormalWarpPrimeTimeMs
    {
        get
        {
            return m_NormalWarpPrimeTimeMs;
        }
        set
        {
            m_NormalWarpPrimeTimeMs = value;
        }
    }

    public bool IsPrimingWarpDrive
    {
        get
        {
            return m_IsPrimingWarpDrive;
        }
        set
        {
            m_IsPrimingWarpDrive = value;
        }
    }

    public int StartupStepIndex
    {
        get
        {
            return m_StartupStepIndex;
        }
        set
        {
            m_StartupStepIndex = value;
        }
    }

    public bool IsGodModeActive
    {
        get
        {
            return m_IsGodModeActive;
        }
        set
        {
            m_IsGodModeActive = value;
        }
    }

    /// <summary>
    /// -1 means no interior position has been assigned yet. SetupInteriorPosition keeps polling
    /// while it holds that value, and the interior is not placed until it changes.
    /// </summary>
    public int InteriorLocID
    {
        get
        {
            return m_InteriorLocID;
        }
        set
        {
            m_InteriorLocID = value;
        }
    }

    /// <summary>
    /// Runs once per ship instance. The order of steps matters: the ID scan must come before this
    /// ship adds itself to the shared list.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        IsShipInfoBase = false;
        this.AutoTarget = true;
        this.WarpObjectCurColor = Color.black;
        // num becomes the highest InteriorLocID among registered ships that still exist and have
        // an interior. Because it starts at 0, unassigned -1 values never raise it. Example:
        // existing IDs 1 and 3 give num = 3, so a new master-side ship gets 4.
        int num = 0;
        foreach (PLShipInfo plshipInfo in PLShipInfo.AllShipInfosWithInteriors)
        {
            if (!(plshipInfo == null) && plshipInfo.InteriorStatic != null && plshipInfo.InteriorLocID > num)
            {
                num = plshipInfo.InteriorLocID;
            }
        }
        // Slots 0 to 4 are each reset to -1. The array must have at least five entries or this
        // throws IndexOutOfRangeException.
        this.CurrentTurretControllerPlayerID[0] = -1;
        this.CurrentTurretControllerPlayerID[1] = -1;
        this.CurrentTurretControllerPlayerID[2] = -1;
        this.CurrentTurretControllerPlayerID[3] = -1;
        this.CurrentTurretControllerPlayerID[4] = -1;
        // Only the master client picks an ID. Other clients start at -1, which holds back interior
        // placement in SetupInteriorPosition.
        if (PhotonNetwork.isMasterClient)
        {
            this.InteriorLocID = num + 1;
        }
        else
        {
            this.InteriorLocID = -1;
        }
        // Registered only after the scan, so the ship never counts its own ID when choosing the
        // maximum.
        PLShipInfo.AllShipInfosWithInteriors.Add(this);
        if (this.ShipRoot != null)
        {
            // Passing true includes inactive children, so components on disabled objects are also
            // linked to this ship.
            PLDisableLight[] componentsInChildren = this.ShipRoot.GetComponentsInChildren<PLDisableLight>(true);
            PLDisableObject[] componentsInChildren2 = this.ShipRoot.GetComponentsInChildren<PLDisableObject>(true);
            PLDoor[] array = this.ShipRoot.GetComponentsInChildren<PLDoor>(true);
            // Room areas come from InteriorStatic, not ShipRoot, so InteriorStatic must be
            // assigned whenever ShipRoot is.
            this.AllRoomAreas = this.InteriorStatic.GetComponentsInChildren<PLRoomArea>(true);
            this.ExosuitVisualAssets = this.ShipRoot.GetComponentsInChildren<PLExosuitVisualAsset>(true);
            this.MyAmmoRefills = this.ShipRoot.GetComponentsInChildren<PLAmmoRefill>(true);
            foreach (PLAmmoRefill plammoRefill in this.MyAmmoRefills)
            {
                plammoRefill.MyTLI = this.MyTLI;
            }
            foreach (PLDoor pldoor in array)
            {
                pldoor.MyShipInfo = this;
            }
            foreach (PLDisableLight pldisableLight in componentsInChildren)
            {
                pldisableLight.IsOnShip = true;
            }
            foreach (PLDisableObject pldisableObject in componentsInChildren2)
            {
                pldisableObject.IsOnShip = true;
            }
            this.MyAtrium = this.ShipRoot.GetComponentInChildren<PLAtrium>();
        }
        // Started even when InteriorLocID is -1. The coroutine waits on its own until an ID
        // arrives.
        base.StartCoroutine(this.SetupInteriorPosition());
        // The hidden-cargo loop is nested inside this check, so HiddenCargoBases must be non-null
        // whenever CargoBases is.
        if (this.CargoBases != null)
        {
            int num2 = 0;
            foreach (GameObject rootObj in this.CargoBases)
            {
                CargoObjectDisplay cargoObjectDisplay = new CargoObjectDisplay();
                cargoObjectDisplay.DisplayedItem = null;
                cargoObjectDisplay.DisplayObj = null;
                cargoObjectDisplay.RootObj = rootObj;
                // Index is the base's position in its array. The lookup methods later compare it
                // with a cargo component's SortID, so base order sets which slot each SortID uses.
                cargoObjectDisplay.Index = num2;
                cargoObjectDisplay.Hidden = false;
                this.CargoObjectDisplays.Add(cargoObjectDisplay);
                num2++;
            }
            num2 = 0;
            foreach (GameObject rootObj2 in this.HiddenCargoBases)
            {
                CargoObjectDisplay cargoObjectDisplay2 = new CargoObjectDisplay();
                cargoObjectDisplay2.DisplayedItem = null;
                cargoObjectDisplay2.DisplayObj = null;
                cargoObjectDisplay2.RootObj = rootObj2;
                cargoObjectDisplay2.Index = num2;
                cargoObjectDisplay2.Hidden = true;
                this.HiddenCargoObjectDisplays.Add(cargoObjectDisplay2);
                num2++;
            }
        }
    }

    /// <summary>
    /// Polls every 0.2 seconds, so placement can lag up to that long after the ID is set.
    /// </summary>
    private IEnumerator SetupInteriorPosition()
    {
        while (InteriorLocID == -1)
        {
            yield return new WaitForSeconds(0.2f);
        }
        float interGridSize = 400f;
        // Each interior sits 400 units below the previous one on the Y axis. Example:
        // InteriorLocID 3 gives a position of (0, -1200, 0).
        Vector3 interiorLocalPosition = new Vector3(0f, InteriorLocID * -interGridSize, 0f);
        if (InteriorStatic != null)
        {
            // The added PLShipConnection points back to this ship, so objects under the detached
            // interior can still find their ship.
            PLShipConnection shipConnection1 = InteriorStatic.AddComponent<PLShipConnection>();
            shipConnection1.MyShip = this;
            // The layer is set on the root object only, not on its children.
            InteriorStatic.gameObject.layer = 11;
            // Unparenting comes first because DontDestroyOnLoad only affects root GameObjects.
            // With no parent, localPosition is also the world position.
            InteriorStatic.transform.parent = null;
            InteriorStatic.transform.localPosition = interiorLocalPosition;
            DontDestroyOnLoad(InteriorStatic);
        }
        if (InteriorDynamic != null)
        {
            PLShipConnection shipConnection2 = InteriorDynamic.AddComponent<PLShipConnection>();
            shipConnection2.MyShip = this;
            InteriorDynamic.gameObject.layer = 11;
            InteriorDynamic.transform.parent = null;
            InteriorDynamic.transform.localPosition = interiorLocalPosition;
            DontDestroyOnLoad(InteriorDynamic);
        }
    }

    /// <summary>
    /// Both getters return the live slot lists built in Awake, not copies.
    /// </summary>
    public List<CargoObjectDisplay> GetCODs()
    {
        return this.CargoObjectDisplays;
    }

    public List<CargoObjectDisplay> GetHiddenCODs()
    {
        return this.HiddenCargoObjectDisplays;
    }

    public override bool IsAbandoned()
    {
        return this.Abandoned;
    }

    public override void SetAbandoned(bool inAbandoned)
    {
        this.Abandoned = inAbandoned;
    }

    /// <summary>
    /// A Photon RPC, so any client sending it changes AutoTarget on the receiving copy of this
    /// ship. Awake starts it as true.
    /// </summary>
    [PunRPC]
    public override void Captain_SetAutoMode(bool inAutoMode)
    {
        this.AutoTarget = inAutoMode;
    }

    /// <summary>
    /// Does nothing unless MyTLI exists and has at least one entry in AllTTIs.
    /// </summary>
    private void TeleportNearbyPlayers(Transform inTransform)
    {
        if (this.MyTLI != null && this.MyTLI.AllTTIs.Length > 0)
        {
            foreach (PLPawn plpawn in PLGameStatic.Instance.AllPawns)
            {
                if (plpawn != null && plpawn.GetPlayer() != null)
                {
                    float sqrMagnitude = (plpawn.transform.position - inTransform.position).sqrMagnitude;
                    // The squared-distance limit 7.5 means any pawn within about 2.74 units of the
                    // slot is moved. They land on the first AllTTIs entry, raised 0.2 units.
                    if (sqrMagnitude < 7.5f)
                    {
                        plpawn.transform.position = this.MyTLI.AllTTIs[0].transform.position + Vector3.up * 0.2f;
                    }
                }
            }
        }
    }

    /// <summary>
    /// shipComp must be non-null, because its CargoVisualPrefabID is read below. Players near the
    /// slot are moved away first so the new model does not appear on top of them.
    /// </summary>
    private void SetupCOD(CargoObjectDisplay cod, PLShipComponent shipComp, bool hidden)
    {
        if (shipComp != null)
        {
            this.TeleportNearbyPlayers(cod.RootObj.transform);
        }
        // The old model is destroyed only when the slot showed a different component.
        if (cod.DisplayedItem != shipComp)
        {
            UnityEngine.Object.Destroy(cod.DisplayObj);
            cod.DisplayObj = null;
        }
        cod.DisplayedItem = shipComp;
        // CargoVisualPrefabID is treated as 1-based: ID 1 uses CargoVisualPrefabs[0]. An ID of 0
        // would index -1.
        cod.DisplayObj = UnityEngine.Object.Instantiate(PLGlobal.Instance.CargoVisualPrefabs[shipComp.CargoVisualPrefabID - 1], cod.RootObj.transform.position, cod.RootObj.transform.rotation);
        cod.DisplayObj.layer = 11;
        // Enumerating a Transform yields only its direct children, so layer 11 reaches the model
        // root and one level below it, not deeper objects.
        foreach (object obj in cod.DisplayObj.transform)
        {
            ((Transform)obj).gameObject.layer = 11;
        }
        // After parenting, the local transform is reset so the model sits exactly on the slot, at
        // the slot's own scale and rotation.
        cod.DisplayObj.transform.parent = cod.RootObj.transform;
        cod.DisplayObj.transform.localPosition = Vector3.zero;
        cod.DisplayObj.transform.localScale = Vector3.one;
        cod.DisplayObj.transform.localRotation = Quaternion.identity;
        // These cached renderers let UpdateCODList mirror the slot's visibility on every pass.
        cod.DisplayObjRenderers = cod.DisplayObj.GetComponentsInChildren<Renderer>(true);
        cod.RootObjRenderer = cod.RootObj.GetComponent<Renderer>();
    }

    /// <summary>
    /// The ref parameters are only read, never reassigned. Each slot with a model copies the
    /// enabled state of the slot's own renderer onto the model.
    /// </summary>
    private void UpdateCODList(ref List<PLShipComponent> cargo, ref List<CargoObjectDisplay> cods)
    {
        foreach (CargoObjectDisplay cod in cods)
        {
            if (!(cod.DisplayObj == null))
            {
                if (cod.RootObjRenderer != null && cod.DisplayObjRenderers != null)
                {
                    foreach (Renderer renderer in cod.DisplayObjRenderers)
                    {
                        renderer.enabled = cod.RootObjRenderer.enabled;
                    }
                }
                // A model is removed when its item is gone, has moved to another SortID, or is no
                // longer in the cargo list. Example: an item moving from slot 2 to slot 5 has
                // SortID 5, which does not match Index 2, so slot 2 is cleared.
                if (cod.DisplayedItem == null || cod.DisplayedItem.SortID != cod.Index || !cargo.Contains(cod.DisplayedItem))
                {
                    UnityEngine.Object.Destroy(cod.DisplayObj);
                    cod.DisplayedItem = null;
                    cod.DisplayObj = null;
                }
            }
        }
    }

    /// <summary>
    /// Runs only for the local player's current ship, so other ships' cargo models are never built
    /// on this client.
    /// </summary>
    private void UpdateCargoVisuals()
    {
        if (PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.CurrentShip == this)
        {
            List<PLShipComponent> componentsOfType = this.MyStats.GetComponentsOfType(ESlotType.E_COMP_CARGO, true);
            foreach (PLShipComponent plshipComponent in componentsOfType)
            {
                // First checks whether the slot for this SortID already shows this exact item.
                // Only if it does not is a model built, which keeps unchanged cargo from being
                // rebuilt each pass.
                CargoObjectDisplay cargoObjectDisplay = this.GetCODDisplayingCargoAtID(plshipComponent, plshipComponent.SortID);
                if (cargoObjectDisplay == null)
                {
                    // If no slot has this SortID, for example more cargo than bases, the item
                    // simply gets no model.
                    cargoObjectDisplay = this.GetCargoComponentForID(plshipComponent.SortID);
                    if (cargoObjectDisplay != null)
                    {
                        this.SetupCOD(cargoObjectDisplay, plshipComponent, false);
                    }
                }
            }
            // Cleanup runs after setup. In the slot 2 to slot 5 example, slot 5 is built earlier
            // in this same pass and slot 2 is cleared here.
            this.UpdateCODList(ref componentsOfType, ref this.CargoObjectDisplays);
            List<PLShipComponent> componentsOfType2 = this.MyStats.GetComponentsOfType(ESlotType.E_COMP_HIDDENCARGO, true);
            foreach (PLShipComponent plshipComponent2 in componentsOfType2)
            {
                CargoObjectDisplay cargoObjectDisplay2 = this.GetHiddenCODDisplayingCargoAtID(plshipComponent2, plshipComponent2.SortID);
                if (cargoObjectDisplay2 == null)
                {
                    cargoObjectDisplay2 = this.GetHiddenCargoComponentForID(plshipComponent2.SortID);
                    if (cargoObjectDisplay2 != null)
                    {
                        this.SetupCOD(cargoObjectDisplay2, plshipComponent2, true);
                    }
                }
            }
            this.UpdateCODList(ref componentsOfType2, ref this.HiddenCargoObjectDisplays);
        }
    }

    /// <summary>
    /// Linear scan that returns the first slot with a matching Index, or null when none matches.
    /// </summary>
    public CargoObjectDisplay GetCargoComponentForID(int inID)
    {
        foreach (CargoObjectDisplay cargoObjectDisplay in this.CargoObjectDisplays)
        {
            if (cargoObjectDisplay.Index == inID)
            {
                return cargoObjectDisplay;
            }
        }
        return null;
    }

    /// <summary>
    /// Matches only when the slot holds the same component instance and sits at the same index. A
    /// moved item therefore returns null.
    /// </summary>
    public CargoObjectDisplay GetHiddenCODDisplayingCargoAtID(PLShipComponent inCargo, int inSortID)
    {
        foreach (CargoObjectDisplay cargoObjectDisplay in this.HiddenCargoObjectDisplays)
        {
            if (cargoObjectDisplay.DisplayedItem == inCargo && cargoObjectDisplay.Index == inSortID)
            {
                return cargoObjectDisplay;
            }
        }
        return null;
    }

    public CargoObjectDisplay GetHiddenCargoComponentForID(int inID)
    {
        foreach (CargoObjectDisplay cargoObjectDisplay in this.HiddenCargoObjectDisplays)
        {
            if (cargoObjectDisplay.Index == inID)
            {
                return cargoObjectDisplay;
            }
        }
        return null;
    }

    public CargoObjectDisplay GetCODDisplayingCargoAtID(PLShipComponent inCargo, int inSortID)
    {
        foreach (CargoObjectDisplay cargoObjectDisplay in this.CargoObjectDisplays)
        {
            if (cargoObjectDisplay.DisplayedItem == inCargo && cargoObjectDisplay.Index == inSortID)
            {
                return cargoObjectDisplay;
            }
        }
        return null;
    }

    /// <summary>
    /// The atomizer sound plays locally right away, before the master client acts.
    /// ResearchLockerCollider must be assigned.
    /// </summary>
    public void ClickAtomize()
    {
        base.photonView.RPC("ServerClickAtomize", PhotonTargets.MasterClient, new object[0]);
        PLMusic.PostEvent("play_sx_ship_generic_internal_research_atomizer_activate", this.ResearchLockerCollider.gameObject);
    }

    /// <summary>
    /// Every locker item is removed, not only research materials. Other item types are destroyed
    /// without adding anything.
    /// </summary>
    [PunRPC]
    public void ServerClickAtomize()
    {
        List<PLPawnItem> list = new List<PLPawnItem>();
        // Items are copied into a separate list, so the loop over AllItems finishes before any
        // removal RPC is sent.
        foreach (PLPawnItem plpawnItem in PLServer.Instance.ResearchLockerInventory.AllItems)
        {
            PLPawnItem_ResearchMaterial plpawnItem_ResearchMaterial = plpawnItem as PLPawnItem_ResearchMaterial;
            if (plpawnItem_ResearchMaterial != null)
            {
                // Adds all six material types. Both ResearchResult and ResearchMaterials need at
                // least six entries. Example: a result of {2,0,1,0,0,0} adds 2 to type 0 and 1 to
                // type 2.
                for (int i = 0; i < 6; i++)
                {
                    PLServer.Instance.ResearchMaterials[i] += plpawnItem_ResearchMaterial.ResearchResult[i];
                }
            }
            list.Add(plpawnItem);
        }
        foreach (PLPawnItem plpawnItem2 in list)
        {
            PLServer.Instance.photonView.RPC("RemoveItemByNetID", PhotonTargets.All, new object[]
            {
                plpawnItem2.NetID
            });
        }
    }

    public PLLocker[] GetLockers()
    {
        return this.Lockers;
    }

    /// <summary>
    /// Among room areas that contain the position, picks the one whose origin is nearest by squared
    /// distance. On a tie the earlier area wins. Returns null if none contain it. AllRoomAreas must
    /// be set, since a null array would throw in the loop.
    /// </summary>
    private PLRoomArea GetRoomAreaForTransform(Transform inTransform)
    {
        float num = float.MaxValue;
        PLRoomArea result = null;
        foreach (PLRoomArea plroomArea in this.AllRoomAreas)
        {
            if (!(plroomArea == null) && plroomArea.Contains(inTransform.position))
            {
                float num2 = Vector3.SqrMagnitude(plroomArea.transform.position - inTransform.position);
                if (num2 < num)
                {
                    num = num2;
                    result = plroomArea;
                }
            }
        }
        return result;
    }

    private bool AlarmsArePlaying;

    private float LastLocalExtractionAttemptTime;
    [HideInInspector]
    public int FBCrateSupply;
    [HideInInspector]
    public int FBCrateSupplyMax;
    [HideInInspector]
    public Quaternion SensorDishRotation;
    [HideInInspector]
    public Quaternion TractorBeamRotation;
    [HideInInspector]
    public int SensorDishTargetShipID;
    public int LastDishRotationNetUpdateMs;
    public PLReactorInstance ReactorInstance;
    public PLPathNetwork ShipPathNetwork;
    /// <summary>
    /// The ship's path nodes by PLPathNode.Priority (0 to 2), added by PLPathNetwork.Build.
    /// </summary>
    public List<PLPathNode>[] PriorityPathNodes = { new List<PLPathNode>(), new List<PLPathNode>(), new List<PLPathNode>() };
    public int LastBeginBlindWarpServerTime;
    private float colorLerpForAlertLevels_smoothAlpha;
    public Transform NukeProjPoint;
    private float closestWarpTargetDot;
    public Transform DialogueWorldRoot_Text;
    public Transform DialogueWorldRoot_Choices;
    private List<PLFakeWall> m_FakeWalls = new List<PLFakeWall>();
    public Transform SalvageOpUIWorldRoot;
    public Transform SalvageOpSHIPUIWorldRoot_Override;
    public Transform[] CloakingScreenUIWorldRoots;
    public Transform ResearchWorldRoot;
    public PLRoomArea ResearchWorldRoot_RoomArea;
    public Transform ResearchLockerWorldRoot;
    public PLRoomArea ResearchLockerWorldRoot_RoomArea;
    public BoxCollider ResearchLockerCollider;
    public Animation ResearchLockerAnimator;
    private MeshRenderer ResearchLockerFrame;
    public Dictionary<Transform, PLRoomArea> SysInstUI_SubTransformRoomAreas = new Dictionary<Transform, PLRoomArea>();
    public Image[] DialogueGlitchImages;
    private string CurrentCachedDialogueTextLeft;
    private string CurrentCachedDialogueTextRight;
    private int DialogueTextChangedTime;
    private GameObject DialogueChoiceBGObj;
    private Image DialogueChoiceBG;
    private Image DialogueChoiceBG_Timer;
    private Image DialogueTextBG;
    private List<DisplayHailTargetChoice> AllDisplayedHailTargetChoices = new List<DisplayHailTargetChoice>();
    private List<DisplayResearchTalentChoice> AllDisplayedResearchTalentChoices = new List<DisplayResearchTalentChoice>();
    public List<PLPlayerDroppedItem> AllPlayerDroppedItems = new List<PLPlayerDroppedItem>();
    private Text DialogueText;
    private Text DialogueTextRight;
    private Text DialogueTitle;
    private Text DialogueChoice_PageLabel;
    private Button DialogueChoice_Left;
    private Button DialogueChoice_Right;
    private int DialogueChoicePage;
    private int lastDisplayedDialogueLeftHash;
    private int lastDisplayedDialogueRightHash;
    private string lastDisplayedDialogueLeftCache;
    private string lastDisplayedDialogueRightCache;
    private float TimeWithoutDialogueChoices;
    public float EngineThrustFactor;
    public PLNukeActivator NukeActivator;
    public Transform CaptainsChairPivot;
    public float TimeLinedUpToSingleWarpTarget;
    private int timeLinedUpToSingleWarpTarget_CachedTargetID;
    public Transform ShipLogStation;
    private PLLocker[] Lockers;
    public PLSystemInstance[] RepairableSystemInstances;
    [HideInInspector]
    public PLRoomArea[] AllRoomAreas;
    /// <summary>
    /// Keyed by an int ID, so each key holds at most one fire.
    /// </summary>
    public Dictionary<int, PLFire> AllFires = new Dictionary<int, PLFire>();
    public ParticleSystem StarsSpeed;
    public bool ShowingExterior;
    public bool ShipOSIsBooted;
    public bool WarpDriveIsPrimed;
    public bool CrewControlEnabled;
    public int CaptainsChairPlayerID;
    private int targetHubID;
    public float OrbitCameraMinDistance;
    public float OrbitCameraMaxDistance;
    public Transform InteriorTransformCached;
    /// <summary>
    /// Backing field read by IsAbandoned and written by SetAbandoned.
    /// </summary>
    public bool Abandoned;
    private float LastWarpTargetCheckTime;
    private float LastDiscoveredSectorTime;
    private bool FirstVistedSector;
    public PLScreenHubBase MyScreenBase;
    public GameObject[] CargoBases;
    public GameObject[] HiddenCargoBases;
    /// <summary>
    /// Filled in Awake in the same order as CargoBases, with Index equal to each base's position.
    /// The same holds for the hidden list and HiddenCargoBases.
    /// </summary>
    private List<CargoObjectDisplay> CargoObjectDisplays = new List<CargoObjectDisplay>();
    private List<CargoObjectDisplay> HiddenCargoObjectDisplays = new List<CargoObjectDisplay>();
    public bool AutoTarget;
    public float LastCaptainAutoTargetLocallyChangedTime;
    public float LastLocalSalvageCompIDChangedTime;
    public float LastLocalSalvageShipIDChangedTime;
    [HideInInspector]
    public float TimeWithoutHailTarget;
    private bool m_IsGodModeActive;
    private GameObject WarpObject;
    private GameObject WarpBlocker;
    public float WarpObjectAlpha;
    private ParticleSystem[] WarpPSs;
    private Renderer[] WarpObjectChildRenderers;
    private Renderer WarpObjectRenderer;
    private Renderer WarpBlockerObjectRenderer;
    private float[] WarpPSEmissionRateDefault;
    private Color[] WarpPSColorDefault;
    private float LastFireDoSystemDamageTime;
    /// <summary>
    /// Set to black in Awake.
    /// </summary>
    private Color WarpObjectCurColor;
    private List<GameObject> SysInstUIRoots = new List<GameObject>();
    private bool SysInstUIRootVisible;
    /// <summary>
    /// Defaults to 0 until Awake assigns either the next free ID or -1.
    /// </summary>
    private int m_InteriorLocID;
    private bool SpawnedStartingBots;
    private float TimePassed;
    private List<GameObject> MyCreatedPlayers = new List<GameObject>();
    private string LastShipRenderedName;
    private float LastShipRenderTime;
    /// <summary>
    /// Released and set to null by LateResetShipNameRenderTexture.
    /// </summary>
    private RenderTexture ShipRenderTexture;
    private float LastBlindJumpMetalCreakTime;
    private int m_LastStartWarpPrime;
    private int m_NormalBootTimeMs;
    private int m_LastStartBootTime;
    private bool m_IsShipOSBootingUp;
    private int m_NormalWarpPrimeTimeMs;
    private bool m_IsPrimingWarpDrive;
    private int m_StartupStepIndex;
    private float m_LastNetworkSyncScreensTime;
    public Renderer[] ShipNameRenderers;
    [HideInInspector]
    public PLExosuitVisualAsset[] ExosuitVisualAssets;
    private bool HasSetupSubHubID;
    public PLHailTarget CurrentHailTargetSelection;
    /// <summary>
    /// Starts at -1, not 0, so it does not match a real ID by default.
    /// </summary>
    private int TargetHailTargetID = -1;
    private List<Image> DialogueOutlines = new List<Image>();
    public int LastIsCursorOverAtomizerTime;
    private bool Lights_OnSFX;
    [HideInInspector]
    public bool BlindJumpUnlocked;
    public Transform ScienceLabInstUIRoot;
    public Transform WeaponsInstUIRoot;
    public Transform EngInstUIRoot;
    public Transform LifeSupportInstUIRoot;
    public PLAmmoRefill[] MyAmmoRefills;
    public int SensorDishControllerPlayerID;
    public PLShipInfoBase SensorDishCurrentTarget;
    public PLSpaceScrap SensorDishCurrentSecondaryTarget_Scrap;
    public float CollectingScrapTimer;
    public float CollectingScrapTimerMax;
    public float SensorDishCollectingScrapRange;
    public float SensorDish_ControllerLocalChangeTime;
    private PLSpaceScrap cachedTractorBeamCurrentSecondaryTarget_Scrap;
    private float LastSensorDishChargeEmptyTime;
    private List<PLSysInstPowerBarUI> AllSysIntPowerBars = new List<PLSysInstPowerBarUI>();
    private Image SysHealthBar_Science;
    private Image SysHealthBar_Weapons;
    private Image SysHealthBar_Eng;
    private Image SysHealthBar_LifeSupport;
    private RectTransform SysHealthBar_Science_Rect;
    private RectTransform SysHealthBar_Weapons_Rect;
    private RectTransform SysHealthBar_Eng_Rect;
    private RectTransform SysHealthBar_LifeSupport_Rect;
    private Text Salvage_ShipCompName;
    private Text Salvage_ShipCompDesc;
    private Text Salvage_ShipCompStatLeft;
    private Text Salvage_ShipCompStatRight;
    private Text Salvage_ShipCompExtraLeft;
    private Text Salvage_ShipCompExtraRight;
    private Text Salvage_ShipName;
    private Button Salvage_CompRightBtn;
    private Button Salvage_CompLeftBtn;
    private RawImage Salvage_CompIconImage;
    private GameObject SalvageUIRoot;
    private GameObject SalvageShipUIRoot;
    private Text Salvage_PercentLabel;
    private Text Salvage_ExtractorName;
    private Image ExtractBtnImage;
    private int SalvageComp_ID;
    private PLShipInfoBase cachedTargetSalvageShip;
    private float lastTargetSalvageShipSetTime;
    private List<PLShipInfoBase> sortedShips = new List<PLShipInfoBase>();
    private List<PLShipComponent> m_CachedSalvageableComponents = new List<PLShipComponent>();
    private float m_lastCachedSalvageableComponentsTime;
    private DisplayResearchTalentChoice selectedDRTC;
    private Text ResearchDesc;
    private Image ResearchRightBG;
    private Button ResearchButton;
    private Text ResearchNoOptionsText;
    private Button ProcessLockerButton;
    private Text ProcessButtonText;
    private GameObject ResearchInProgressRoot;
    private Text ResearchInProgressText;
    private Text ResearchInProgressTextBelow;
    private Image[] ResearchMaterialTypeBGs;
    private Text[] ResearchMaterialTypeCounters;
    private Text ResearchChoice_PageLabel;
    private Button ResearchChoice_Left;
    private Button ResearchChoice_Right;
    private GameObject ResearchLockerWorldRootBGObj;
    private GameObject ResearchWorldRootBGObj;
    private Image[] SelectedTalent_ResearchMaterialTypeBGs;
    private Text[] SelectedTalent_ResearchMaterialTypeText;
    private Image TalentResearchProgressBG;
    private Image TalentResearchProgressBar;
    private Image TalentResearchProgressBarMotion;
    private RectTransform TalentResearchProgressBar_Rect;
    private RectTransform TalentResearchProgressBarMotion_Rect;
    private int ResearchChoicePage;
    private bool ResearchLockerAnimator_IsOpen;
    private bool ResearchLockerAnimator_ShouldBeOpen;
    public int[] CachedResearchMaterials;
    public float[] CachedResearchMaterials_LastEditTime;
    private float LastLockerAnimTime;
    private float LastResearchTextUpdateTime;
    private bool IsPlayingResearchProgressSFX;
    private float LastOnHailChoiceSelectedTime;
    private float LastAttemptSendSysIntPowerChangesTime;
    private bool warpMode;
    private int cachedTractorBeamCurrentTargetID;
    private float lastDisableAITractorBeamTime;
    private float lastSendNetUpdateTime;
    public float SensorLockProgress;
    public bool SensorLockInProgress;
    public PLShipInfoBase SensorLockInProgressTarget;
    private float LastSensorLockDisableTime;
    private GameObject SensorDishEffectExterior;
    private Image ResearchWorldRootBG;
    /// <summary>
    /// Public so other code can reach it, but HideInInspector keeps it out of the Unity Inspector,
    /// so it is not assigned in the editor.
    /// </summary>
    [HideInInspector]
    public Canvas worldUiCanvas;
    private Button RevealCrewRepButton;
    private Image RevealCrewRep;
    private Text RevealCrewRepText;
    private Image CloakingScreenBG;
    private Image CloakingScreenStatusFillCircle;
    private Image[] CloakingScreenStatusFillCircle_BGCircles;
    private Text CloakingScreenStatusLabel;
    [HideInInspector]
    public float LastClaimRemovedTime;
}
