/*
 * Lets the user choose an input-bindings file from the working directory, seven names per page.
 * OnEnter scans for ".bindings" files, builds the fixed controls and drops any list buttons. Draw
 * then fills the name field once from the "InputBindingsFilename" option, wraps the page number
 * into range, and creates or places the current page's buttons over successive frames. Clicking an
 * entry copies its name into the field, and LOAD stores that name with its extension, closes the
 * menu and reads the file. Changing page destroys the shown buttons so that Draw rebuilds them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class PLInputSelectBindingsFileMenu : PLMenu
{
	public override void Start(PLMainMenu inMainMenu)
	{
		base.Start(inMainMenu);
		// Page is reset only here, not in OnEnter, so entering the menu again reopens the last
		// page viewed.
		this.Page = 0;
	}

	public override void OnEnter()
	{
		base.OnEnter();
		this.UpdateAllBindingFilenames();
		PLUIDynamicBasicMenu.Instance.Enter();
		PLUIDynamicBasicMenu.Instance.ClearCommands();
		// Clearing this makes Draw fill the name field again on each entry and hold back the list
		// until it has done so.
		this.setupSaveGameNameInput = false;
		this.ClearDisplayedSaveFiles();
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Image(new Rect(new Vector2(0f, 0f), new Vector2(600f, 800f)), Color.black, PLUIDynamicBasicMenu.Instance.TabMenuFill, Image.Type.Sliced));
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Image(new Rect(new Vector2(0f, 335f), new Vector2(600f, 135f)), Color.grey, PLUIDynamicBasicMenu.Instance.TabMenuFill, Image.Type.Sliced));
		float yOffset = 0f;
		this.SaveGameNameInput = new DBM_InputField(new Rect(new Vector2(-110f, yOffset + 330f), new Vector2(320f, 80f)));
		PLUIDynamicBasicMenu.Instance.AddCommand(this.SaveGameNameInput);
		DBM_Button loadButton = new DBM_Button(new Rect(170f, 330f, 200f, 80f), Color.white, "LOAD", new ButtonClick(this.ClickSave), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock);
		PLUIDynamicBasicMenu.Instance.AddCommand(loadButton);
		DBM_Button cancelButton = new DBM_Button(new Rect(-170f, -350f, 240f, 80f), Color.white, "Cancel", new ButtonClick(this.ClickCancel), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock);
		PLUIDynamicBasicMenu.Instance.AddCommand(cancelButton);
		DBM_Button nextButton = new DBM_Button(new Rect(240f, -350f, 80f, 80f), Color.white, ">", new ButtonClick(this.ClickNext), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock);
		PLUIDynamicBasicMenu.Instance.AddCommand(nextButton);
		DBM_Button prevButton = new DBM_Button(new Rect(140f, -350f, 80f, 80f), Color.white, "<", new ButtonClick(this.ClickPrev), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock);
		PLUIDynamicBasicMenu.Instance.AddCommand(prevButton);
	}

	private void ClickSave()
	{
		if (this.SaveGameNameInput.Field != null && this.SaveGameNameInput.Field.text != string.Empty)
		{
			// The field holds the bare name, so the extension is added here: "default" becomes
			// "default.bindings", a name relative to the working directory.
			string fileName = this.SaveGameNameInput.Field.text + ".bindings";
			PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("InputBindingsFilename", fileName);
			// Closed before reading: an old file opens the old-version menu on top, which closing
			// afterwards would shut at once.
			base.MainMenu.CloseActiveMenu();
			PLInput.Instance.ReadInputBindingsFile(fileName);
			PLUIControlsMenu.Instance.ResetActiveCategory();
		}
	}

	private void ClickNext()
	{
		// Neither Next nor Prev checks bounds; Draw wraps an out-of-range page on its next call.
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
		base.MainMenu.CloseActiveMenu();
	}

	private void ClickListElement(DBM_Button inButton)
	{
		// Button labels carry the name without its extension, which ClickSave adds back.
		this.SaveGameNameInput.Field.text = inButton.Label.text;
	}

	private void ClearDisplayedSaveFiles()
	{
		foreach (DBM_Button button in this.DisplayedSaveFiles)
		{
			// Only buttons with a built root are removed and destroyed, but the list is emptied in
			// every case.
			if (button != null && button.element != null && button.element.Root != null)
			{
				PLUIDynamicBasicMenu.Instance.RemoveCommand(button);
				UnityEngine.Object.Destroy(button.element.Root);
			}
		}
		this.DisplayedSaveFiles.Clear();
	}

	private string GetLastPartFileName(string inFileName)
	{
		// Splits on both kinds of separator and removes ".bindings" from the last part, so
		// "C:\dir\keys.bindings" gives "keys" and "" gives "".
		string[] parts = inFileName.Split(new char[]
		{
			'\\',
			'/'
		});
		if (parts.Length > 0)
		{
			return parts[parts.Length - 1].Replace(".bindings", string.Empty);
		}
		return string.Empty;
	}

	private DBM_Button GetElementForFileName(string inFileName)
	{
		foreach (DBM_Button button in this.DisplayedSaveFiles)
		{
			// Buttons are matched by their extension-free text, so each displayed name gets at
			// most one button.
			if (button != null && button.ButtonText == inFileName)
			{
				return button;
			}
		}
		return null;
	}

	private void UpdateAllBindingFilenames()
	{
		this.m_AllBindingFilenames.Clear();
		// Scans only the current working directory. The test compares the text after the last dot
		// exactly, so "a.Bindings" is not listed.
		string[] files = Directory.GetFiles(Directory.GetCurrentDirectory());
		foreach (string filePath in files)
		{
			string[] parts = filePath.Split(new char[]
			{
				'.'
			});
			if (parts[parts.Length - 1] == "bindings")
			{
				// Entries keep their extension and are stored without any sorting.
				this.m_AllBindingFilenames.Add(Path.GetFileName(filePath));
			}
		}
	}

	public override void Draw(bool inputEnabled = true)
	{
		PLUIDynamicBasicMenu.Instance.Activate();
		// The field is filled once, after it exists; until then Draw returns before building the
		// list.
		if (this.SaveGameNameInput.Field != null && !this.setupSaveGameNameInput)
		{
			this.setupSaveGameNameInput = true;
			this.SaveGameNameInput.Field.text = this.GetLastPartFileName(PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("InputBindingsFilename"));
		}
		int filesPerPage = 7;
		// Counting from zero, 15 files give (15-1)/7 = 2, so pages 0 to 2. With no files, -1/7
		// truncates to 0.
		int lastPage = (this.m_AllBindingFilenames.Count - 1) / filesPerPage;
		// Paging wraps around: Next from the last page goes to page 0, and Prev from page 0 goes
		// to the last page.
		if (this.Page > lastPage)
		{
			this.Page = 0;
			this.ClearDisplayedSaveFiles();
		}
		if (this.Page < 0)
		{
			this.Page = lastPage;
			this.ClearDisplayedSaveFiles();
		}
		if (!this.setupSaveGameNameInput)
		{
			return;
		}
		float yPosition = 220f;
		int index = 0;
		foreach (string fileName in this.m_AllBindingFilenames)
		{
			if (index >= this.Page * filesPerPage && index < (this.Page + 1) * filesPerPage)
			{
				string lastPartFileName = this.GetLastPartFileName(fileName);
				DBM_Button fileButton = this.GetElementForFileName(lastPartFileName);
				// A new button is added but not placed on this frame, and yPosition moves only for
				// existing buttons, so each row gets its position on the next Draw.
				if (fileButton == null)
				{
					fileButton = new DBM_Button(new Rect(0f, 0f, 550f, 60f), Color.white, lastPartFileName, delegate()
					{
						// The lambda captures the local fileButton, which is assigned before any
						// click can arrive.
						this.ClickListElement(fileButton);
					}, PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock);
					this.DisplayedSaveFiles.Add(fileButton);
					PLUIDynamicBasicMenu.Instance.AddCommand(fileButton);
				}
				else
				{
					if (fileButton.element != null)
					{
						// The entry matching the field's text is tinted with ClassColors[0]; every
						// other entry is dimmed to 80% white.
						if (lastPartFileName == this.SaveGameNameInput.Field.text)
						{
							fileButton.Label.color = PLGlobal.Instance.ClassColors[0];
						}
						else
						{
							fileButton.Label.color = Color.white * 0.8f;
						}
						// Rows run down from y = 220 in steps of 70, so seven rows sit at 220,
						// 150, 80, 10, -60, -130 and -200.
						fileButton.element.Root.transform.localPosition = new Vector2(0f, yPosition);
					}
					yPosition -= 70f;
				}
			}
			index++;
		}
	}

	private DBM_InputField SaveGameNameInput;

	private bool setupSaveGameNameInput;

	private int Page = 0;

	/// <summary>
	/// Holds buttons for the current page only; ClearDisplayedSaveFiles empties it on a page change
	/// or entry.
	/// </summary>
	private List<DBM_Button> DisplayedSaveFiles = new List<DBM_Button>();

	/// <summary>
	/// File names with extensions, as found by the most recent OnEnter scan.
	/// </summary>
	private List<string> m_AllBindingFilenames = new List<string>();
}
