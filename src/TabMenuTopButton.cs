/*
 * Tab header button that selects tab TabIndex in PLTabMenu when pressed. Each frame it draws
 * itself bright at full alpha while its index is the current tab. Otherwise it is dimmed and keeps
 * whatever alpha hovering left.
 */
using UnityEngine;

public class TabMenuTopButton : MonoBehaviour
{
	private UILabel m_Label;

	private UISprite m_BG;

	public int TabIndex;

	private bool wasCurrentTabLastFrame;

	private void Start()
	{
		this.m_Label = base.GetComponent<UILabel>();
		this.m_BG = base.GetComponentInChildren<UISprite>();
		this.OnHoverOut();
	}

	private void Update()
	{
		float alpha = this.m_Label.alpha;
		if (this.IsCurrentTab())
		{
			this.m_Label.color = Color.white;
			this.m_BG.color = Color.grey * 0.33f;
			this.m_Label.alpha = 1f;
			this.wasCurrentTabLastFrame = true;
		}
		else
		{
			this.m_Label.color = Color.grey;
			this.m_BG.color = Color.grey * 0.1f;
			this.m_Label.alpha = alpha;
			// When the tab stops being current, hover-out runs once to drop the label back to 0.5
			// alpha, since the current-tab branch forced it to 1.
			if (this.wasCurrentTabLastFrame)
			{
				this.wasCurrentTabLastFrame = false;
				this.OnHoverOut();
			}
		}
	}

	private bool IsCurrentTab()
	{
		return PLTabMenu.Instance != null && PLTabMenu.Instance.CurrentTabIndex == this.TabIndex;
	}

	public void OnHoverOver()
	{
		if (this.m_Label != null)
		{
			this.m_Label.alpha = 1f;
		}
	}

	public void OnHoverOut()
	{
		if (this.m_Label != null)
		{
			this.m_Label.alpha = 0.5f;
		}
	}

	public void OnPress()
	{
		PLTabMenu.Instance.CurrentTabIndex = this.TabIndex;
	}
}
