/*
 * Builds and draws the in-game manual: a column of category buttons on the left and a scrollable
 * strip of image pages for the selected category. Start sorts each sprite array from PLGlobal by
 * name and wraps every sprite in a PLManualImage tagged with its category, all in one flat list.
 * Draw lazily creates one button per category, lays out only the pages of the current category,
 * and clamps the scroll offset to their total height. Buttons owned by pages that have not been
 * drawn for a few frames are removed from the shared dynamic menu, so only pages near the view
 * keep live UI.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class PLManualMenu : PLMenu
{
	public override void Start(PLMainMenu inMainMenu)
	{
		// The base call must come first so MainMenu is set before any button handler here calls
		// CloseActiveMenu.
		base.Start(inMainMenu);
		MenuTitle = "Game Manual";
		// The text style is static, so every manual object reads the same font, alignment, colour
		// and wrap settings set here.
		PLManualMenu.ManualTextStyleNormal.font = PLGlobal.Instance.MainFont;
		PLManualMenu.ManualTextStyleNormal.alignment = TextAnchor.UpperLeft;
		PLManualMenu.ManualTextStyleNormal.normal.textColor = Color.white;
		PLManualMenu.ManualTextStyleNormal.wordWrap = true;
		XmlDocument xmlDoc = new XmlDocument();
		TextAsset textAsset = Resources.Load("manual") as TextAsset;
		if (textAsset != null)
		{
			if (textAsset.text != string.Empty)
			{
				xmlDoc.LoadXml(textAsset.text);
			}
			else
			{
				string xml = System.Text.Encoding.Default.GetString(textAsset.bytes);
				xmlDoc.LoadXml(xml);
			}
		}
		// Sorting by sprite name fixes page order within each category, so assets are meant to be
		// named in reading order.
		Array.Sort<Sprite>(PLGlobal.Instance.ManualPages_Images_Intro, (Sprite a, Sprite b) => a.name.CompareTo(b.name));
		Array.Sort<Sprite>(PLGlobal.Instance.ManualPages_Images_Captain, (Sprite a, Sprite b) => a.name.CompareTo(b.name));
		Array.Sort<Sprite>(PLGlobal.Instance.ManualPages_Images_Pilot, (Sprite a, Sprite b) => a.name.CompareTo(b.name));
		Array.Sort<Sprite>(PLGlobal.Instance.ManualPages_Images_Scientist, (Sprite a, Sprite b) => a.name.CompareTo(b.name));
		Array.Sort<Sprite>(PLGlobal.Instance.ManualPages_Images_Weapons, (Sprite a, Sprite b) => a.name.CompareTo(b.name));
		Array.Sort<Sprite>(PLGlobal.Instance.ManualPages_Images_Engineer, (Sprite a, Sprite b) => a.name.CompareTo(b.name));
		Array.Sort<Sprite>(PLGlobal.Instance.ManualPages_Images_Galaxy, (Sprite a, Sprite b) => a.name.CompareTo(b.name));
		// Categories are added in button order, and each category's pages are appended right after
		// it, so ManualObjs holds the pages grouped by category in this same order.
		PLManualCategory introCategory = new PLManualCategory("Intro");
		this.ManualCategorys.Add(introCategory);
		for (int i = 0; i < PLGlobal.Instance.ManualPages_Images_Intro.Length; i++)
		{
			// Every image gets a fixed scale of 1, so its height comes from the sprite and not
			// from a per-page setting.
			this.ManualObjs.Add(new PLManualImage(PLGlobal.Instance.ManualPages_Images_Intro[i], introCategory, 1f));
		}
		PLManualCategory captainCategory = new PLManualCategory("Captain");
		this.ManualCategorys.Add(captainCategory);
		for (int j = 0; j < PLGlobal.Instance.ManualPages_Images_Captain.Length; j++)
		{
			this.ManualObjs.Add(new PLManualImage(PLGlobal.Instance.ManualPages_Images_Captain[j], captainCategory, 1f));
		}
		PLManualCategory pilotCategory = new PLManualCategory("Pilot");
		this.ManualCategorys.Add(pilotCategory);
		for (int k = 0; k < PLGlobal.Instance.ManualPages_Images_Pilot.Length; k++)
		{
			this.ManualObjs.Add(new PLManualImage(PLGlobal.Instance.ManualPages_Images_Pilot[k], pilotCategory, 1f));
		}
		PLManualCategory scientistCategory = new PLManualCategory("Scientist");
		this.ManualCategorys.Add(scientistCategory);
		for (int l = 0; l < PLGlobal.Instance.ManualPages_Images_Scientist.Length; l++)
		{
			this.ManualObjs.Add(new PLManualImage(PLGlobal.Instance.ManualPages_Images_Scientist[l], scientistCategory, 1f));
		}
		PLManualCategory weaponsCategory = new PLManualCategory("Weapons Spec.");
		this.ManualCategorys.Add(weaponsCategory);
		for (int m = 0; m < PLGlobal.Instance.ManualPages_Images_Weapons.Length; m++)
		{
			this.ManualObjs.Add(new PLManualImage(PLGlobal.Instance.ManualPages_Images_Weapons[m], weaponsCategory, 1f));
		}
		PLManualCategory engineerCategory = new PLManualCategory("Engineer");
		this.ManualCategorys.Add(engineerCategory);
		for (int n = 0; n < PLGlobal.Instance.ManualPages_Images_Engineer.Length; n++)
		{
			this.ManualObjs.Add(new PLManualImage(PLGlobal.Instance.ManualPages_Images_Engineer[n], engineerCategory, 1f));
		}
		PLManualCategory galaxyCategory = new PLManualCategory("Galaxy Info");
		this.ManualCategorys.Add(galaxyCategory);
		for (int index = 0; index < PLGlobal.Instance.ManualPages_Images_Galaxy.Length; index++)
		{
			this.ManualObjs.Add(new PLManualImage(PLGlobal.Instance.ManualPages_Images_Galaxy[index], galaxyCategory, 1f));
		}
	}

	public override void OnEnter()
	{
		base.OnEnter();
		// Enter and ClearCommands reset the shared dynamic menu before the fixed navigation
		// buttons are added; category buttons are added later, from Draw.
		PLUIDynamicBasicMenu.Instance.Enter();
		PLUIDynamicBasicMenu.Instance.ClearCommands();
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(-700f, 400f, 270f, 60f), Color.red, "Back", new ButtonClick(this.CloseMenu), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(-700f, -230f, 270f, 60f), Color.red, "Scroll Up", new ButtonClick(this.ScrollUp), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(-700f, -300f, 270f, 60f), Color.red, "Scroll Down", new ButtonClick(this.ScrollDown), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
	}

	/// <summary>
	/// A lower scroll value pushes pages further down the layout, because Draw places each page at
	/// y + 400 - m_ScrollPosition.
	/// </summary>
	public void ScrollDown()
	{
		this.m_ScrollPosition -= 500f;
	}

	public void ScrollUp()
	{
		this.m_ScrollPosition += 500f;
	}

	public void CloseMenu()
	{
		this.MainMenu.CloseActiveMenu();
	}

	public void ClickCategory(PLManualCategory category)
	{
		// Resetting scroll to 0 shows the newly chosen category from its first page.
		this.CurrentCategory = category;
		this.m_ScrollPosition = 0f;
	}

	public override void Draw(bool inputEnabled = true)
	{
		PLUIDynamicBasicMenu.Instance.Activate();
		// Until a category is clicked, the first category added in Start is shown.
		if (this.CurrentCategory == null && this.ManualCategorys.Count > 0)
		{
			this.CurrentCategory = this.ManualCategorys[0];
		}
		// Category buttons start 300 above BorderRect.y and step 55 apart (50 tall plus a 5 gap):
		// 300, 245, 190 and so on.
		float y = 300f;
		int categoryIndex = 0;
		foreach (PLManualCategory category in this.ManualCategorys)
		{
			if (this.CurrentCategory == category)
			{
				GUI.color = Color.white;
			}
			else
			{
				GUI.color = Color.grey;
			}
			// Each button is built once and kept on the category, so later frames do not add
			// duplicates to the dynamic menu.
			if (category.Command == null)
			{
				category.Command = new DBM_Button(new Rect(-700f, this.BorderRect.y + y, 270f, 50f), Color.white, category.Name, delegate()
				{
					// The lambda captures the foreach variable, so each button selects its own
					// category.
					this.ClickCategory(category);
				}, PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock);
				PLUIDynamicBasicMenu.Instance.AddCommand(category.Command);
			}
			y -= 55f;
			categoryIndex++;
		}
		float categoryListBottom = y;
		// The mouse wheel moves 20 units per axis step, much finer than the 500-unit jumps of the
		// scroll buttons.
		this.m_ScrollPosition += PLInput.Instance.GetAxis(PLInput.EInputActionName.mouse_scrollwheel) * 20f;
		y = 0f;
		foreach (PLManualObject manualObject in this.ManualObjs)
		{
			// y is the running layout offset of the current category, starting at 0 and falling by
			// each page's height.
			float objectY = y + 400f - this.m_ScrollPosition;
			if (manualObject.Category == this.CurrentCategory)
			{
				// Only pages inside this band are drawn and stamped with the current frame; pages
				// outside it still advance y so the layout keeps its full height.
				if (objectY > -1500f && objectY < 2000f)
				{
					manualObject.LastProcessedFrame = Time.frameCount;
					manualObject.Draw(new Rect(this.BorderRect.x, objectY, 892f, 100f));
				}
				// Pages of other categories do not advance y, so the current category always lays
				// out from the top.
				y -= manualObject.Height;
			}
		}
		foreach (PLManualObject staleObject in this.ManualObjs)
		{
			// A page whose command has not been drawn for more than 2 frames, because it scrolled
			// out of the band or belongs to another category, has its command removed.
			if (staleObject.Command != null && Time.frameCount - staleObject.LastProcessedFrame > 2)
			{
				PLUIDynamicBasicMenu.Instance.RemoveCommand(staleObject.Command);
				staleObject.Command = null;
			}
		}
		// y is now minus the summed heights, so scrolling runs from 0 down to 600 above that; with
		// three pages of 1000 each, y = -3000 and the scroll range is [-2400, 0].
		this.m_ScrollPosition = Mathf.Clamp(this.m_ScrollPosition, y + 600f, 0f);
		this.m_ControlsContentRect = this.BorderRect;
		this.m_ControlsContentRect.width = this.BorderRect.width - 50f;
		this.m_ControlsContentRect.height = y - this.BorderRect.y;
	}

	/// <summary>
	/// Scroll offset in layout units; it is kept in range only at the end of each Draw.
	/// </summary>
	private float m_ScrollPosition;

	/// <summary>
	/// Static, so it is shared by every manual menu and set again by each Start.
	/// </summary>
	public static GUIStyle ManualTextStyleNormal = new GUIStyle();

	private Rect m_ControlsContentRect;

	/// <summary>
	/// Every page of every category, grouped by category in the order Start created them.
	/// </summary>
	private List<PLManualObject> ManualObjs = new List<PLManualObject>();

	private List<PLManualCategory> ManualCategorys = new List<PLManualCategory>();

	/// <summary>
	/// Null until the first Draw or a category click.
	/// </summary>
	private PLManualCategory CurrentCategory;
}
