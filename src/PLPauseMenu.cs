/*
 * Pause menu that hands its drawing to the shared escape-menu UI, using a small border and
 * entering that UI once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class PLPauseMenu : PLMenu
{
	public override void Start(PLMainMenu inMainMenu)
	{
		base.Start(inMainMenu);
		this.borderWidth = 0.2f;
		this.borderHeight = 0.2f;
		this.borderMinWidth = 300f;
		this.borderMinHeight = 200f;
		PLUIEscapeMenu.Instance.Enter();
	}

	public override void Update()
	{
		base.Update();
	}

	public override void Draw(bool inputEnabled = true)
	{
		// Base Draw is not called, so no dark overlay, border or header is drawn.
		PLUIEscapeMenu.Instance.Activate();
	}
}
