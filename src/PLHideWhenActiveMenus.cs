/*
 * Disables the attached UI panel while any main menu is active, rechecking the menu count every
 * frame.
 */
using UnityEngine;

public class PLHideWhenActiveMenus : MonoBehaviour
{
	private UIPanel Panel;
	public PLHideWhenActiveMenus() {}

	private void Start()
	{
		this.Panel = base.GetComponent<UIPanel>();
	}

	private void Update()
	{
		if (this.Panel != null)
		{
			this.Panel.enabled = (PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0);
		}
	}
}
