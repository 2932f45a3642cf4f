/*
 * Shows a confirm prompt built from dynamic basic menu commands: a black panel, the message, and
 * Confirm and Cancel buttons. Confirm runs the callback given to the constructor and then closes
 * the active menu, while Cancel only closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PLConfirmActionMenu : PLMenu
{
	public delegate void PLConfirmAction();

	private string m_Msg;

	private PLConfirmAction m_Action;

	public PLConfirmActionMenu(string inMsg, PLConfirmAction inAction)
	{
		m_Msg = inMsg;
		m_Action = inAction;
	}

	public override void Start(PLMainMenu inMainMenu)
	{
		base.Start(inMainMenu);
		borderWidth = 0.3f;
		borderHeight = 0.3f;
		borderMinWidth = 600f;
		borderMinHeight = 400f;
	}

	public override void OnEnter()
	{
		base.OnEnter();
		PLUIDynamicBasicMenu.Instance.Enter();
		// Clearing first keeps commands left over from an earlier menu off this panel.
		PLUIDynamicBasicMenu.Instance.ClearCommands();
		float inY = 0f;
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Image(new Rect(new Vector2(0f, 0f), new Vector2(800f, 500f)), Color.black, PLUIDynamicBasicMenu.Instance.TabMenuFill, Image.Type.Sliced));
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Text(new Rect(new Vector2(0f, inY + 150f), new Vector2(800f, 120f)), Color.white, m_Msg, 42, TextAnchor.MiddleCenter, false));
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(new Vector2(-200f, inY - 50f), new Vector2(280f, 80f)), Color.white, "Confirm", ClickConfirm, PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(new Vector2(200f, inY - 50f), new Vector2(280f, 80f)), Color.white, "Cancel", ClickCancel, PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
	}

	private void ClickConfirm()
	{
		// The callback runs before the menu is closed.
		m_Action();
		MainMenu.CloseActiveMenu();
	}

	private void ClickCancel()
	{
		MainMenu.CloseActiveMenu();
	}

	public override void Draw(bool inputEnabled = true)
	{
		// The dynamic menu is re-activated on every draw instead of drawing IMGUI, and the base
		// Draw is not called.
		PLUIDynamicBasicMenu.Instance.Activate();
	}
}
