/*
 * Runs a shared ship oven where a player picks a recipe button on a world-space panel, the biscuit
 * cooks on the estimated server clock, and the player takes it out at a moment graded against the
 * recipe's timing window. A click sends Server_RequestBiscuit to every client, and each one sets
 * the owner, the recipe module and three times (request, cook start, cook end) and deducts food
 * supply. Update then derives cookAlpha from those times each frame and drives the biscuit model,
 * the progress bar, the texts, the effects and the supply bar. The owner's LocalPlayerTakeBiscuit
 * grades the take and sends ServerTakeBiscuit to the master client, which adds the item to the
 * owner's inventory. OnPhotonSerializeView keeps the module, owner, times, supply and last cook
 * time matched to the writing side.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PLFluffyOven : PLMonoBehaviour
{
    /// <summary>
    /// Registers with PLGameStatic, which OnDestroy undoes, and finds the owning ship either
    /// directly in the parents or through a parent PLShipConnection's MyShip. If neither is found
    /// MyShipInfo stays null, and Update and Server_RequestBiscuit then do nothing.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        // Random unit axis that Update spins the biscuit model around; Server_RequestBiscuit picks
        // a new one for each cook.
        this.RandDir = UnityEngine.Random.onUnitSphere;
        PLGameStatic.Instance.RegisterOven(this);
        this.MyShipInfo = base.GetComponentInParent<PLShipInfo>();
        if (this.MyShipInfo == null)
        {
            PLShipConnection shipConnection = base.GetComponentInParent<PLShipConnection>();
            if (shipConnection != null)
            {
                this.MyShipInfo = shipConnection.MyShip;
            }
        }
        // One emission module per entry of CookingParticleSystems, at the same index, so Update
        // can switch emission each frame without fetching it again; Start therefore needs that
        // array assigned.
        this.cookingPSs_Emms = new ParticleSystem.EmissionModule[this.CookingParticleSystems.Length];
        for (int i = 0; i < this.CookingParticleSystems.Length; i++)
        {
            this.cookingPSs_Emms[i] = this.CookingParticleSystems[i].emission;
        }
    }
    public int GetFoodBaseMatterSupply()
    {
        return this.FoodBaseMatterSupply;
    }
    /// <summary>
    /// Refills food supply to FoodBaseMatterSupplyMax; the value also travels to other clients
    /// through OnPhotonSerializeView.
    /// </summary>
    public void OnWarp()
    {
        this.FoodBaseMatterSupply = this.FoodBaseMatterSupplyMax;
    }
    public PLPawnItem_Food GetInternalItemInfo()
    {
        return this.InternalBiscuitVisualInfo;
    }
    /// <summary>
    /// Grades and claims the biscuit for the local player, and acts only when a recipe is cooking
    /// and the local player owns it. Both sound flags are cleared first, even when that check
    /// fails, so Update does not post the fail sound when the model is removed after a take. The
    /// grade comes from the current cookAlpha, and the master client has the final say through
    /// ServerTakeBiscuit.
    /// </summary>
    public void LocalPlayerTakeBiscuit()
    {
        this.hasCooked = false;
        this.shouldPlayFail = false;
        if (this.CurrentProducingModule != null && this.CurrentProducingBiscuit_Owner != null && PLNetworkManager.Instance.LocalPlayerID == this.CurrentProducingBiscuit_Owner.GetPlayerID())
        {
            int biscuitLevel = this.GetBiscuitCookedLevel(this.GetCookedTimingOffset());
            // Sound by grade: Cooked and Perfectly Cooked each have their own event, while
            // Undercooked and Overcooked share the fail event.
            switch (biscuitLevel)
            {
                case 0:
                    PLMusic.PostEvent("play_sx_biscuit_cook_cooked", base.gameObject);
                    this.shouldPlayFail = false;
                    this.hasCooked = false;
                    break;
                case 1:
                    PLMusic.PostEvent("play_sx_biscuit_cook_fail", base.gameObject);
                    this.shouldPlayFail = false;
                    this.hasCooked = false;
                    break;
                case 2:
                    PLMusic.PostEvent("play_sx_biscuit_cook_perfect", base.gameObject);
                    this.shouldPlayFail = false;
                    this.hasCooked = false;
                    break;
                case 3:
                    PLMusic.PostEvent("play_sx_biscuit_cook_fail", base.gameObject);
                    this.shouldPlayFail = false;
                    this.hasCooked = false;
                    break;
            }
            // A non-master client clears the owner at once, so the cook ends here without waiting
            // for the master. The timestamp stops OnPhotonSerializeView from writing the old owner
            // back for 4 seconds, while the master's reply is still on its way.
            if (!PhotonNetwork.isMasterClient)
            {
                this.CurrentProducingBiscuit_Owner = null;
                this.LastLocalTakeBiscuitTime = Time.time;
            }
            // Seconds into the cook window at the take, e.g. cookAlpha 0.55 with a 4000 ms recipe
            // gives 0.55 × 4000 × 0.001 = 2.2 s; Update later rebuilds the grade from this value
            // for the result display.
            this.LastCookTimeInSeconds = this.cookAlpha * this.CurrentProducingModule.GetCookDurationMs() * 0.001f;
            base.photonView.RPC("ServerTakeBiscuit", PhotonTargets.MasterClient, new object[]
            {
                PLNetworkManager.Instance.LocalPlayerID,
                biscuitLevel,
                this.LastCookTimeInSeconds
            });
        }
    }
    /// <summary>
    /// Distance of cookAlpha from the recipe's ideal point, e.g. alpha 0.55 with midpoint 0.5 gives
    /// 0.05. It reads CurrentProducingModule without a null check, so that must be set before
    /// calling.
    /// </summary>
    public float GetCookedTimingOffset()
    {
        return Mathf.Abs(this.cookAlpha - this.CurrentProducingModule.GetCookedTimingOffsetMidpoint());
    }
    /// <summary>
    /// Maps a timing offset to a grade: 2 below the perfect limit, else 0 below the cooked limit,
    /// else 3 if cookAlpha is at or past the midpoint and 1 if before it. With midpoint 0.5,
    /// perfect limit 0.05 and cooked limit 0.15, alpha 0.53 gives 2, 0.6 gives 0, 0.7 gives 3 and
    /// 0.2 gives 1. Both limits use strict less-than, and with no module the result is 0.
    /// </summary>
    public int GetBiscuitCookedLevel(float timingOffset)
    {
        int result = 0;
        if (this.CurrentProducingModule != null)
        {
            if (timingOffset < this.CurrentProducingModule.GetPerfectlyCookedMaxTimingOffset())
            {
                result = 2;
            }
            else if (timingOffset < this.CurrentProducingModule.GetCookedMaxTimingOffset())
            {
                result = 0;
            }
            else
            {
                // Only outside the cooked band does the side matter: an alpha still below the
                // midpoint counts as undercooked (1) and one past it as overcooked (3).
                result = ((this.cookAlpha >= this.CurrentProducingModule.GetCookedTimingOffsetMidpoint()) ? 3 : 1);
            }
        }
        return result;
    }
    public string GetBiscuitCookedLevel_String()
    {
        return PLFluffyOven.GetBiscuitCookedLevel_String(this.GetBiscuitCookedLevel(this.GetCookedTimingOffset()));
    }
    /// <summary>
    /// Label for a grade number from GetBiscuitCookedLevel; any other value gives an empty string.
    /// </summary>
    public static string GetBiscuitCookedLevel_String(int biscuitLevel)
    {
        switch (biscuitLevel)
        {
            case 0:
                return "Cooked";
            case 1:
                return "Undercooked";
            case 2:
                return "Perfectly Cooked";
            case 3:
                return "Overcooked";
            default:
                return string.Empty;
        }
    }
    /// <summary>
    /// Runs on the master client. It acts only if the caller's player ID matches the current owner,
    /// and it ignores a repeat call because the owner is cleared at the end.
    /// </summary>
    [PunRPC]
    public void ServerTakeBiscuit(int playerID, int biscuitLevel, float lastCookTimeInSeconds)
    {
        if (this.CurrentProducingModule != null && this.CurrentProducingBiscuit_Owner != null && playerID == this.CurrentProducingBiscuit_Owner.GetPlayerID())
        {
            PLPawnInventory myInventory = this.CurrentProducingBiscuit_Owner.MyInventory;
            // Takes the next inventory item ID from the shared counter and advances it, so items
            // made by different ovens do not share an ID.
            int itemID = PLServer.Instance.PawnInvItemIDCounter;
            PLServer.Instance.PawnInvItemIDCounter = itemID + 1;
            myInventory.UpdateItem(itemID, 5, (int)this.CurrentProducingModule.GetBiscuitTypeToProduce(), biscuitLevel, -1);
            this.CurrentProducingBiscuit_Owner = null;
            this.LastCookTimeInSeconds = lastCookTimeInSeconds;
            if (PLServer.Instance != null)
            {
                // Holds the result on screen for 3 s: Update's result branch runs while now is
                // before EndTime, and ReadyToStartCook waits a further 1000 ms, so the next cook
                // can start 4 s after the take.
                this.CurrentProducingBiscuit_EndTime = PLServer.Instance.GetEstimatedServerMs() + 3000;
            }
        }
    }
    public PLPlayer GetCurrentProducingBiscuitOwner()
    {
        return this.CurrentProducingBiscuit_Owner;
    }
    /// <summary>
    /// Pairs with RegisterOven in Start, so the static registry does not keep a destroyed oven.
    /// </summary>
    private void OnDestroy()
    {
        PLGameStatic.Instance.UnregisterOven(this);
    }
    /// <summary>
    /// Builds the oven's world-space UI under MyShipUIRootTransform, which must already exist;
    /// Update creates that root and calls this once. The pieces are a 440 × 440 panel for the
    /// recipe buttons, a 300-wide progress bar with its texts and timing bands, a large countdown
    /// digit, and a 400-wide food supply bar with a preview layer. Update later resizes, moves,
    /// fills and toggles them.
    /// </summary>
    private void SetupOvenUI()
    {
        GameObject ovenBGObject = new GameObject("OvenUIBG", new Type[]
        {
            typeof(Image)
        });
        ovenBGObject.transform.SetParent(this.MyShipUIRootTransform.transform);
        ovenBGObject.transform.localPosition = Vector3.zero;
        ovenBGObject.transform.localRotation = Quaternion.identity;
        ovenBGObject.transform.localScale = Vector3.one;
        this.OvenUIBG = ovenBGObject.GetComponent<Image>();
        this.OvenUIBG.sprite = PLGlobal.Instance.TabFillSprite;
        // Copies the local position just set into anchoredPosition3D so the RectTransform keeps
        // that spot; the same step follows each element created below.
        this.OvenUIBG.rectTransform.anchoredPosition3D = this.OvenUIBG.transform.localPosition;
        this.OvenUIBG.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 440f);
        this.OvenUIBG.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 440f);
        this.OvenUIBG.type = Image.Type.Sliced;
        this.OvenUIBG.color = Color.black;
        GameObject progressBGObject = new GameObject("ProgressUIBG", new Type[]
        {
            typeof(Image)
        });
        progressBGObject.transform.SetParent(this.MyShipUIRootTransform.transform);
        // Places the bar at the ProgressUI_RootTransform marker in world space, after parenting,
        // so the designer's marker sets where it appears.
        progressBGObject.transform.position = this.ProgressUI_RootTransform.transform.position;
        progressBGObject.transform.localRotation = Quaternion.identity;
        progressBGObject.transform.localScale = Vector3.one;
        Image progressBG = progressBGObject.GetComponent<Image>();
        progressBG.sprite = PLGlobal.Instance.TabFillSprite;
        progressBG.rectTransform.anchoredPosition3D = progressBG.transform.localPosition;
        progressBG.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 300f);
        progressBG.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50f);
        progressBG.color = Color.black;
        progressBG.type = Image.Type.Sliced;
        // Plain transform that groups the bar texts, timing bands, fill and marker at the progress
        // bar's position; their positions set later are relative to it.
        GameObject progressFillRoot = new GameObject("ProgressFillUIRoot");
        progressFillRoot.transform.SetParent(this.MyShipUIRootTransform.transform);
        progressFillRoot.transform.position = this.ProgressUI_RootTransform.transform.position;
        progressFillRoot.transform.localRotation = Quaternion.identity;
        progressFillRoot.transform.localScale = Vector3.one;
        GameObject bgTextObject = new GameObject("ProgressFillBGText", new Type[]
        {
            typeof(Text)
        });
        bgTextObject.transform.SetParent(progressFillRoot.transform);
        bgTextObject.transform.localPosition = Vector3.zero;
        bgTextObject.transform.localRotation = Quaternion.identity;
        bgTextObject.transform.localScale = Vector3.one;
        this.ProgressFillBGText = bgTextObject.GetComponent<Text>();
        this.ProgressFillBGText.rectTransform.anchoredPosition3D = this.ProgressFillBGText.transform.localPosition;
        this.ProgressFillBGText.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 180f);
        this.ProgressFillBGText.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 40f);
        this.ProgressFillBGText.font = PLGlobal.Instance.MainFont;
        this.ProgressFillBGText.fontSize = 11;
        this.ProgressFillBGText.alignment = TextAnchor.MiddleLeft;
        this.ProgressFillBGText.rectTransform.pivot = new Vector2(0.5f, 0.5f);
        // Shifts the status text 30 units left of the bar's centre.
        this.ProgressFillBGText.rectTransform.localPosition -= new Vector3(30f, 0f);
        this.ProgressFillBGText.color = Color.white;
        GameObject countdownObject = new GameObject("CountdownText", new Type[]
        {
            typeof(Text)
        });
        countdownObject.transform.SetParent(this.MyShipUIRootTransform.transform);
        countdownObject.transform.localPosition = Vector3.zero;
        countdownObject.transform.localRotation = Quaternion.identity;
        countdownObject.transform.localScale = Vector3.one;
        this.CountdownText = countdownObject.GetComponent<Text>();
        this.CountdownText.rectTransform.anchoredPosition3D = this.CountdownText.transform.localPosition;
        this.CountdownText.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 180f);
        this.CountdownText.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 90f);
        this.CountdownText.font = PLGlobal.Instance.MainFontBold;
        this.CountdownText.fontSize = 55;
        this.CountdownText.alignment = TextAnchor.MiddleCenter;
        this.CountdownText.rectTransform.pivot = new Vector2(0.5f, 0.5f);
        // Puts the countdown digit where the biscuit model sits, not on the progress bar.
        this.CountdownText.rectTransform.position = this.BiscuitVisuals_RootTransform.transform.position;
        this.CountdownText.color = Color.white;
        GameObject timeTargetObject = new GameObject("ProgressFill_TimeTargetText", new Type[]
        {
            typeof(Text)
        });
        timeTargetObject.transform.SetParent(progressFillRoot.transform);
        timeTargetObject.transform.localPosition = Vector3.zero;
        timeTargetObject.transform.localRotation = Quaternion.identity;
        timeTargetObject.transform.localScale = Vector3.one;
        this.ProgressFill_TimeTargetText = timeTargetObject.GetComponent<Text>();
        this.ProgressFill_TimeTargetText.rectTransform.anchoredPosition3D = this.ProgressFill_TimeTargetText.transform.localPosition;
        this.ProgressFill_TimeTargetText.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 250f);
        this.ProgressFill_TimeTargetText.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 50f);
        this.ProgressFill_TimeTargetText.font = PLGlobal.Instance.MainFontBold;
        this.ProgressFill_TimeTargetText.fontSize = 16;
        this.ProgressFill_TimeTargetText.alignment = TextAnchor.MiddleRight;
        this.ProgressFill_TimeTargetText.rectTransform.pivot = new Vector2(0.5f, 0.5f);
        this.ProgressFill_TimeTargetText.color = Color.red;
        GameObject cookFillObject = new GameObject("ProgressFillUIImage_Cook", new Type[]
        {
            typeof(Image)
        });
        cookFillObject.transform.SetParent(progressFillRoot.transform);
        cookFillObject.transform.localPosition = Vector3.zero;
        cookFillObject.transform.localRotation = Quaternion.identity;
        cookFillObject.transform.localScale = Vector3.one;
        this.ProgressFillUIImage_Cook = cookFillObject.GetComponent<Image>();
        this.ProgressFillUIImage_Cook.sprite = PLGlobal.Instance.TabFillSprite;
        this.ProgressFillUIImage_Cook.rectTransform.anchoredPosition3D = this.ProgressFillUIImage_Cook.transform.localPosition;
        this.ProgressFillUIImage_Cook.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 30f);
        this.ProgressFillUIImage_Cook.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 20f);
        this.ProgressFillUIImage_Cook.type = Image.Type.Sliced;
        this.ProgressFillUIImage_Cook.rectTransform.pivot = new Vector2(0.5f, 0.5f);
        this.ProgressFillUIImage_Cook.color = new Color(0f, 0.7f, 0f);
        GameObject perfectFillObject = new GameObject("ProgressFillUIImage_PerfectCook", new Type[]
        {
            typeof(Image)
        });
        perfectFillObject.transform.SetParent(progressFillRoot.transform);
        perfectFillObject.transform.localPosition = Vector3.zero;
        perfectFillObject.transform.localRotation = Quaternion.identity;
        perfectFillObject.transform.localScale = Vector3.one;
        this.ProgressFillUIImage_PerfectCook = perfectFillObject.GetComponent<Image>();
        this.ProgressFillUIImage_PerfectCook.sprite = PLGlobal.Instance.TabFillSprite;
        this.ProgressFillUIImage_PerfectCook.rectTransform.anchoredPosition3D = this.ProgressFillUIImage_PerfectCook.transform.localPosition;
        this.ProgressFillUIImage_PerfectCook.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 30f);
        this.ProgressFillUIImage_PerfectCook.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 20f);
        this.ProgressFillUIImage_PerfectCook.type = Image.Type.Sliced;
        this.ProgressFillUIImage_PerfectCook.rectTransform.pivot = new Vector2(0.5f, 0.5f);
        this.ProgressFillUIImage_PerfectCook.color = Color.green;
        GameObject progressFillObject = new GameObject("ProgressUIFill", new Type[]
        {
            typeof(Image)
        });
        progressFillObject.transform.SetParent(progressFillRoot.transform);
        progressFillObject.transform.localPosition = Vector3.zero;
        progressFillObject.transform.localRotation = Quaternion.identity;
        progressFillObject.transform.localScale = Vector3.one;
        this.ProgressFillUIImage = progressFillObject.GetComponent<Image>();
        this.ProgressFillUIImage.rectTransform.anchoredPosition3D = this.ProgressFillUIImage.transform.localPosition;
        // Left pivot plus a shift of 150, half of the 300-unit bar, pins the fill's left edge to
        // the bar's left end, so a width of 300 × cookAlpha grows rightwards from there.
        this.ProgressFillUIImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 300f);
        this.ProgressFillUIImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 20f);
        this.ProgressFillUIImage.rectTransform.pivot = new Vector2(0f, 0.5f);
        this.ProgressFillUIImage.rectTransform.localPosition -= new Vector3(150f, 0f);
        this.ProgressFillUIImage.color = Color.white * 0.5f;
        GameObject progressLineObject = new GameObject("ProgressUILine", new Type[]
        {
            typeof(Image)
        });
        progressLineObject.transform.SetParent(progressFillRoot.transform);
        progressLineObject.transform.localPosition = Vector3.zero;
        progressLineObject.transform.localRotation = Quaternion.identity;
        progressLineObject.transform.localScale = Vector3.one;
        this.ProgressLineUIImage = progressLineObject.GetComponent<Image>();
        this.ProgressLineUIImage.rectTransform.anchoredPosition3D = this.ProgressLineUIImage.transform.localPosition;
        this.ProgressLineUIImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 16f);
        this.ProgressLineUIImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 16f);
        this.ProgressLineUIImage.rectTransform.pivot = new Vector2(0.5f, 0.5f);
        this.ProgressLineUIImage.color = Color.white;
        // Adds an Outline effect around the marker that shows the current cookAlpha.
        Outline outline = progressLineObject.AddComponent<Outline>();
        GameObject supplyBGObject = new GameObject("SupplyUIBG", new Type[]
        {
            typeof(Image)
        });
        supplyBGObject.transform.SetParent(this.MyShipUIRootTransform.transform);
        supplyBGObject.transform.position = this.SupplyUI_RootTransform.transform.position;
        supplyBGObject.transform.localRotation = Quaternion.identity;
        supplyBGObject.transform.localScale = Vector3.one;
        Image supplyBG = supplyBGObject.GetComponent<Image>();
        supplyBG.sprite = PLGlobal.Instance.TabFillSprite;
        supplyBG.rectTransform.anchoredPosition3D = supplyBG.transform.localPosition;
        supplyBG.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 400f);
        supplyBG.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 60f);
        supplyBG.color = Color.black;
        supplyBG.type = Image.Type.Sliced;
        // Red fill for the current supply, pinned on the left like the progress fill: the shift of
        // 200 is half of the 400-unit width.
        GameObject supplyFillObject = new GameObject("SupplyUIFill", new Type[]
        {
            typeof(Image)
        });
        supplyFillObject.transform.SetParent(this.MyShipUIRootTransform.transform);
        supplyFillObject.transform.position = this.SupplyUI_RootTransform.transform.position;
        supplyFillObject.transform.localRotation = Quaternion.identity;
        supplyFillObject.transform.localScale = Vector3.one;
        this.SupplyFillUIImage = supplyFillObject.GetComponent<Image>();
        this.SupplyFillUIImage.sprite = PLGlobal.Instance.TabFillSprite;
        this.SupplyFillUIImage.rectTransform.anchoredPosition3D = this.SupplyFillUIImage.transform.localPosition;
        this.SupplyFillUIImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 400f);
        this.SupplyFillUIImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 60f);
        this.SupplyFillUIImage.type = Image.Type.Sliced;
        this.SupplyFillUIImage.rectTransform.pivot = new Vector2(0f, 0.5f);
        this.SupplyFillUIImage.rectTransform.localPosition -= new Vector3(200f, 0f);
        this.SupplyFillUIImage.color = Color.red;
        // Created after the red fill, so it is drawn on top of it. Update makes it as wide as the
        // supply left after the hovered recipe's cost, and the red part showing past its end marks
        // what that recipe would use.
        GameObject nextSupplyFillObject = new GameObject("NextSupplyUIFill", new Type[]
        {
            typeof(Image)
        });
        nextSupplyFillObject.transform.SetParent(this.MyShipUIRootTransform.transform);
        nextSupplyFillObject.transform.position = this.SupplyUI_RootTransform.transform.position;
        nextSupplyFillObject.transform.localRotation = Quaternion.identity;
        nextSupplyFillObject.transform.localScale = Vector3.one;
        this.NextSupplyFillUIImage = nextSupplyFillObject.GetComponent<Image>();
        this.NextSupplyFillUIImage.sprite = PLGlobal.Instance.TabFillSprite;
        this.NextSupplyFillUIImage.rectTransform.anchoredPosition3D = this.NextSupplyFillUIImage.transform.localPosition;
        this.NextSupplyFillUIImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 400f);
        this.NextSupplyFillUIImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 60f);
        this.NextSupplyFillUIImage.type = Image.Type.Sliced;
        this.NextSupplyFillUIImage.rectTransform.pivot = new Vector2(0f, 0.5f);
        this.NextSupplyFillUIImage.rectTransform.localPosition -= new Vector3(200f, 0f);
    }
    /// <summary>
    /// Keeps one button per recipe: it reuses the existing element or builds and lists a new one,
    /// then stamps the current frame. Update destroys any element not stamped in the last 2 frames,
    /// so a recipe that leaves the ship's slot loses its button.
    /// </summary>
    private void ShowRecipe(PLFBRecipeModule recipe)
    {
        PLFluffyOven.RecipeBtnElement elementForRecipe = this.GetElementForRecipe(recipe);
        if (elementForRecipe == null)
        {
            elementForRecipe = this.CreateElementForRecipe(recipe);
            this.DisplayedRecipes.Add(elementForRecipe);
        }
        elementForRecipe.LastActivationFrame = Time.frameCount;
    }
    /// <summary>
    /// Builds one recipe button, a 150 × 150 icon loaded from the recipe's resource path with a
    /// name label and a cost label under it. It is parented to OvenUIBG, so SetupOvenUI must
    /// already have run; Update makes sure of that before it calls ShowRecipe.
    /// </summary>
    private PLFluffyOven.RecipeBtnElement CreateElementForRecipe(PLFBRecipeModule recipe)
    {
        PLFluffyOven.RecipeBtnElement recipeBtnElement = new PLFluffyOven.RecipeBtnElement();
        recipeBtnElement.MyModule = recipe;
        GameObject buttonObject = new GameObject("BiscuitBtn", new Type[]
        {
            typeof(Image),
            typeof(HoverButton)
        });
        buttonObject.transform.SetParent(this.OvenUIBG.transform);
        buttonObject.transform.localPosition = Vector3.zero;
        buttonObject.transform.localRotation = Quaternion.identity;
        buttonObject.transform.localScale = Vector3.one;
        Image buttonImage = buttonObject.GetComponent<Image>();
        Button button = buttonObject.GetComponent<Button>();
        recipeBtnElement.Button = buttonObject.GetComponent<HoverButton>();
        buttonImage.sprite = Resources.Load<Sprite>(recipe.IconResourcePath);
        button.colors = PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock;
        buttonImage.rectTransform.anchoredPosition3D = buttonImage.transform.localPosition;
        buttonImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 150f);
        buttonImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 150f);
        // A click sends the request to every client with start = now and end = now + cook
        // duration, both in estimated server ms. Each receiver adds its own preparation delay, and
        // it is the receiver, not the clicking client, that checks supply and readiness.
        button.onClick.AddListener(delegate
        {
            base.photonView.RPC("Server_RequestBiscuit", PhotonTargets.All, new object[]
            {
                PLNetworkManager.Instance.LocalPlayer.GetPlayerID(),
                recipe.NetID,
                PLServer.Instance.GetEstimatedServerMs(),
                PLServer.Instance.GetEstimatedServerMs() + recipe.GetCookDurationMs()
            });
        });
        GameObject nameObject = new GameObject("Name", new Type[]
        {
            typeof(Text)
        });
        nameObject.transform.SetParent(buttonObject.transform);
        nameObject.transform.localPosition = new Vector3(0f, 0f);
        nameObject.transform.localRotation = Quaternion.identity;
        nameObject.transform.localScale = Vector3.one;
        Text nameText = nameObject.GetComponent<Text>();
        recipeBtnElement.Name = nameText;
        recipeBtnElement.Name.fontSize = 12;
        recipeBtnElement.Name.font = PLGlobal.Instance.MainFont;
        recipeBtnElement.Name.supportRichText = false;
        recipeBtnElement.Name.rectTransform.anchoredPosition3D = recipeBtnElement.Name.transform.localPosition;
        recipeBtnElement.Name.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 240f);
        recipeBtnElement.Name.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 60f);
        // Name sits 65 units and cost 85 units below the button's centre.
        recipeBtnElement.Name.rectTransform.anchoredPosition3D = new Vector3(0f, -65f);
        recipeBtnElement.Name.alignment = TextAnchor.MiddleCenter;
        recipeBtnElement.Name.color = Color.white;
        GameObject costObject = new GameObject("Cost", new Type[]
        {
            typeof(Text)
        });
        costObject.transform.SetParent(buttonObject.transform);
        costObject.transform.localPosition = new Vector3(0f, 0f);
        costObject.transform.localRotation = Quaternion.identity;
        costObject.transform.localScale = Vector3.one;
        Text costText = costObject.GetComponent<Text>();
        recipeBtnElement.Cost = costText;
        recipeBtnElement.Cost.fontSize = 20;
        recipeBtnElement.Cost.font = PLGlobal.Instance.MainFont;
        recipeBtnElement.Cost.supportRichText = false;
        recipeBtnElement.Cost.rectTransform.anchoredPosition3D = recipeBtnElement.Cost.transform.localPosition;
        recipeBtnElement.Cost.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 240f);
        recipeBtnElement.Cost.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 60f);
        recipeBtnElement.Cost.rectTransform.anchoredPosition3D = new Vector3(0f, -85f);
        recipeBtnElement.Cost.color = Color.white;
        // Cost is written once here, while the name is refreshed by Update every frame.
        recipeBtnElement.Cost.text = recipeBtnElement.MyModule.GetFoodSupplyCost().ToString();
        recipeBtnElement.Cost.alignment = TextAnchor.MiddleCenter;
        recipeBtnElement.Root = buttonObject;
        return recipeBtnElement;
    }
    /// <summary>
    /// Linear search of DisplayedRecipes by module reference; null entries are skipped and null is
    /// returned when there is no match.
    /// </summary>
    private PLFluffyOven.RecipeBtnElement GetElementForRecipe(PLFBRecipeModule recipe)
    {
        foreach (PLFluffyOven.RecipeBtnElement recipeBtnElement in this.DisplayedRecipes)
        {
            if (recipeBtnElement != null && recipeBtnElement.MyModule == recipe)
            {
                return recipeBtnElement;
            }
        }
        return null;
    }
    protected override void Update()
    {
        base.Update();
        // Without a ship nothing runs, not even the cook timing or effects.
        if (this.MyShipInfo == null)
        {
            return;
        }
        // Hides the UI and skips the rest of the frame unless the camera mode string is
        // "LocalPawn" and the ship has a StartupSwitchBoard whose GetLateStatus(0) is true. That
        // early return also leaves cookAlpha, the biscuit model and the effects as they were.
        if (PLCameraSystem.Instance.CurrentCameraMode.GetModeString() != "LocalPawn" || this.MyShipInfo.StartupSwitchBoard == null || !this.MyShipInfo.StartupSwitchBoard.GetLateStatus(0))
        {
            PLGlobal.SafeGameObjectSetActive(this.MyShipUIRootTransform, false);
            return;
        }
        PLGlobal.SafeGameObjectSetActive(this.MyShipUIRootTransform, true);
        // The UI root is created lazily on the first frame that gets past the checks above,
        // parented to the ship's world canvas at UI_RootTransform and scaled to 0.1, and
        // SetupOvenUI fills it.
        if (this.MyShipUIRootTransform == null)
        {
            this.MyShipUIRootTransform = new GameObject("FluffyOvenUIRoot", new Type[]
            {
                typeof(RectTransform)
            });
            this.MyShipUIRootTransform.transform.SetParent(this.MyShipInfo.worldUiCanvas.transform);
            this.MyShipUIRootTransform.transform.position = this.UI_RootTransform.transform.position;
            this.MyShipUIRootTransform.transform.localRotation = this.UI_RootTransform.transform.rotation;
            this.MyShipUIRootTransform.transform.localScale = Vector3.one * 0.1f;
            this.MyShipUIRootTransform.GetComponent<RectTransform>().anchoredPosition3D = this.MyShipUIRootTransform.transform.localPosition;
            this.SetupOvenUI();
        }
        // Second visibility check, which overrides the activation above: the starmap is closed,
        // this is a player ship, the local pawn is aboard this ship and it is not in exterior
        // view.
        if (!PLStarmap.Instance.IsActive && PLCameraSystem.Instance.CurrentCameraMode.GetModeString() == "LocalPawn" && this.MyShipInfo.GetIsPlayerShip() && PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.CurrentShip == this.MyShipInfo && !PLNetworkManager.Instance.MyLocalPawn.ExteriorViewActive())
        {
            PLGlobal.SafeGameObjectSetActive(this.MyShipUIRootTransform, true);
        }
        else
        {
            PLGlobal.SafeGameObjectSetActive(this.MyShipUIRootTransform, false);
        }
        // Stamps a button for each recipe module in the ship's recipe slot that has a NetID other
        // than -1; modules that are gone stop being stamped and are removed below.
        foreach (PLSlotItem slotItem in (List<PLSlotItem>)this.MyShipInfo.MyStats.GetSlot(ESlotType.E_COMP_FB_RECIPE))
        {
            PLFBRecipeModule recipeModule = slotItem as PLFBRecipeModule;
            if (recipeModule != null && recipeModule.NetID != -1)
            {
                this.ShowRecipe(recipeModule);
            }
        }
        // Buttons are laid out two per column from (-120, 110), 180 units down each step, then the
        // next column 240 to the right: (-120, 110), (-120, -70), (120, 110), (120, -70) and so
        // on.
        float startY = 110f;
        float posY = startY;
        float posX = -120f;
        int columnCount = 0;
        // Cleared each frame and set by whichever visible button has the mouse over it; the last
        // such button in the list wins.
        this.HoverBtnElement = null;
        foreach (PLFluffyOven.RecipeBtnElement recipeBtnElement in this.DisplayedRecipes)
        {
            if (recipeBtnElement != null)
            {
                // A stale element's object is destroyed and its Root set to null, which marks it
                // for the RemoveAll after the loop.
                if (Time.frameCount - recipeBtnElement.LastActivationFrame > 2)
                {
                    UnityEngine.Object.Destroy(recipeBtnElement.Root);
                    recipeBtnElement.Root = null;
                }
                else
                {
                    Vector3 localPosition = new Vector3(posX, posY, 0f);
                    recipeBtnElement.Root.transform.localPosition = localPosition;
                    posY -= 180f;
                    float targetScale = 0.9f;
                    if (recipeBtnElement.Button.MouseIsOver)
                    {
                        this.HoverBtnElement = recipeBtnElement;
                        targetScale = 1.1f;
                    }
                    // Eases the button's scale towards 1.1 when hovered and 0.9 otherwise, closing
                    // the fraction clamp(deltaTime × 2) of the gap each frame, e.g. about 3% per
                    // frame at 60 fps.
                    recipeBtnElement.Root.transform.localScale = Mathf.Lerp(recipeBtnElement.Root.transform.localScale.x, targetScale, Mathf.Clamp01(Time.deltaTime * 2f)) * Vector3.one;
                    columnCount++;
                    if (columnCount >= 2)
                    {
                        columnCount = 0;
                        posX += 240f;
                        posY = startY;
                    }
                    if (recipeBtnElement.MyModule != null)
                    {
                        PLGlobal.SafeLabelSetText(recipeBtnElement.Name, recipeBtnElement.MyModule.GetItemName());
                    }
                }
            }
        }
        // Drops null entries and those destroyed above, so that GetElementForRecipe will build a
        // fresh button if the recipe comes back.
        this.DisplayedRecipes.RemoveAll((PLFluffyOven.RecipeBtnElement item) => item == null || item.Root == null);
        // Cooking phase: a cook is active and the preparation delay has passed. The biscuit model
        // is (re)built when there is none yet or when the recipe's biscuit type differs from the
        // one shown.
        if (PLServer.Instance != null && this.CookIsActive() && PLServer.Instance.GetEstimatedServerMs() > this.CurrentProducingBiscuit_StartCookTime)
        {
            if (this.BiscuitVisual == null || this.InternalBiscuitVisualInfo == null || this.InternalBiscuitVisualInfo.SubType != (int)this.CurrentProducingModule.GetBiscuitTypeToProduce())
            {
                if (this.BiscuitVisual != null)
                {
                    UnityEngine.Object.Destroy(this.BiscuitVisual);
                    this.BiscuitVisual = null;
                }
                this.InternalBiscuitVisualInfo = null;
                this.InternalBiscuitVisualInfo = (PLPawnItem.CreateFromInfo(EPawnItemType.E_FOOD, (int)this.CurrentProducingModule.GetBiscuitTypeToProduce(), 0) as PLPawnItem_Food);
                this.BiscuitVisual = UnityEngine.Object.Instantiate<GameObject>(this.InternalBiscuitVisualInfo.GetVisualPrefab());
                this.BiscuitVisual.transform.SetParent(this.BiscuitVisuals_RootTransform.transform);
                this.BiscuitVisual.transform.localPosition = Vector3.zero;
                this.BiscuitVisual.transform.localRotation = Quaternion.identity;
                this.BiscuitVisual.transform.localScale = Vector3.one;
                this.BiscuitVisualRenderer = this.BiscuitVisual.GetComponent<Renderer>();
                this.BiscuitVisual.layer = 11;
            }
            // cookAlpha is the elapsed share of the cook window, clamped to 0..1. With cook start
            // 10000, end 14000 and now 12000, the remaining time is 2000 of a 4000 window, which
            // gives (4000 − 2000) / 4000 = 0.5.
            int remainingMs = this.CurrentProducingBiscuit_EndTime - PLServer.Instance.GetEstimatedServerMs();
            int cookWindowMs = this.CurrentProducingBiscuit_EndTime - this.CurrentProducingBiscuit_StartCookTime;
            this.cookAlpha = Mathf.Clamp01((cookWindowMs - (float)remainingMs) / cookWindowMs);
            // Spins the model about RandDir, scaled by 110 per second.
            this.BiscuitVisual.transform.Rotate(this.RandDir * Time.deltaTime * 110f);
        }
        else
        {
            // Outside the cooking phase the model is removed. If shouldPlayFail is still armed,
            // the biscuit ran out without being taken, so the fail sound plays once; the flags are
            // then reset for the next cook.
            if (this.BiscuitVisual != null)
            {
                UnityEngine.Object.Destroy(this.BiscuitVisual);
                this.BiscuitVisual = null;
                if (this.shouldPlayFail)
                {
                    PLMusic.PostEvent("play_sx_biscuit_cook_fail", base.gameObject);
                }
                this.hasCooked = false;
                this.shouldPlayFail = true;
            }
            // cookAlpha keeps its last value after a cook until 1000 ms past the end time, then
            // drops to 0.
            if (this.ReadyToStartCook())
            {
                this.cookAlpha = 0f;
            }
        }
        // Fill width follows cookAlpha over the 300-unit bar, e.g. 0.5 gives 150.
        this.ProgressFillUIImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 300f * this.cookAlpha);
        this.ProgressFillUIImage.enabled = false;
        this.ProgressFillUIImage_Cook.enabled = this.ProgressFillUIImage.enabled;
        this.ProgressFillUIImage_PerfectCook.enabled = this.ProgressFillUIImage.enabled;
        this.ProgressLineUIImage.enabled = this.ProgressFillUIImage.enabled;
        // The status text is shown during the preparation phase, when a cook is active but the
        // cook start time has not come yet.
        bool showBGText = this.CurrentProducingModule != null && this.CookIsActive() && PLServer.Instance.GetEstimatedServerMs() < this.CurrentProducingBiscuit_StartCookTime;
        bool showTimeTarget = false;
        bool showCountdown = false;
        if (this.CurrentProducingModule != null && this.CookIsActive())
        {
            // Arms the fail sound every frame a cook is active; only LocalPlayerTakeBiscuit clears
            // it before the model is removed.
            this.shouldPlayFail = true;
            if (PLServer.Instance.GetEstimatedServerMs() < this.CurrentProducingBiscuit_StartCookTime)
            {
                int msUntilCook = this.CurrentProducingBiscuit_StartCookTime - PLServer.Instance.GetEstimatedServerMs();
                // hasCooked makes the enter sound play once per preparation, not every frame.
                if (!this.hasCooked)
                {
                    PLMusic.PostEvent("play_sx_ui_biscuit_enter", base.gameObject);
                    this.hasCooked = true;
                }
                // Target shown to the player is the cook duration times the midpoint, e.g. 4000 ms
                // × 0.5 gives "2.0 sec".
                float targetSeconds = this.CurrentProducingModule.GetCookDurationMs() * this.CurrentProducingModule.GetCookedTimingOffsetMidpoint() * 0.001f;
                this.ProgressFill_TimeTargetText.text = targetSeconds.ToString("0.0") + " sec";
                this.ProgressFill_TimeTargetText.color = Color.red;
                showTimeTarget = true;
                this.ProgressFillBGText.text = "Preparing\n[" + this.CurrentProducingModule.GetItemName() + "]";
                // The countdown shows in the last 3000 ms of the 3500 ms preparation. The digit is
                // the seconds left rounded up and its scale is the fractional part, so each digit
                // shrinks towards 0: 2300 ms gives "3" at scale 0.3.
                if (msUntilCook < 3000)
                {
                    showCountdown = true;
                    float secondsUntilCook = msUntilCook * 0.001f;
                    float countdownFraction = secondsUntilCook % 1f;
                    this.CountdownText.text = Mathf.Ceil(secondsUntilCook).ToString("0");
                    this.CountdownText.transform.localScale = Vector3.one * countdownFraction;
                }
            }
            else
            {
                // During cooking the timing bands move instead of the marker staying still. The
                // cooked and perfect bands are twice their max offsets wide, because they span
                // both sides of the midpoint. Their centre is drawn at midpoint + (midpoint −
                // cookAlpha), mirrored against the marker at cookAlpha: with midpoint 0.5 and
                // alpha 0.2, the bands sit at 300 × (0.8 − 0.5) = 90 and the marker at −90, and
                // both reach 0 when alpha equals the midpoint.
                int biscuitCookedLevel = this.GetBiscuitCookedLevel(this.GetCookedTimingOffset());
                float cookedTimingOffsetMidpoint = this.CurrentProducingModule.GetCookedTimingOffsetMidpoint();
                float cookedWidth = this.CurrentProducingModule.GetCookedMaxTimingOffset() * 2f;
                float perfectWidth = this.CurrentProducingModule.GetPerfectlyCookedMaxTimingOffset() * 2f;
                this.ProgressFillUIImage_Cook.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 300f * cookedWidth);
                this.ProgressFillUIImage_PerfectCook.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 300f * perfectWidth);
                float midpointOffset = cookedTimingOffsetMidpoint - this.cookAlpha;
                this.ProgressFillUIImage_Cook.rectTransform.anchoredPosition3D = new Vector3(300f * (Mathf.Clamp01(cookedTimingOffsetMidpoint + midpointOffset) - 0.5f), 0f, 0f);
                this.ProgressFillUIImage_PerfectCook.rectTransform.anchoredPosition3D = this.ProgressFillUIImage_Cook.rectTransform.anchoredPosition3D;
                this.ProgressLineUIImage.rectTransform.anchoredPosition3D = new Vector3(300f * (this.cookAlpha - 0.5f), 0f, 0f);
                // Marker brightness by grade: full white for perfect, 0.9 for cooked and 0.75
                // otherwise; multiplying the colour also scales its alpha.
                switch (biscuitCookedLevel)
                {
                    case 0:
                        this.ProgressLineUIImage.color = Color.white * 0.9f;
                        break;
                    case 2:
                        this.ProgressLineUIImage.color = Color.white;
                        break;
                    default:
                        this.ProgressLineUIImage.color = Color.white * 0.75f;
                        break;
                }
            }
        }
        else if (PLServer.Instance.GetEstimatedServerMs() < this.CurrentProducingBiscuit_EndTime && this.CurrentProducingBiscuit_Owner == null && this.CurrentProducingModule != null)
        {
            float cookDurationSeconds = this.CurrentProducingModule.GetCookDurationMs() * 0.001f;
            float lastCookAlpha = this.LastCookTimeInSeconds / cookDurationSeconds;
            string text = PLFluffyOven.GetBiscuitCookedLevel_String(this.GetBiscuitCookedLevel(Mathf.Abs(lastCookAlpha - this.CurrentProducingModule.GetCookedTimingOffsetMidpoint())));
            this.ProgressFillBGText.text = text;
            this.ProgressFill_TimeTargetText.text = this.LastCookTimeInSeconds.ToString("0.0") + " sec";
            // Makes the time text blink: on for the first half of each second and off for the
            // second half.
            showTimeTarget = (Time.time % 1f < 0.5f);
            this.ProgressFill_TimeTargetText.color = Color.white;
            showBGText = true;
        }
        this.ProgressFill_TimeTargetText.enabled = showTimeTarget;
        this.ProgressFillBGText.enabled = showBGText;
        this.CountdownText.enabled = showCountdown;
        // The model exists only in the cooking phase, so particles and lights are on only after
        // preparation ends and while the cook is still active.
        bool cookingEffectsOn = this.CurrentProducingModule != null && this.BiscuitVisual != null && this.CookIsActive();
        for (int i = 0; i < this.cookingPSs_Emms.Length; i++)
        {
            this.cookingPSs_Emms[i].enabled = cookingEffectsOn;
        }
        Light[] cookingLights = this.CookingLights;
        for (int j = 0; j < cookingLights.Length; j++)
        {
            cookingLights[j].enabled = cookingEffectsOn;
        }
        // Supply bar width, e.g. 7 of 10 gives 280 of 400 units.
        float supplyFraction = Mathf.Clamp01(this.FoodBaseMatterSupply / (float)this.FoodBaseMatterSupplyMax);
        this.SupplyFillUIImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 400f * supplyFraction);
        if (this.HoverBtnElement != null)
        {
            // Preview of the supply after the hovered recipe's cost, clamped so that a cost above
            // the supply shows an empty bar instead of a negative width.
            float nextSupplyFraction = Mathf.Clamp01((this.FoodBaseMatterSupply - this.HoverBtnElement.MyModule.GetFoodSupplyCost()) / (float)this.FoodBaseMatterSupplyMax);
            this.NextSupplyFillUIImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 400f * nextSupplyFraction);
        }
        else
        {
            this.NextSupplyFillUIImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 400f * supplyFraction);
        }
        // The biscuit root, and with it the model, is active during both preparation and cooking.
        PLGlobal.SafeGameObjectSetActive(this.BiscuitVisuals_RootTransform, this.CookIsActive());
    }
    public float GetCookAlpha()
    {
        return this.cookAlpha;
    }
    /// <summary>
    /// Sent to every client, so each one runs the same checks and applies the same state. The
    /// request is accepted only when the oven is ready, the module NetID resolves on this ship and
    /// the supply covers the recipe's cost.
    /// </summary>
    [PunRPC]
    private void Server_RequestBiscuit(int playerId, int moduleNetId, int startTime, int endTime)
    {
        if (this.MyShipInfo == null)
        {
            return;
        }
        PLFBRecipeModule componentFromNetID = this.MyShipInfo.MyStats.GetComponentFromNetID<PLFBRecipeModule>(moduleNetId);
        if (PLServer.Instance != null && this.ReadyToStartCook() && componentFromNetID != null && this.FoodBaseMatterSupply >= componentFromNetID.GetFoodSupplyCost())
        {
            // The owner is assigned before it is null-checked, so an unknown player ID leaves the
            // owner null and changes nothing else.
            this.CurrentProducingBiscuit_Owner = PLServer.Instance.GetPlayerFromPlayerID(playerId);
            if (this.CurrentProducingBiscuit_Owner != null)
            {
                if (this.MyShipInfo != null)
                {
                    this.CurrentProducingModule = componentFromNetID;
                }
                // Adds 3500 ms of preparation before cooking starts. A click at 20000 for a 4000
                // ms recipe gives start 20000 and a cook window from 23500 to 27500.
                int prepareDelayMs = 3500;
                this.CurrentProducingBiscuit_StartTime = startTime;
                this.CurrentProducingBiscuit_StartCookTime = startTime + prepareDelayMs;
                this.CurrentProducingBiscuit_EndTime = endTime + prepareDelayMs;
                this.RandDir = UnityEngine.Random.onUnitSphere;
                // Each client deducts the cost locally; the supply is later overwritten by
                // OnPhotonSerializeView on the reading side.
                this.FoodBaseMatterSupply -= this.CurrentProducingModule.GetFoodSupplyCost();
            }
        }
    }
    /// <summary>
    /// True once more than 1000 ms have passed since the current end time; Update also uses it to
    /// reset cookAlpha.
    /// </summary>
    private bool ReadyToStartCook()
    {
        return PLServer.Instance != null && PLServer.Instance.GetEstimatedServerMs() - (long)this.CurrentProducingBiscuit_EndTime > 1000L;
    }
    /// <summary>
    /// True while an owner and a module are set and now is strictly between the request time and
    /// the end time. That span covers both the preparation and the cooking phase.
    /// </summary>
    public bool CookIsActive()
    {
        return PLServer.Instance != null && this.CurrentProducingBiscuit_Owner != null && this.CurrentProducingModule != null && PLServer.Instance.GetEstimatedServerMs() < (long)this.CurrentProducingBiscuit_EndTime && PLServer.Instance.GetEstimatedServerMs() > (long)this.CurrentProducingBiscuit_StartTime;
    }
    /// <summary>
    /// Writes and reads seven values in the same order: module NetID (-1 for none), start time,
    /// cook start time, end time, owner player ID (-1 for none), food supply and last cook time.
    /// The reader must read them in exactly this order.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            if (this.CurrentProducingModule != null)
            {
                stream.SendNext(this.CurrentProducingModule.NetID);
            }
            else
            {
                stream.SendNext(-1);
            }
            stream.SendNext(this.CurrentProducingBiscuit_StartTime);
            stream.SendNext(this.CurrentProducingBiscuit_StartCookTime);
            stream.SendNext(this.CurrentProducingBiscuit_EndTime);
            if (this.CurrentProducingBiscuit_Owner != null)
            {
                stream.SendNext(this.CurrentProducingBiscuit_Owner.GetPlayerID());
            }
            else
            {
                stream.SendNext(-1);
            }
            stream.SendNext(this.FoodBaseMatterSupply);
            stream.SendNext(this.LastCookTimeInSeconds);
            return;
        }
        // The module is looked up by NetID in this ship's stats, and without a ship it is cleared.
        int moduleNetID = (int)stream.ReceiveNext();
        if (this.MyShipInfo != null)
        {
            this.CurrentProducingModule = this.MyShipInfo.MyStats.GetComponentFromNetID<PLFBRecipeModule>(moduleNetID);
        }
        else
        {
            this.CurrentProducingModule = null;
        }
        this.CurrentProducingBiscuit_StartTime = (int)stream.ReceiveNext();
        this.CurrentProducingBiscuit_StartCookTime = (int)stream.ReceiveNext();
        this.CurrentProducingBiscuit_EndTime = (int)stream.ReceiveNext();
        int playerID = (int)stream.ReceiveNext();
        // Skips the owner for 4 s after a local take, so a value written before the master handled
        // ServerTakeBiscuit does not hand the biscuit back to this client.
        if (PLServer.Instance != null && Time.time - this.LastLocalTakeBiscuitTime > 4f)
        {
            this.CurrentProducingBiscuit_Owner = PLServer.Instance.GetPlayerFromPlayerID(playerID);
        }
        this.FoodBaseMatterSupply = (int)stream.ReceiveNext();
        this.LastCookTimeInSeconds = (float)stream.ReceiveNext();
    }
    /// <summary>
    /// Parent of the spinning biscuit model and the spot for the countdown digit; Update keeps it
    /// active only while CookIsActive.
    /// </summary>
    public GameObject BiscuitVisuals_RootTransform;
    /// <summary>
    /// Sets the world position and rotation used when Update creates the UI root.
    /// </summary>
    public GameObject UI_RootTransform;
    public GameObject ProgressUI_RootTransform;
    public GameObject SupplyUI_RootTransform;
    /// <summary>
    /// Particle systems whose emission Update turns on during the cooking phase, along with
    /// CookingLights.
    /// </summary>
    public ParticleSystem[] CookingParticleSystems;
    public Light[] CookingLights;
    /// <summary>
    /// Armed while a cook is active and cleared by a take; when the model is removed it decides
    /// whether the fail sound plays.
    /// </summary>
    private bool shouldPlayFail;
    /// <summary>
    /// Set once the enter sound has played for the current preparation; cleared by a take and when
    /// the model is removed.
    /// </summary>
    private bool hasCooked;
    private ParticleSystem.EmissionModule[] cookingPSs_Emms;
    private Image OvenUIBG;
    /// <summary>
    /// Time.time of the last take on a non-master client; OnPhotonSerializeView ignores the synced
    /// owner for 4 s after it.
    /// </summary>
    private float LastLocalTakeBiscuitTime;
    /// <summary>
    /// Seconds into the cook window at the last take, shown and graded during the result phase.
    /// </summary>
    private float LastCookTimeInSeconds;
    // Full from the start, and refilled to the most on each warp (OnWarp).
    private int FoodBaseMatterSupply = 10;
    // A bake of each recipe the biscuit ship starts with: the classic (GetFoodSupplyCost 1) and three of the next
    // tier (3 each).
    private int FoodBaseMatterSupplyMax = 10;
    private GameObject BiscuitVisual;
    private Renderer BiscuitVisualRenderer;
    /// <summary>
    /// Food item built for the biscuit type being cooked; it supplies the model prefab and the
    /// subtype check, and it stays after the model is removed.
    /// </summary>
    private PLPawnItem_Food InternalBiscuitVisualInfo;
    private Image ProgressFillUIImage;
    private Image ProgressLineUIImage;
    private Image ProgressFillUIImage_PerfectCook;
    private Image ProgressFillUIImage_Cook;
    private Text ProgressFillBGText;
    private Text ProgressFill_TimeTargetText;
    private Text CountdownText;
    private Transform ProgressFillUIRoot;
    private Image SupplyFillUIImage;
    private Image NextSupplyFillUIImage;
    /// <summary>
    /// Button under the mouse this frame, or null; it drives the supply preview.
    /// </summary>
    private PLFluffyOven.RecipeBtnElement HoverBtnElement;
    private PLShipInfo MyShipInfo;
    /// <summary>
    /// Null until the first visible Update creates it along with the UI.
    /// </summary>
    private GameObject MyShipUIRootTransform;
    /// <summary>
    /// Recipe being cooked; set by Server_RequestBiscuit and by OnPhotonSerializeView, and kept
    /// after a take so the result can be shown.
    /// </summary>
    private PLFBRecipeModule CurrentProducingModule;
    /// <summary>
    /// Player who requested the current biscuit; null means there is no active cook.
    /// </summary>
    private PLPlayer CurrentProducingBiscuit_Owner;
    /// <summary>
    /// Request time, cook start (request + 3500) and end time of the cook, all in estimated server
    /// ms.
    /// </summary>
    private int CurrentProducingBiscuit_StartTime;
    private int CurrentProducingBiscuit_StartCookTime;
    private int CurrentProducingBiscuit_EndTime;
    private Vector3 RandDir;
    private const int CookCooldownTimeMs = 1000;
    /// <summary>
    /// Cook progress from 0 to 1 across the cook window; after a cook it keeps its value until
    /// ReadyToStartCook allows a reset.
    /// </summary>
    private float cookAlpha;
    /// <summary>
    /// Recipe buttons currently shown, in layout order; kept in step with the ship's recipe slot by
    /// ShowRecipe and the stale check in Update.
    /// </summary>
    private List<PLFluffyOven.RecipeBtnElement> DisplayedRecipes = new List<PLFluffyOven.RecipeBtnElement>();
    /// <summary>
    /// One recipe button: its module, root object, labels and hover state. A null Root marks it for
    /// removal, and LastActivationFrame is the last frame ShowRecipe stamped it.
    /// </summary>
    private class RecipeBtnElement
    {
        public PLFBRecipeModule MyModule;
        public GameObject Root;
        public Image Icon;
        public Text Name;
        public Text Cost;
        public HoverButton Button;
        public int LastActivationFrame;
    }
}
