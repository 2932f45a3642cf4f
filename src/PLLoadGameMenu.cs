/*
 * A save-game picker shown through the load-menu UI that Start enters and Draw activates.
 * DrawSaveFile draws one immediate-mode row with hover shading and an outdated-version tag, and
 * loads the file when the row is clicked. LoadFromFile reads the save and opens either the
 * create-game-from-file menu or an error menu; the error also blocks further loads. canLoad is set
 * again on each OnEnter, while menuLifetime delays clicks for half a second.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public class PLLoadGameMenu : PLMenu
{
	public override void Start(PLMainMenu inMainMenu)
	{
		base.Start(inMainMenu);
		this.borderHeight = 0.9f;
		this.borderWidth = 0.6f;
		this.MenuTitle = "Continue Saved Game";
		PLUILoadMenu.Instance.Enter();
	}

	public override void OnEnter()
	{
		base.OnEnter();
		this.canLoad = true;
	}

	public override void Draw(bool inputEnabled = true)
	{
		PLUILoadMenu.Instance.Activate();
	}

	private float DrawSaveFile(Rect inRect, SaveGameDataBasic inFile)
	{
		float height = inRect.height;
		Rect position = new Rect(inRect.x, inRect.y, inRect.width, inRect.height);
		bool isVisible = false;
		// Only the bottom edge is tested. With scrollPos.y 0 and a view height of 400, a row
		// ending at 390 counts as visible, but one ending at 410 does not.
		if (position.yMax < this.scrollPos.y + this.scrollAreaRect.height + 5f)
		{
			isVisible = true;
		}
		if (isVisible && position.Contains(this.MousePosition - new Vector2(this.scrollAreaRect.x, this.scrollAreaRect.y) + this.scrollPos))
		{
			GUI.color = Color.grey;
			GUI.DrawTexture(position, PLGlobal.Instance.WhitePixel);
			GUI.color = Color.white;
			// Both branches set white text, so hovering shows only as the grey background.
			PLGlobal.Instance.guiStyleControlMenu_ControlBindingText.normal.textColor = Color.white;
		}
		else
		{
			PLGlobal.Instance.guiStyleControlMenu_ControlBindingText.normal.textColor = Color.white;
		}
		string versionSuffix = string.Empty;
		// The tag is only shown; clicking still calls LoadFromFile, which makes its own version
		// check.
		if (!PLSaveGameIO.Instance.CanLoadSaveFile(inFile))
		{
			versionSuffix += "     (OUTDATED VERSION)";
		}
		GUI.Label(new Rect(inRect.x + 15f, inRect.y + 15f, inRect.width, inRect.height), Path.GetFileName(inFile.FileName) + versionSuffix, PLGlobal.Instance.guiStyleControlMenu_ControlBindingText);
		bool clicked = false;
		// menuLifetime counts up from creation and is not reset here, so the half-second delay
		// applies only after construction.
		if (isVisible && position.Contains(this.MousePosition - new Vector2(this.scrollAreaRect.x, this.scrollAreaRect.y) + this.scrollPos) && this.mouseUpThisFrame && this.m_InputEnabled && this.menuLifetime > 0.5f)
		{
			clicked = true;
			this.mouseUpThisFrame = false;
		}
		// After an incompatible file, clicks load nothing until the error is closed and this menu is
		// entered again.
		if (clicked && this.canLoad)
		{
			this.LoadFromFile(inFile.FileName);
		}
		return height;
	}

	public override void Update()
	{
		base.Update();
		this.menuLifetime += Time.deltaTime;
	}

	private void LoadFromFile(string inFileName)
	{
		SaveGameData inSaveData = new SaveGameData();
		// If reading fails, nothing opens and canLoad stays true.
		if (PLSaveGameIO.Instance.LoadFromFile(inFileName, ref inSaveData, false))
		{
			if (PLSaveGameIO.Instance != null && PLSaveGameIO.Instance.CheckVersionOfSaveData(inSaveData))
			{
				PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLCreateGameFromFileMenu(inSaveData));
			}
			else
			{
				this.canLoad = false;
				PLNetworkManager.Instance.MainMenu.AddActiveMenu(new PLErrorMessageMenu("Error loading save file! Save file format is not compatible with this version!"));
			}
		}
	}

	private Vector2 scrollPos;

	private Rect scrollAreaRect;

	private Rect scrollViewRect;

	private float scrollAreaHeight;

	private float menuLifetime = 0f;

	private bool canLoad = true;
}
