/*
 * Lets the player save the current input bindings under a typed name, showing the existing
 * `.bindings` files in the working directory as a paged list of buttons. `OnEnter` rescans the
 * directory and rebuilds the shared dynamic-menu UI. `Draw` runs every frame: it waits for the
 * input field to exist and fills it from the stored bindings filename, then wraps the page index
 * and creates, positions and colours the file buttons for the current page. Clicking a file button
 * copies its name into the field. `ClickSave` stores and writes the named file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class PLSaveInputBindingsMenu : PLMenu
{
	/// <summary>
	/// Built in `OnEnter`. Its `Field` can still be null until the dynamic menu has built the
	/// element, so `ClickSave` and `Draw` check it before use.
	/// </summary>
	private DBM_InputField SaveGameNameInput;

	/// <summary>
	/// Set once `Draw` has first filled the input field. Until then `Draw` skips building the file
	/// list, and `OnEnter` resets it so each visit refills the field.
	/// </summary>
	private bool setupSaveGameNameInput;

	/// <summary>
	/// Zero-based page of 7 files. `ClickNext` and `ClickPrev` can push it out of range, and `Draw`
	/// wraps it on the next frame.
	/// </summary>
	private int Page;

	/// <summary>
	/// Buttons created for the page on screen. `GetElementForFileName` looks them up by label, and
	/// `ClearDisplayedSaveFiles` tears them down.
	/// </summary>
	private List<DBM_Button> DisplayedSaveFiles = new List<DBM_Button>();

	/// <summary>
	/// File names with their `.bindings` extension and no directory, in the order
	/// `Directory.GetFiles` returned them.
	/// </summary>
	private List<string> m_AllBindingFilenames = new List<string>();

	public override void Start(PLMainMenu inMainMenu)
	{
		base.Start(inMainMenu);
		this.Page = 0;
	}

	public override void OnEnter()
	{
		base.OnEnter();
		// Rescanned on every entry, so files saved since the last visit appear in the list.
		this.UpdateAllBindingFilenames();
		PLUIDynamicBasicMenu.Instance.Enter();
		// The dynamic menu is a shared singleton, so commands left by whichever menu used it
		// before are cleared before this layout is added.
		PLUIDynamicBasicMenu.Instance.ClearCommands();
		this.setupSaveGameNameInput = false;
		this.ClearDisplayedSaveFiles();
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Image(new Rect(new Vector2(0f, 0f), new Vector2(600f, 800f)), Color.black, PLUIDynamicBasicMenu.Instance.TabMenuFill, UnityEngine.UI.Image.Type.Sliced));
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Image(new Rect(new Vector2(0f, 335f), new Vector2(600f, 135f)), Color.grey, PLUIDynamicBasicMenu.Instance.TabMenuFill, UnityEngine.UI.Image.Type.Sliced));
		float d = 0f;
		this.SaveGameNameInput = new DBM_InputField(new Rect(new Vector2(-110f, d + 330f), new Vector2(320f, 80f)));
		PLUIDynamicBasicMenu.Instance.AddCommand(this.SaveGameNameInput);
		DBM_Button d2 = new DBM_Button(new Rect(170f, 330f, 200f, 80f), Color.white, "SAVE", new ButtonClick(this.ClickSave), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock);
		PLUIDynamicBasicMenu.Instance.AddCommand(d2);
		DBM_Button d3 = new DBM_Button(new Rect(-170f, -350f, 240f, 80f), Color.white, "Cancel", new ButtonClick(this.ClickCancel), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock);
		PLUIDynamicBasicMenu.Instance.AddCommand(d3);
		DBM_Button d4 = new DBM_Button(new Rect(240f, -350f, 80f, 80f), Color.white, ">", new ButtonClick(this.ClickNext), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock);
		PLUIDynamicBasicMenu.Instance.AddCommand(d4);
		DBM_Button d5 = new DBM_Button(new Rect(140f, -350f, 80f, 80f), Color.white, "<", new ButtonClick(this.ClickPrev), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock);
		PLUIDynamicBasicMenu.Instance.AddCommand(d5);
	}

	private void ClickSave()
	{
		// An empty field saves nothing and leaves the menu open.
		if (this.SaveGameNameInput.Field != null && this.SaveGameNameInput.Field.text != string.Empty)
		{
			// For example, typing `Keys` stores and writes `Keys.bindings`. The name in the option
			// is the same one `Draw` later strips back to `Keys`.
			string inValue = this.SaveGameNameInput.Field.text + ".bindings";
			PLXMLOptionsIO.Instance.CurrentOptions.SetStringValue("InputBindingsFilename", inValue);
			PLInput.Instance.SaveToXmlFile(inValue);
			this.MainMenu.CloseActiveMenu();
		}
	}

	private void ClickNext()
	{
		this.Page++;
		// Drops the current page's buttons so `Draw` builds the new page's set; `Draw` also wraps
		// `Page` if it passed the last page.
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

	private void ClickListElement(DBM_Button inButton)
	{
		this.SaveGameNameInput.Field.text = inButton.Label.text;
	}

	private void ClearDisplayedSaveFiles()
	{
		PLUIDynamicBasicMenu instance = PLUIDynamicBasicMenu.Instance;
		foreach (DBM_Button dbm_Button in this.DisplayedSaveFiles)
		{
			// Only buttons whose UI root exists are removed from the dynamic menu and destroyed;
			// the others are just dropped from the list below.
			if (dbm_Button != null && dbm_Button.element != null && dbm_Button.element.Root != null)
			{
				instance.RemoveCommand(dbm_Button);
				UnityEngine.Object.Destroy(dbm_Button.element.Root);
			}
		}
		this.DisplayedSaveFiles.Clear();
	}

	private string GetLastPartFileName(string inFileName)
	{
		// Splitting on both separators handles Windows and Unix paths. For example,
		// `cfg/My.bindings` gives `My`. `Replace` removes every `.bindings` occurrence, not only a
		// trailing one.
		string[] array = inFileName.Split(new char[]
		{
			'\\',
			'/'
		});
		if (array.Length > 0)
		{
			return array[array.Length - 1].Replace(".bindings", string.Empty);
		}
		return string.Empty;
	}

	private DBM_Button GetElementForFileName(string inFileName)
	{
		foreach (DBM_Button dbm_Button in this.DisplayedSaveFiles)
		{
			// Matches on the displayed name without extension and returns the first hit, so each
			// file maps to at most one reused button.
			if (dbm_Button != null && dbm_Button.ButtonText == inFileName)
			{
				return dbm_Button;
			}
		}
		return null;
	}

	private void UpdateAllBindingFilenames()
	{
		this.m_AllBindingFilenames.Clear();
		// Only the current working directory is scanned, not subfolders.
		string[] files = Directory.GetFiles(Directory.GetCurrentDirectory());
		for (int i = 0; i < files.Length; i++)
		{
			string[] array = files[i].Split(new char[]
			{
				'.'
			});
			// Compares the text after the last dot, case-sensitively. `Keys.bindings` is kept,
			// while `Keys.Bindings` and `bindings` with no dot are not.
			if (array[array.Length - 1] == "bindings")
			{
				this.m_AllBindingFilenames.Add(Path.GetFileName(files[i]));
			}
		}
	}

	public override void Draw(bool inputEnabled = true)
	{
		PLUIDynamicBasicMenu.Instance.Activate();
		// Fills the field once, on the first frame its `Field` exists, with the stored filename
		// minus directory and extension.
		if (this.SaveGameNameInput.Field != null && !this.setupSaveGameNameInput)
		{
			this.setupSaveGameNameInput = true;
			this.SaveGameNameInput.Field.text = this.GetLastPartFileName(PLXMLOptionsIO.Instance.CurrentOptions.GetStringValue("InputBindingsFilename"));
		}
		int num = 7;
		// Index of the last page. With 15 files, (15-1)/7 = 2, so pages 0–2. With no files, (-1)/7
		// truncates to 0.
		int num2 = (this.m_AllBindingFilenames.Count - 1) / num;
		if (this.Page > num2)
		{
			// Moving past the last page wraps to the first, and the old page's buttons are cleared
			// for rebuilding.
			this.Page = 0;
			this.ClearDisplayedSaveFiles();
		}
		if (this.Page < 0)
		{
			// Moving before the first page wraps to the last.
			this.Page = num2;
			this.ClearDisplayedSaveFiles();
		}
		if (!this.setupSaveGameNameInput)
		{
			return;
		}
		float num3 = 220f;
		int num4 = 0;
		foreach (string text in this.m_AllBindingFilenames)
		{
			// Keeps only entries 7·Page through 7·Page+6. For example, page 1 shows indices 7–13.
			if (num4 >= this.Page * num && num4 < (this.Page + 1) * num)
			{
				string a = this.GetLastPartFileName(text);
				DBM_Button uiElement = this.GetElementForFileName(a);
				if (uiElement == null)
				{
					// A new button is created at the origin and registered with the dynamic menu.
					// It is positioned on a later `Draw`, once found by `GetElementForFileName`
					// with its element built.
					uiElement = new DBM_Button(new Rect(0f, 0f, 550f, 60f), Color.white, a, delegate()
					{
						// The lambda captures `uiElement` after assignment, so a click passes this
						// very button, and its label becomes the input text.
						this.ClickListElement(uiElement);
					}, PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock);
					this.DisplayedSaveFiles.Add(uiElement);
					PLUIDynamicBasicMenu.Instance.AddCommand(uiElement);
				}
				else
				{
					// `element` stays null until the dynamic menu has built the button, so
					// colouring and placement wait for it.
					if (uiElement.element != null)
					{
						if (a == this.SaveGameNameInput.Field.text)
						{
							// The file whose name equals the current input text is highlighted;
							// the others are dimmed to 80% white.
							uiElement.Label.color = PLGlobal.Instance.ClassColors[0];
						}
						else
						{
							uiElement.Label.color = Color.white * 0.8f;
						}
						// Rows start at y = 220 and step down 70 px. For example, the third
						// visible built button sits at y = 80.
						uiElement.element.Root.transform.localPosition = new Vector2(0f, num3);
					}
					num3 -= 70f;
				}
			}
			num4++;
		}
	}
}
