/*
 * Lists saved games in pages of ten and loads the selected one for everyone in the game. OnEnter
 * builds the fixed controls and refreshes the save list from disk. Draw creates a button and
 * timestamp for each save on the current page, then positions and colours them on later frames
 * once their elements exist. Changing page removes the shown entries so Draw rebuilds them. A
 * successful load follows the same retry path as the game-over screen, passing the loaded data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PLInGameLoadMenu : PLMenu
{
	public override void Start(PLMainMenu inMainMenu)
	{
		base.Start(inMainMenu);
		this.borderWidth = 0.6f;
		this.borderHeight = 0.4f;
		this.borderMinWidth = 580f;
		this.borderMinHeight = 340f;
		this.MenuTitle = "Save Game";
		this.Page = 0;
	}

	public override void OnEnter()
	{
		base.OnEnter();
		PLUIDynamicBasicMenu.Instance.Enter();
		PLUIDynamicBasicMenu.Instance.ClearCommands();
		// ClearCommands dropped the old entries, so the list is emptied too, or Draw would find
		// stale entries and not recreate them.
		this.ClearDisplayedSaveFiles();
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Image(new Rect(new Vector2(0f, 0f), new Vector2(600f, 800f)), Color.black, PLUIDynamicBasicMenu.Instance.TabMenuFill, Image.Type.Filled));
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Image(new Rect(new Vector2(0f, 335f), new Vector2(600f, 135f)), Color.grey, PLUIDynamicBasicMenu.Instance.TabMenuFill, Image.Type.Filled));
		float num = 0f;
		this.SaveGameName = new DBM_Text(new Rect(new Vector2(-110f, num + 330f), new Vector2(320f, 80f)), Color.white, string.Empty, 30, TextAnchor.MiddleLeft, true);
		PLUIDynamicBasicMenu.Instance.AddCommand(this.SaveGameName);
		DBM_Button dbm_Button = new DBM_Button(new Rect(170f, 330f, 200f, 80f), Color.white, "LOAD", new ButtonClick(this.ClickLoad), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock);
		PLUIDynamicBasicMenu.Instance.AddCommand(dbm_Button);
		DBM_Button dbm_Button2 = new DBM_Button(new Rect(-170f, -350f, 240f, 80f), Color.white, "Cancel", new ButtonClick(this.ClickCancel), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock);
		PLUIDynamicBasicMenu.Instance.AddCommand(dbm_Button2);
		DBM_Button dbm_Button3 = new DBM_Button(new Rect(240f, -350f, 80f, 80f), Color.white, ">", new ButtonClick(this.ClickNext), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock);
		PLUIDynamicBasicMenu.Instance.AddCommand(dbm_Button3);
		DBM_Button dbm_Button4 = new DBM_Button(new Rect(140f, -350f, 80f, 80f), Color.white, "<", new ButtonClick(this.ClickPrev), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock);
		PLUIDynamicBasicMenu.Instance.AddCommand(dbm_Button4);
		// Refreshes SaveGamesBasic, which Draw reads each frame.
		PLSaveGameIO.Instance.UpdateFromSaveDir();
	}

	private void ClickLoad()
	{
		if (this.SelectedSaveFile != null)
		{
			SaveGameData data = new SaveGameData();
			// LoadFromFile fills data through ref and reports success; only on success are the
			// clients told to retry with that data.
			if (PLSaveGameIO.Instance.LoadFromFile(this.SelectedSaveFile.Filename, ref data, true))
			{
				PLNetworkManager.Instance.Stats_GameStartTime = Time.realtimeSinceStartup;
				PLServer.Instance.photonView.RPC("ClientRetryGame", PhotonTargets.Others, new object[0]);
				PLNetworkManager.Instance.MainMenu.CloseAllActiveMenus();
				PLServer.Instance.StartCoroutine(PLServer.Instance.ServerWaitForRetryMessageSentToClients_FromLoadFile(data));
				PLLoader.Instance.IsWaitingOnNetwork = true;
				this.MainMenu.CloseAllActiveMenus();
			}
			else
			{
				// On failure the error screen is stacked on top and this menu stays open.
				this.MainMenu.AddActiveMenu(new PLErrorMessageMenu("Error loading file!"));
			}
		}
	}

	private void ClickNext()
	{
		// Page may go out of range here; Draw wraps it on its next run.
		this.Page++;
		this.ClearDisplayedSaveFiles();
	}

	private void ClickPrev()
	{
		this.Page--;
		this.ClearDisplayedSaveFiles();
	}

	private void ClickListElement(PLInGameLoadMenu.SaveFileDisplay inSFD)
	{
		this.SelectedSaveFile = inSFD;
	}

	private void ClickCancel()
	{
		this.MainMenu.CloseActiveMenu();
	}

	/// <summary>
	/// Each entry's commands are removed and its roots destroyed before the list is cleared, so no
	/// UI objects outlive their entries.
	/// </summary>
	private void ClearDisplayedSaveFiles()
	{
		foreach (PLInGameLoadMenu.SaveFileDisplay saveFileDisplay in this.DisplayedSaveFiles)
		{
			if (saveFileDisplay != null)
			{
				if (saveFileDisplay.Btn.element != null && saveFileDisplay.Btn.element.Root != null)
				{
					PLUIDynamicBasicMenu.Instance.RemoveCommand(saveFileDisplay.Btn);
					UnityEngine.Object.Destroy(saveFileDisplay.Btn.element.Root);
				}
				if (saveFileDisplay.Timestamp.element != null && saveFileDisplay.Timestamp.element.Root != null)
				{
					PLUIDynamicBasicMenu.Instance.RemoveCommand(saveFileDisplay.Timestamp);
					UnityEngine.Object.Destroy(saveFileDisplay.Timestamp.element.Root);
				}
			}
		}
		this.DisplayedSaveFiles.Clear();
	}

	/// <summary>
	/// Linear search by full file name; returns null if the save has no entry yet, which tells Draw
	/// to create one.
	/// </summary>
	private PLInGameLoadMenu.SaveFileDisplay GetElementForFileName(string inFileName)
	{
		foreach (PLInGameLoadMenu.SaveFileDisplay saveFileDisplay in this.DisplayedSaveFiles)
		{
			if (saveFileDisplay != null && saveFileDisplay.Filename == inFileName)
			{
				return saveFileDisplay;
			}
		}
		return null;
	}

	/// <summary>
	/// Splits on both separators and strips the extension, e.g. "saves/run1.plsave" gives "run1".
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
			string text = array[array.Length - 1];
			return text.Replace(".plsave", string.Empty);
		}
		return string.Empty;
	}

	public override void Draw(bool inputEnabled = true)
	{
		PLUIDynamicBasicMenu.Instance.Activate();
		if (this.SaveGameName != null && this.SaveGameName.Element_Label != null)
		{
			if (this.SelectedSaveFile != null)
			{
				this.SaveGameName.Element_Label.text = this.SelectedSaveFile.Btn.ButtonText;
			}
			else
			{
				this.SaveGameName.Element_Label.text = string.Empty;
			}
		}
		// Ten saves per page; num2 is the last page index, e.g. 23 saves give (22)/10 = 2, so
		// pages 0 to 2.
		int num = 10;
		int num2 = (PLSaveGameIO.Instance.SaveGamesBasic.Count - 1) / num;
		// Past the last page wraps to the first, and below zero wraps to the last.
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
		// Entries start at y 225 and move 55 down for each one placed.
		float num3 = 225f;
		int num4 = 0;
		foreach (SaveGameDataBasic saveGameDataBasic in PLSaveGameIO.Instance.SaveGamesBasic)
		{
			// Only saves inside the current page's range are shown; num4 counts every save so the
			// range stays correct.
			if (num4 >= this.Page * num && num4 < (this.Page + 1) * num)
			{
				string lastPartFileName = this.GetLastPartFileName(saveGameDataBasic.FileName);
				PLInGameLoadMenu.SaveFileDisplay uielement = this.GetElementForFileName(saveGameDataBasic.FileName);
				// A new entry is created at the origin; it is only positioned and styled on later
				// frames, once its element exists.
				if (uielement == null)
				{
					uielement = new PLInGameLoadMenu.SaveFileDisplay();
					uielement.Btn = new DBM_Button(new Rect(0f, 0f, 550f, 50f), Color.white, lastPartFileName, delegate
					{
						// The lambda captures this entry so a click selects exactly this save.
						this.ClickListElement(uielement);
					}, PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock);
					uielement.Timestamp = new DBM_Text(new Rect(0f, 0f, 520f, 50f), Color.black, saveGameDataBasic.SavedDateTime.ToString(), 17, TextAnchor.MiddleRight, false);
					uielement.Filename = saveGameDataBasic.FileName;
					this.DisplayedSaveFiles.Add(uielement);
					PLUIDynamicBasicMenu.Instance.AddCommand(uielement.Btn);
					PLUIDynamicBasicMenu.Instance.AddCommand(uielement.Timestamp);
				}
				else
				{
					if (uielement.Btn.element != null)
					{
						if (uielement == this.SelectedSaveFile)
						{
							// The selected save is tinted with ClassColors[0] and all others are
							// black.
							uielement.Btn.Label.color = PLGlobal.Instance.ClassColors[0];
						}
						else
						{
							uielement.Btn.Label.color = Color.black;
						}
						uielement.Btn.Label.alignment = TextAnchor.MiddleLeft;
						uielement.Btn.Label.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 275f);
						uielement.Btn.Label.transform.localPosition = new Vector3(-115f, 0f, 0f);
						uielement.Btn.element.Root.transform.localPosition = new Vector2(0f, num3);
					}
					if (uielement.Timestamp.element != null)
					{
						if (uielement == this.SelectedSaveFile)
						{
							uielement.Timestamp.Element_Label.color = PLGlobal.Instance.ClassColors[0];
						}
						else
						{
							uielement.Timestamp.Element_Label.color = Color.black;
						}
						// The timestamp sits over the button, so it must not catch clicks meant
						// for the button.
						uielement.Timestamp.Element_Label.raycastTarget = false;
						uielement.Timestamp.element.Root.transform.localPosition = new Vector2(0f, num3);
					}
					num3 -= 55f;
				}
			}
			num4++;
		}
	}

	private int Page;

	private DBM_Text SaveGameName;

	private List<PLInGameLoadMenu.SaveFileDisplay> DisplayedSaveFiles = new List<PLInGameLoadMenu.SaveFileDisplay>();

	private PLInGameLoadMenu.SaveFileDisplay SelectedSaveFile;

	/// <summary>
	/// Pairs a save's button and timestamp with its full file name, which is used as the lookup
	/// key.
	/// </summary>
	private class SaveFileDisplay
	{
		public DBM_Button Btn;

		public DBM_Text Timestamp;

		public string Filename;
	}
}
