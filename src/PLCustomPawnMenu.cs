/*
 * Edits a player's appearance through the shared PLUIPawnAppearanceMenu: Start points that UI at
 * the player and enters it, Draw keeps it active each frame, and OnClose exits it. OtherUpdated
 * copies selector positions into the current CustomPawnData and sends gender changes to the master
 * client.
 */
using UnityEngine;

public class PLCustomPawnMenu : PLMenu
{
	/// <summary>
	/// Static, so it holds the target of the most recently started instance and outlives the menu.
	/// </summary>
	public static PLPlayer LastTargetedPlayer;

	public PLPlayer MyPlayer;

	private PLPlayer MyCurrentPlayer;

	private CustomPawnData MyCurrentCustomPawnData;

	private PLLeftRightSelector GenderSelector;

	private PLLeftRightSelector BakedFaceSelector;

	private PLLeftRightSelector TattooIDSelector;

	private PLLeftRightSelector ScarIDSelector;

	private PLLeftRightSelector EyeColorIDSelector;

	private PLLeftRightSelector HairIDSelector;

	private PLLeftRightSelector FacialHairIDSelector;

	private PLLeftRightSelector TechIDSelector;

	private PLSlider HairColorRSelector;

	private PLSlider HairColorGSelector;

	private PLSlider HairColorBSelector;

	private PLSlider SkinColorRSelector;

	private PLSlider SkinColorGSelector;

	private PLSlider SkinColorBSelector;

	private PLSlider TattooColorRSelector;

	private PLSlider TattooColorGSelector;

	private PLSlider TattooColorBSelector;

	private PLSlider LipColorRSelector;

	private PLSlider LipColorGSelector;

	private PLSlider LipColorBSelector;

	private PLSlider TechColorRSelector;

	private PLSlider TechColorGSelector;

	private PLSlider TechColorBSelector;

	private Vector2 m_ScrollPositionGrid;

	private Rect GridDrawRect = default(Rect);

	/// <summary>
	/// inPlayer is the player whose appearance is edited; null (from the main menu) edits the
	/// appearance kept in the options.
	/// </summary>
	public PLCustomPawnMenu(PLPlayer inPlayer)
	{
		this.MyPlayer = inPlayer;
	}

	public override void Start(PLMainMenu inMainMenu)
	{
		base.Start(inMainMenu);
		MenuTitle = "Customize Appearance";
		borderMaxWidth = 550f;
		fullScreenDark = false;
		PLCustomPawnMenu.LastTargetedPlayer = this.MyPlayer;
		PLUIPawnAppearanceMenu.Instance.MenuTarget = this.MyPlayer;
		PLUIPawnAppearanceMenu.Instance.Enter();
		
	}

	private void OtherUpdated()
	{
		if (MyCurrentCustomPawnData != null)
		{
			// Each selector index is stored under a fixed slot number. Hair, tech and facial hair
			// subtract one, so their first option stores -1.
			MyCurrentCustomPawnData.SetData(TattooIDSelector.CurrentIndex, 2, true);
			MyCurrentCustomPawnData.SetData(ScarIDSelector.CurrentIndex, 4, true);
			MyCurrentCustomPawnData.SetData(EyeColorIDSelector.CurrentIndex, 5, true);
			MyCurrentCustomPawnData.SetData(HairIDSelector.CurrentIndex - 1, 13, true);
			MyCurrentCustomPawnData.SetData(TechIDSelector.CurrentIndex - 1, 16, true);
			MyCurrentCustomPawnData.SetData(BakedFaceSelector.CurrentIndex, 26, true);

			// Gender selector index 0 means male; any other index means female.
			bool flag = this.GenderSelector.CurrentIndex == 0;
			// Bots keep gender in their AI data and players keep it on the player. Either way, the
			// value is written and an RPC goes to the master client only when it actually changes,
			// so repeated calls do not resend it.
			if (MyPlayer.IsBot)
			{
				if (MyPlayer.GetAIData() != null && MyPlayer.GetAIData().Gender_IsMale != flag)
				{
					MyPlayer.GetAIData().Gender_IsMale = flag;
					MyPlayer.photonView.RPC("SetAIGender", PhotonTargets.MasterClient, new object[]
					{
						flag
					});
				}
			}
			else if (MyPlayer.Gender_IsMale != flag)
			{
				MyPlayer.Gender_IsMale = flag;
				// Stamps the time of this local edit alongside the change.
				MyPlayer.LocalEditGenderTime = Time.time;
				MyPlayer.photonView.RPC("SetGender", PhotonTargets.MasterClient, new object[]
				{
					flag
				});
			}
			// Unlike the other selectors, facial hair is written only when its selector exists.
			if (this.FacialHairIDSelector != null)
			{
				MyCurrentCustomPawnData.SetData(this.FacialHairIDSelector.CurrentIndex - 1, 15, true);
			}
		}
	}

	public override void OnClose()
	{
		base.OnClose();
		PLUIPawnAppearanceMenu.Instance.Exit();
	}

	public override void Draw(bool inputEnabled = true)
	{
		// Draws nothing itself; it only keeps the appearance UI active each frame.
		PLUIPawnAppearanceMenu.Instance.Activate();
	}
	
	public override void Update()
	{
		base.Update();
	}
}
