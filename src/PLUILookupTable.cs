using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Looks up a named uGUI control of the menus, so that an IMGUI menu can press the matching uGUI
/// control (PLCreateGameMenu presses "SSM_ScrollButtonL" and the like). One entry per name; the
/// control is looked up again on each Click, since menus come and go with scenes.
/// </summary>
public class PLUILookupTable
{
	private static Dictionary<string, PLUILookupTable> s_Entries = new Dictionary<string, PLUILookupTable>();

	private string m_Name;

	private PLUILookupTable(string inName)
	{
		this.m_Name = inName;
	}

	/// <summary>
	/// Never null: a name with no control in the scene gives an entry whose Click does nothing.
	/// </summary>
	public static PLUILookupTable Find(string inName)
	{
		PLUILookupTable entry;
		if (!s_Entries.TryGetValue(inName, out entry))
		{
			entry = new PLUILookupTable(inName);
			s_Entries.Add(inName, entry);
		}
		return entry;
	}

	/// <summary>
	/// Presses the control: runs the onClick of its Button when it is active and interactable.
	/// </summary>
	public void Click()
	{
		GameObject gameObject = GameObject.Find(this.m_Name);
		if (gameObject == null)
		{
			return;
		}
		Button button = gameObject.GetComponent<Button>();
		if (button != null && button.interactable)
		{
			button.onClick.Invoke();
		}
	}
}
