/*
 * Runs a two-step signup for the arena. Step 0 shows panel BG with the entry terms and an enter
 * button, and step 1 shows panel BG1, which asks to confirm payment and has confirm and cancel
 * buttons. StepID chooses the visible panel, and both panels hide while the arena is active or
 * GetArenaIDCleared returns anything but -1. OnButtonClick tells buttons apart by name and acts
 * only for a local player whose class ID is 0. Confirming with at least 100 crew credits sends
 * StartArena to the master client and returns to step 0.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class PLBurrowArenaSignupScreen : PLUIScreen
{
	protected override void Start()
	{
		base.Start();
		if (this.MyArena == null)
		{
			this.MyArena = UnityEngine.Object.FindObjectOfType<PLBurrowArena>();
		}
		this.ScreenID = 15;
	}
	protected override void SetupUI()
	{
		base.SetupUI();
		this.BG = base.CreateTexture(this.BGTexture, new Vector3(0f, 0f), new Vector3(512f, 512f), Color.white, null, UIWidget.Pivot.TopLeft);
		// BG1 uses the same texture as BG; the two panels differ only in the labels and buttons
		// parented to them.
		this.BG1 = base.CreateTexture(this.BGTexture, new Vector3(0f, 0f), new Vector3(512f, 512f), Color.white, null, UIWidget.Pivot.TopLeft);

		UILabel label2 = base.CreateLabel("РЕГИСТРАЦИЯ", new Vector3(256f, -90f), 26, Color.magenta, this.BG.transform, UIWidget.Pivot.Center);
		label2.trueTypeFont = PLGlobal.Instance.AlienFont1;
		UILabel label1 = base.CreateLabel("100 КРЕДИТОВ ЗА ВХОД", new Vector3(256f, -160f), 15, Color.cyan, this.BG.transform, UIWidget.Pivot.Center);
		label1.trueTypeFont = PLGlobal.Instance.AlienFont1;
		UILabel label4 = base.CreateParagraph("ВЫЖИВИТЕ 10 ВОЛН И ПОЛУЧИТЕ 50,000 КРЕДИТОВ", new Vector3(256f, -320f), 15, 1800, 1000, Color.white, this.BG.transform, UIWidget.Pivot.Center);
		label4.trueTypeFont = PLGlobal.Instance.AlienFont1;

		// OnButtonClick matches this button by its name. Its label is kept so Update can change
		// the text to suit the local player's class.
		base.CreateButtonEditable("Enter_Tournament", "Войти на битву", new Vector3(56f, -390f), new Vector2(400f, 60f), Color.cyan, out this.Step0ButtonLabel, this.BG.transform, UIWidget.Pivot.TopLeft);
		this.Step0ButtonLabel.trueTypeFont = PLGlobal.Instance.AlienFont1;

		UILabel label = base.CreateLabel("CONFIRM\nPAYMENT", new Vector3(256f, -110f), 28, Color.magenta, this.BG1.transform, UIWidget.Pivot.Center);
		label.trueTypeFont = PLGlobal.Instance.AlienFont1;
		UILabel label5 = base.CreateParagraph("ПОДТВЕРДИТЕ ОПЛАТУ 100 КРЕДИТОВ", new Vector3(256f, -215f), 15, 1800, 1000, Color.white, this.BG1.transform, UIWidget.Pivot.Center);
		label5.trueTypeFont = PLGlobal.Instance.AlienFont1;
		UILabel label3;
		// The same out variable takes both button labels in turn, because each label only needs
		// its font set.
		base.CreateButtonEditable("Enter_Tournament_Actual", "ПОДТВЕРДИТЬ", new Vector3(56f, -330f), new Vector2(400f, 65f), Color.cyan, out label3, this.BG1.transform, UIWidget.Pivot.TopLeft);
		label3.trueTypeFont = PLGlobal.Instance.AlienFont1;
		base.CreateButtonEditable("Cancel_To_0", "ОТМЕНИТЬ", new Vector3(56f, -410f), new Vector2(400f, 45f), Color.cyan, out label3, this.BG1.transform, UIWidget.Pivot.TopLeft);
		label3.trueTypeFont = PLGlobal.Instance.AlienFont1;
	}
	public override void Update()
	{
		base.Update();
		Vector3 onUnitSphere = UnityEngine.Random.onUnitSphere;
		this.MyRenderer.material.SetVector("_GlitchVector", new Vector4(onUnitSphere.x, onUnitSphere.y, onUnitSphere.z, 0f));
		this.MyRenderer.material.SetFloat("_GlitchPercent", Mathf.Pow(UnityEngine.Random.Range(0f, 1f) * UnityEngine.Random.Range(0f, 1f) * UnityEngine.Random.Range(0f, 1f), 9f));
		// Both panels check the same arena conditions and different StepID values, so at most one
		// shows; a StepID other than 0 or 1 shows neither.
		PLGlobal.SafeGameObjectSetActive(this.BG.gameObject, this.StepID == 0 && !this.MyArena.ArenaIsActive && this.MyArena.GetArenaIDCleared() == -1);
		PLGlobal.SafeGameObjectSetActive(this.BG1.gameObject, this.StepID == 1 && !this.MyArena.ArenaIsActive && this.MyArena.GetArenaIDCleared() == -1);
		// The label tells players outside class 0 that they can't enter, matching the class check
		// in OnButtonClick.
		if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)
		{
			this.Step0ButtonLabel.text = "Enter Tournament";
		}
		else
		{
			this.Step0ButtonLabel.text = "Enter (Captain Only)";
		}
	}
	public override void OnButtonClick(UIWidget inButton)
	{
		base.OnButtonClick(inButton);
		// Clicks from any other class get only the base handling, so StepID stays the same.
		if (this.MyArena != null && PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.GetClassID() == 0)
		{
			if (inButton.name == "Enter_Tournament")
			{
				// The enter button shows only at step 0, so this increment moves the screen to the
				// confirm step.
				this.StepID++;
				return;
			}
			if (inButton.name == "Enter_Tournament_Actual")
			{
				// With fewer than 100 credits nothing happens, and the confirm panel stays open.
				if (PLServer.Instance.CurrentCrewCredits >= 100)
				{
					// The RPC goes only to the master client with argument 0; the screen goes back
					// to step 0 at once without waiting for a result.
					this.MyArena.photonView.RPC("StartArena", PhotonTargets.MasterClient, new object[]
					{
						0
					});
					this.StepID = 0;
					return;
				}
			}
			else if (inButton.name == "Cancel_To_0")
			{
				this.StepID = 0;
			}
		}
	}
	public override bool UIIsSetup()
	{
		return base.UIIsSetup() && this.BG != null;
	}
	public PLBurrowArena MyArena;
	public Texture2D BGTexture;
	private UIWidget BG;
	private UIWidget BG1;
	public int StepID;
	private UILabel Step0ButtonLabel;
}
