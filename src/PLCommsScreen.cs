/*
 * Shows the player ship's hail targets as clickable rows on a comms panel and sends selections to
 * the master client. Each Update reconciles the rows, one CommObject per target, with the ship's
 * current targets. It adds rows for new targets, tints the selected one, removes rows whose target
 * is gone and restacks the rest. Clicking a row, the close button or the reveal button only sends
 * an RPC. The resulting selection or revealed state is read back from the ship and PLServer on
 * later frames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI handles for one row: the button sprite, its label and the hail target it stands for.
/// </summary>
public class CommObject
{
    public CommObject()
    {
    }

    public UIWidget RootPanel;

    public UILabel NameLabel;

    public UISprite BGSprite;

    public PLHailTarget HailTarget;

    public bool ShouldDestroy;
}

public class PLCommsScreen : PLUIScreen
{
    protected override void Start()
    {
        base.Start();
        this.ScreenID = 12;
    }

    private bool IsDisplayingHailTarget(PLHailTarget inHailTarget)
    {
        foreach (CommObject commObject in this.AllCommDrawObjects)
        {
            if (commObject != null && commObject.HailTarget == inHailTarget)
            {
                return true;
            }
        }
        return false;
    }

    public override bool UIIsSetup()
    {
        return base.UIIsSetup() && this.CommsPanel != null;
    }

    public override void Update()
    {
        base.Update();
        this.UpdatePanelToTargetRootPanelColor(this.CommsPanel);
        // Nothing runs until SetupUI has built CommsPanel and a player ship exists.
        if (this.UIIsSetup() && PLEncounterManager.Instance.PlayerShip != null)
        {
            List<PLHailTarget> list = new List<PLHailTarget>(PLEncounterManager.Instance.PlayerShip.GetAllHailTargets());
            // In warp the list is emptied, so no rows are added and every existing row is removed
            // below.
            if (PLEncounterManager.Instance.PlayerShip.InWarp)
            {
                list.Clear();
            }
            foreach (PLHailTarget plhailTarget in list)
            {
                // Rows are matched to targets by reference, so a target already shown gets no
                // second row.
                if (plhailTarget != null && !this.IsDisplayingHailTarget(plhailTarget))
                {
                    CommObject commObject = new CommObject();
                    commObject.HailTarget = plhailTarget;
                    commObject.BGSprite = this.CreateButtonEditable("Button", string.Empty, Vector3.zero, new Vector2(450f, 45f), this.UI_White, out commObject.NameLabel, this.CommsPanel.transform, UIWidget.Pivot.TopLeft);
                    // Row labels end up 4 smaller than the size CreateButtonEditable gave them.
                    commObject.NameLabel.fontSize -= 4;
                    this.AllCommDrawObjects.Add(commObject);
                }
            }
            foreach (CommObject commObject2 in this.AllCommDrawObjects)
            {
                // The row of the ship's current selection is tinted (0.4, 0.4, 1) and the rest
                // white. Each sprite keeps its own alpha, which the hover handlers set.
                if (PLEncounterManager.Instance.PlayerShip != null && commObject2.HailTarget == PLEncounterManager.Instance.PlayerShip.CurrentHailTargetSelection)
                {
                    commObject2.BGSprite.color = PLInGameUI.FromAlpha(new Color(0.4f, 0.4f, 1f), commObject2.BGSprite.alpha);
                    commObject2.NameLabel.color = new Color(0.4f, 0.4f, 1f);
                }
                else
                {
                    commObject2.BGSprite.color = PLInGameUI.FromAlpha(Color.white, commObject2.BGSprite.alpha);
                    commObject2.NameLabel.color = Color.white;
                }
            }
            if (PLServer.Instance != null && PLServer.Instance.IsCrewRepRevealed) {
                this.RevealCrewRepText.text = "Фракция раскрыта";
                // Once revealed, the button is held fully opaque each frame, overriding the 0.7
                // set on mouse-away.
                this.RevealCrewRepBtn.alpha = 1f;
            }
            else {
                this.RevealCrewRepText.text = "Раскрыть свою фракцию";
            }
            // Close is offered only outside warp with a target selected; SetActive is called only
            // when the state must change.
            bool flag = !this.MyScreenHubBase.OptionalShipInfo.InWarp && this.MyScreenHubBase.OptionalShipInfo.CurrentHailTargetSelection != null;
            if (this.CloseTransmissionBtn.gameObject.activeSelf != flag)
            {
                this.CloseTransmissionBtn.gameObject.SetActive(flag);
            }
            // The reveal button is shown exactly when the ship is not in warp.
            if (this.RevealCrewRepBtn.gameObject.activeSelf == this.MyScreenHubBase.OptionalShipInfo.InWarp)
            {
                this.RevealCrewRepBtn.gameObject.SetActive(!this.MyScreenHubBase.OptionalShipInfo.InWarp);
            }
            // Stale rows are collected first and removed afterwards, since removing from
            // AllCommDrawObjects while enumerating it would throw.
            List<CommObject> list2 = new List<CommObject>();
            foreach (CommObject item in this.AllCommDrawObjects)
            {
                if (!list.Contains(item.HailTarget))
                {
                    list2.Add(item);
                }
            }
            foreach (CommObject commObject3 in list2)
            {
                this.AllCommDrawObjects.Remove(commObject3);
                UnityEngine.Object.Destroy(commObject3.BGSprite.gameObject);
            }
            // Rows stack 50 units apart from y = -50, so three rows sit at -50, -100 and -150.
            // Names are refreshed every frame.
            float num = -50f;
            foreach (CommObject commObject4 in this.AllCommDrawObjects)
            {
                commObject4.NameLabel.text = commObject4.HailTarget.GetName();
                commObject4.BGSprite.transform.localPosition = new Vector3(30f, num, 0f);
                num -= 50f;
            }
        }
    }

    public static void SelectHailTarget(PLHailTarget inHailTarget, PLShipInfo inShip)
    {
        // -1 asks the master client to clear the selection; CloseTransmission uses this path.
        if (inHailTarget == null)
        {
            Debug.Log("SelectHailTarget:    hti:-1");
            inShip.photonView.RPC("OnHailTargetSelected", PhotonTargets.MasterClient, new object[]
            {
                -1
            });
            return;
        }
        Debug.Log("SelectHailTarget:    hti:" + inHailTarget.GetHailTargetID().ToString());
        inShip.photonView.RPC("OnHailTargetSelected", PhotonTargets.MasterClient, new object[]
        {
            inHailTarget.GetHailTargetID()
        });
    }

    public override void OnButtonClick(UIWidget inButton)
    {
        base.OnButtonClick(inButton);
        // Without a ship there is nowhere to send RPCs, so clicks are ignored.
        if (this.MyScreenHubBase == null || this.MyScreenHubBase.OptionalShipInfo == null)
        {
            return;
        }
        if (inButton.name == "CloseTransmission")
        {
            PLCommsScreen.SelectHailTarget(null, this.MyScreenHubBase.OptionalShipInfo);
            return;
        }
        if (inButton.name == "RevealCrewRep")
        {
            // The RPC is sent only while not yet revealed, so clicks after the reveal send
            // nothing.
            if (!PLServer.Instance.IsCrewRepRevealed)
            {
                this.MyScreenHubBase.OptionalShipInfo.photonView.RPC("RevealCrewRepClicked", PhotonTargets.MasterClient, new object[0]);
            }
            return;
        }
        // Any other button is matched to a row by its sprite reference.
        foreach (CommObject commObject in this.AllCommDrawObjects)
        {
            if (commObject.BGSprite == inButton)
            {
                PLCommsScreen.SelectHailTarget(commObject.HailTarget, this.MyScreenHubBase.OptionalShipInfo);
                return;
            }
        }
    }

    public override void OnButtonHover(UIWidget inButton)
    {
        base.OnButtonHover(inButton);
        inButton.alpha = 1f;
        // The hover sound plays once per newly hovered button, not on every hover call for the
        // same one.
        if (this.LastHoverButton != inButton)
        {
            this.LastHoverButton = inButton;
            this.PlaySoundEventOnAllClonedScreens("play_ship_generic_internal_computer_ui_hover");
        }
    }

    public override void OnButtonMouseAway(UIWidget inButton)
    {
        base.OnButtonMouseAway(inButton);
        inButton.alpha = 0.7f;
        // The mini tooltip is hidden only when leaving the button that was last hovered.
        if (inButton == this.LastHoverButton)
        {
            this.LastHoverButton = null;
            PLInGameUI.HideTooltipMini();
        }
    }

    protected override void SetupUI()
    {
        base.SetupUI();
        // The panel is 512x512; close and reveal sit at x 31, y -400 and -450, with the same
        // 450x45 size as the rows.
        this.CommsPanel = this.CreatePanelEditable("Коммуникации", new Vector3(0f, 0f, 0f), new Vector2(512f, 512f), this.UI_White, out this.CommsPanel_TitleLabel, null, UIWidget.Pivot.TopLeft);
        this.CloseTransmissionBtn = this.CreateButton("CloseTransmission", "Закрыть связь", new Vector3(31f, -400f, 0f), new Vector2(450f, 45f), this.UI_Red, this.CommsPanel.transform, UIWidget.Pivot.TopLeft);
        this.RevealCrewRepBtn = this.CreateButtonEditable("RevealCrewRep", "Раскрыть свою фракцию", new Vector3(31f, -450f, 0f), new Vector2(450f, 45f), this.UI_White, out this.RevealCrewRepText, this.CommsPanel.transform, UIWidget.Pivot.TopLeft);
    }

    private UISprite CommsPanel;

    private UILabel CommsPanel_TitleLabel;

    private UISprite CloseTransmissionBtn;

    private UISprite RevealCrewRepBtn;

    private UILabel RevealCrewRepText;

    private List<CommObject> AllCommDrawObjects = new List<CommObject>();
}
