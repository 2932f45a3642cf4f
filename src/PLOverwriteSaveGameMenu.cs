/*
 * Confirmation dialog that asks whether to overwrite an existing save game, drawn each frame with
 * immediate-mode GUI as a header naming FileName and two buttons. OVERWRITE saves the game to
 * FullFileName through PLSaveGameIO and closes every open menu. CANCEL closes only this dialog.
 */
using UnityEngine;

public class PLOverwriteSaveGameMenu : PLMenu
{
	public override void Start(PLMainMenu inMainMenu)
	{
		base.Start(inMainMenu);
		borderWidth = 0.4f;
		borderHeight = 0.3f;
		borderMinWidth = 600f;
		borderMinHeight = 400f;
	}

	public override void Draw(bool inputEnabled = true)
	{
		// With input disabled, nothing is drawn at all, not even the base border.
		if (!inputEnabled)
		{
			return;
		}
		base.Draw(inputEnabled);
		float num = this.BorderRect.y + 20f;
		GUI.Label(new Rect(this.BorderRect.x + this.borderMargin + 50f, num, 320f, 35f), "Overwrite " + this.FileName + "?", PLGlobal.Instance.guiStyleMenuHeader);
		num += 40f;
		if (GUI.Button(new Rect(this.BorderRect.x + this.borderMargin + 50f, num, 200f, 35f), "OVERWRITE", PLGlobal.Instance.guiStylePauseMenuBtn))
		{
			PLSaveGameIO.Instance.SaveToFile(this.FullFileName);
			this.MainMenu.CloseAllActiveMenus();
			// Returning here skips drawing CANCEL for this frame, because every menu was just
			// closed.
			return;
		}
		// The left edge is the inner right border minus the 200 px width and a 50 px gap.
		if (GUI.Button(new Rect(this.BorderRect.xMax - this.borderMargin - 200f - 50f, num, 200f, 35f), "CANCEL", PLGlobal.Instance.guiStylePauseMenuBtn))
		{
			this.MainMenu.CloseActiveMenu();
		}
	}

	private string FileName;

	private string FullFileName;
}
