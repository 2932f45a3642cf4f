/*
 * Shows the name of the first ship component installed in the slot chosen by SlotType and
 * refreshes it every frame. SetupUI builds a full-screen panel with a centred bold title label and
 * a blank main panel beneath it. Update reads the viewed ship's components of that slot into
 * MyShipComponent and writes its name to the title.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLShipComponentScreenBase : PLUIScreen
{
	protected UILabel m_ComponentPanelLabel;

	protected UILabel m_LeftLabel;

	protected UILabel m_RightLabel;

	protected UISprite m_ComponentPanel;

	protected UITexture m_ComponentIcon;

	protected UIWidget m_MainComponentPanel;

	protected PLShipComponent MyShipComponent;

	public ESlotType SlotType;

	protected override void SetupUI()
	{
		base.SetupUI();
		m_ComponentPanel = CreatePanel("", Vector3.zero, ScreenSize, UI_White);
		m_ComponentPanelLabel = CreateLabel("", new Vector3(ScreenSize.x * 0.5f, -22f, 0f), 16, Color.black, m_ComponentPanel.cachedTransform, UIWidget.Pivot.Center);
		m_ComponentPanelLabel.trueTypeFont = PLGlobal.Instance.NormalBoldFont;
		m_MainComponentPanel = CreateBlankPanel("MainComponentPanel", new Vector3(11f, -40f, 0f), new Vector2(491f, 250f), m_ComponentPanel.cachedTransform);
	}

	public override void Update()
	{
		base.Update();
		// Nothing changes while the ship has no stats, so the label keeps its last text.
		if (MyScreenHubBase.OptionalShipInfo.MyStats != null)
		{
			List<PLShipComponent> componentsOfType = MyScreenHubBase.OptionalShipInfo.MyStats.GetComponentsOfType(SlotType);
			if (componentsOfType.Count > 0)
			{
				// When the slot empties the component is cleared, so its name leaves the
				// screen.
				MyShipComponent = componentsOfType[0];
			}
			else
			{
				MyShipComponent = null;
			}
			if (MyShipComponent != null)
			{
				m_ComponentPanelLabel.text = MyShipComponent.Name;
			}
			else
			{
				m_ComponentPanelLabel.text = "";
			}
		}
	}
}
