/*
 * A button for a hail target entry: it shades its label and its parent's background on hover, and
 * on click it passes its hail target to OnPressDelegate.
 */
using UnityEngine;

public class PLHailTargetButton : MonoBehaviour
{
	public PLHailTarget MyHailTarget;
	public HailTargetOnPressDelegate OnPressDelegate;

	private UILabel m_Label;
	private UITexture m_BG;

	private void Start()
	{
		this.m_Label = base.GetComponent<UILabel>();
		// The label is read from this object and the background from its parent; either may be
		// absent, which the hover methods check. The button starts in the hover-out colors.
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

	public void OnClick()
	{
		// A click only acts while no main menu is open, the tab menu is active and a delegate is
		// set.
		if (PLNetworkManager.Instance != null && PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0 && PLTabMenu.Instance.TabMenuActive && this.OnPressDelegate != null)
		{
			this.OnPressDelegate(this.MyHailTarget);
		}
	}
}
