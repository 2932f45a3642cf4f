/*
 * Save-game menu built on the dynamic basic menu. OnEnter lays out the name field, SAVE, Cancel
 * and page buttons, then asks PLSaveGameIO to refresh its list of saves. Draw runs every frame: it
 * fills the name field once with the latest save's name, keeps Page in range, and shows up to
 * seven save buttons for the current page from SaveGamesBasic, creating missing ones and
 * positioning existing ones. Clicking a listed save copies its name into the field, and SAVE
 * writes the game under a file name generated from that text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PLSaveGameMenu : PLMenu
{
	public override void Start(PLMainMenu inMainMenu)
	{
		base.Start(inMainMenu);
		this.borderWidth = 0.4f;
		this.borderHeight = 0.4f;
		this.borderMinWidth = 600f;
		this.borderMinHeight = 400f;
		this.MenuTitle = "Save Game";
		this.Page = 0;
	}

	public override void OnEnter()
	{
		base.OnEnter();
		PLUIDynamicBasicMenu.Instance.Enter();
		PLUIDynamicBasicMenu.Instance.ClearCommands();
		// Resetting this lets the next Draw fill the new input field with a default name again.
		this.setupSaveGameNameInput = false;
		// Drops save buttons left over from an earlier visit so Draw rebuilds them for the
		// refreshed list.
		this.ClearDisplayedSaveFiles();
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Image(new Rect(new Vector2(0f, 0f), new Vector2(600f, 800f)), Color.black, PLUIDynamicBasicMenu.Instance.TabMenuFill, Image.Type.Sliced));
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Image(new Rect(new Vector2(0f, 335f), new Vector2(600f, 135f)), Color.grey, PLUIDynamicBasicMenu.Instance.TabMenuFill, Image.Type.Sliced));
		float inPositionY = 0f;
		this.SaveGameNameInput = new DBM_InputField(new Rect(new Vector2(-110f, inPositionY + 330f), new Vector2(320f, 80f)));
		PLUIDynamicBasicMenu.Instance.AddCommand(this.SaveGameNameInput);
		DBM_Button command = new DBM_Button(new Rect(170f, 330f, 200f, 80f), Color.white, "SAVE", new ButtonClick(this.ClickSave), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock);
		PLUIDynamicBasicMenu.Instance.AddCommand(command);
		DBM_Button command2 = new DBM_Button(new Rect(-170f, -350f, 240f, 80f), Color.white, "Cancel", new ButtonClick(this.ClickCancel), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock);
		PLUIDynamicBasicMenu.Instance.AddCommand(command2);
		DBM_Button command3 = new DBM_Button(new Rect(240f, -350f, 80f, 80f), Color.white, ">", new ButtonClick(this.ClickNext), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock);
		PLUIDynamicBasicMenu.Instance.AddCommand(command3);
		DBM_Button command4 = new DBM_Button(new Rect(140f, -350f, 80f, 80f), Color.white, "<", new ButtonClick(this.ClickPrev), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock);
		PLUIDynamicBasicMenu.Instance.AddCommand(command4);
		// This refreshes the save list once per entry; Draw then pages through SaveGamesBasic on
		// every frame.
		PLSaveGameIO.Instance.UpdateFromSaveDir();
	}

	/// <summary>
	/// Strips the directory and the ".plsave" text; for example "Saves/Run1.plsave" gives "Run1".
	/// </summary>
	private string GetLastPartFileName(string inFileName)
	{
		string[] array = inFileName.Split(new char[]
		{
			'\\',
			'/'
		});
		if (array.Length > 0)
		{
			return array[array.Length - 1].Replace(".plsave", string.Empty);
		}
		return string.Empty;
	}

	private void ClickListElement(DBM_Button inButton)
	{
		// Copying the label into the field also makes Draw highlight this entry, since the two now
		// match.
		this.SaveGameNameInput.Field.text = inButton.Label.text;
	}

	private void ClickSave()
	{
		// An empty name, or a field not yet built, is ignored and the menu stays open.
		if (this.SaveGameNameInput.Field != null && this.SaveGameNameInput.Field.text != string.Empty)
		{
			string inNewFile = PLSaveGameIO.Instance.GenerateNewSaveFileName(this.SaveGameNameInput.Field.text);
			PLSaveGameIO.Instance.SaveToFile(inNewFile);
			// After a save, every open menu is closed, not just this one.
			this.MainMenu.CloseAllActiveMenus();
		}
	}

	private void ClickNext()
	{
		// Page may step past either end here; Draw wraps it. Clearing the buttons forces that
		// page's buttons to be rebuilt.
		this.Page++;
		this.ClearDisplayedSaveFiles();
	}

	private void ClickPrev()
	{
		this.Page--;
		this.ClearDisplayedSaveFiles();
	}

	private void ClickCancel()
	{
		this.MainMenu.CloseActiveMenu();
	}

	private void ClearDisplayedSaveFiles()
	{
		// Only buttons that already have a UI root are unregistered and have that root destroyed,
		// but the list is cleared either way.
		foreach (DBM_Button dbm_Button in this.DisplayedSaveFiles)
		{
			if (dbm_Button != null && dbm_Button.element != null && dbm_Button.element.Root != null)
			{
				PLUIDynamicBasicMenu.Instance.RemoveCommand(dbm_Button);
				UnityEngine.Object.Destroy(dbm_Button.element.Root);
			}
		}
		this.DisplayedSaveFiles.Clear();
	}

	/// <summary>
	/// Buttons are matched by their text, so two saves with the same short name share a single
	/// button.
	/// </summary>
	private DBM_Button GetElementForFileName(string inFileName)
	{
		using (List<DBM_Button>.Enumerator enumerator = this.DisplayedSaveFiles.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				DBM_Button dbm_Button = enumerator.Current;
				if (dbm_Button != null && dbm_Button.ButtonText == inFileName)
				{
					return dbm_Button;
				}
			}
		}
		return null;
	}

	public override void Draw(bool inputEnabled = true)
	{
		PLUIDynamicBasicMenu.Instance.Activate();
		// Field may still be null right after OnEnter. The latest save's short name is written
		// only once per entry, so later edits are kept.
		if (this.SaveGameNameInput.Field != null && !this.setupSaveGameNameInput)
		{
			this.setupSaveGameNameInput = true;
			this.SaveGameNameInput.Field.text = this.GetLastPartFileName(PLSaveGameIO.Instance.LatestSaveGameFileName);
		}
		int num = 7;
		// Index of the last page. With 8 saves, (8-1)/7 = 1, so pages 0 and 1 exist. With no
		// saves, -1/7 truncates to 0, so page 0 stays valid.
		int num2 = (PLSaveGameIO.Instance.SaveGamesBasic.Count - 1) / num;
		// Paging wraps around in both directions, and each wrap clears the buttons so they are
		// rebuilt for the new page.
		if (this.Page > num2)
		{
			this.Page = 0;
			this.ClearDisplayedSaveFiles();
		}
		if (this.Page < 0)
		{
			this.Page = num2;
			this.ClearDisplayedSaveFiles();
		}
		// The save list is not drawn until the name field has been set up.
		if (!this.setupSaveGameNameInput)
		{
			return;
		}
		// num3 is the y position of the next slot, stepping 70 per row from 220 down to -200 for
		// the seventh.
		float num3 = 220f;
		int num4 = 0;
		foreach (SaveGameDataBasic saveGameDataBasic in PLSaveGameIO.Instance.SaveGamesBasic)
		{
			// Only entries from Page*7 to Page*7+6 are shown; for example, page 2 covers saves 14
			// to 20.
			if (num4 >= this.Page * num && num4 < (this.Page + 1) * num)
			{
				string filename = this.GetLastPartFileName(saveGameDataBasic.FileName);
				DBM_Button uiElement = this.GetElementForFileName(filename);
				// A new button is only created and registered in this frame. It gets its position
				// and slot on a later Draw, once it is found by name.
				if (uiElement == null)
				{
					uiElement = new DBM_Button(new Rect(0f, 0f, 550f, 60f), Color.white, filename, delegate()
					{
						this.ClickListElement(uiElement);
					}, PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock);
					this.DisplayedSaveFiles.Add(uiElement);
					PLUIDynamicBasicMenu.Instance.AddCommand(uiElement);
				}
				else
				{
					if (uiElement.element != null)
					{
						// The save whose name equals the field text is highlighted with the first
						// class colour; the others are dimmed to 80% white.
						if (filename == this.SaveGameNameInput.Field.text)
						{
							uiElement.Label.color = PLGlobal.Instance.ClassColors[0];
						}
						else
						{
							uiElement.Label.color = Color.white * 0.8f;
						}
						uiElement.element.Root.transform.localPosition = new Vector2(0f, num3);
					}
					num3 -= 70f;
				}
			}
			num4++;
		}
	}

	private DBM_InputField SaveGameNameInput;

	private bool setupSaveGameNameInput;

	private int Page;

	/// <summary>
	/// Holds the buttons shown for the current page; Draw looks them up by text every frame.
	/// </summary>
	private List<DBM_Button> DisplayedSaveFiles = new List<DBM_Button>();
}
