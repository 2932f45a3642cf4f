/*
 * A clickable dialogue option. Start finds its own label and its parent's background texture and
 * draws the idle look, white text on black. Hovering swaps this to black text on grey, and a press
 * hands MyHailChoice to OnPressDelegate.
 */
using UnityEngine;

public class PLDialogueChoice : MonoBehaviour
{
	private UILabel m_Label;

	private UITexture m_BG;

	public PLHailChoice MyHailChoice;

	public HailChoiceOnPressDelegate OnPressDelegate;

	private void Start()
	{
		this.m_Label = base.GetComponent<UILabel>();
		this.m_BG = base.transform.parent.GetComponent<UITexture>();
		this.OnHoverOut();
	}

	public void OnHoverOver()
	{
		if (this.m_Label != null)
		{
			this.m_Label.color = Color.black;
			this.m_Label.alpha = 1f;
		}
		if (this.m_BG != null)
		{
			this.m_BG.color = Color.grey;
		}
	}

	public void OnHoverOut()
	{
		if (this.m_Label != null)
		{
			this.m_Label.color = Color.white;
			this.m_Label.alpha = 1f;
		}
		if (this.m_BG != null)
		{
			this.m_BG.color = Color.black;
		}
	}

	public void OnPress()
	{
		// A press counts only while no main-menu screen is open and the tab menu is showing, and
		// only if a delegate has been assigned.
		if (PLNetworkManager.Instance != null && PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0 && PLTabMenu.Instance.TabMenuActive && this.OnPressDelegate != null)
		{
			this.OnPressDelegate(this.MyHailChoice);
		}
	}
}
