/*
 * Builds a scrolling credits screen. Start lays out every entry once as a CreditsLine whose
 * position is measured in screen heights. Update advances a clamped scroll clock from frame time
 * and the mouse wheel. Draw turns that clock into a vertical offset and shows only the lines near
 * the visible band. Each line creates its UI command on the shared PLUIDynamicBasicMenu the first
 * time it becomes visible and repositions it on every frame after that, and lines that leave view
 * for more than two frames have their commands removed. Music changes as the menu's lifetime
 * passes set thresholds.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class PLCreditsMenu : PLMenu
{
	private string credits;

	private string[] creditLines;

	/// <summary>
	/// Start sets this to the main font, centered alignment and white text; being static, every
	/// instance writes to the same object.
	/// </summary>
	public static GUIStyle CreditsTextStyleNormal = new GUIStyle();

	/// <summary>
	/// Scroll clock in seconds. Start sets it to -5 and Draw treats negative values as 0, so the
	/// list holds still for about five seconds before it moves; Update keeps it between -5 and 420.
	/// </summary>
	private float creditsTime;

	/// <summary>
	/// Entries in the order they were created; Draw walks this twice each frame, once to show
	/// visible lines and once to drop stale commands.
	/// </summary>
	private List<CreditsLine> AllLines = new List<CreditsLine>();

	public override void OnClose()
	{
		base.OnClose();
		// Replaces the credits track that Start began with the title menu ambience.
		PLMusic.Instance.PlayMusic("titlemenu_ui_ambience", false, false);
	}

	public override void Start(PLMainMenu inMainMenu)
	{
		base.Start(inMainMenu);
		borderHeight = 1f;
		borderWidth = 1f;
		MenuTitle = "Credits";
		// Starting below zero keeps the top of the list still for the first few seconds.
		creditsTime = -5f;
		// Running vertical position in screen heights. Each Add places an entry at the current
		// value, and the next increment sets the gap, e.g. 0.05 of the 900-pixel canvas is 45
		// pixels.
		float num = 0f;
		PLMusic.Instance.PlayMusic("mx_colunion_v4", false, false);

		CreditsTextStyleNormal.font = PLGlobal.Instance.MainFont;
		CreditsTextStyleNormal.alignment = TextAnchor.MiddleCenter;
		CreditsTextStyleNormal.normal.textColor = Color.white;

		// If the asset's text comes back empty, its raw bytes are decoded with the platform
		// default encoding instead.
		TextAsset asset = (TextAsset)Resources.Load("alphabacker_names");
		string text = asset.text;
                if (text == string.Empty)
                {
                  text = Encoding.Default.GetString(asset.bytes);
                }
		// One name per newline-separated entry; a trailing newline leaves a final empty entry,
		// which is still laid out as a name.
		string[] array = text.Split('\n');

		AllLines.Add(new CreditsLine_Text("PULSAR: LOST COLONY", new Rect(0.5f, num, 1f, 0.4f), 3.5f));
		num += 0.075f;
		AllLines.Add(new CreditsLine_Text("DEVELOPED BY BRIGHTFERN STUDIO", new Rect(0.5f, num, 1f, 0.4f), 2f));
		num += 0.2f;
		// Left-column lines sit at x 0.25; after the 0.075 and 0.2 steps above, this first heading
		// lands at y 0.275.
		AllLines.Add(new CreditsLine_Text("PROGRAMMING", new Rect(0.25f, num, 0.2f, 0.4f), 1f));
		num += 0.05f;
		AllLines.Add(new CreditsLine_Text("DANIEL HARTWELL", new Rect(0.25f, num, 0.2f, 0.4f), 1.5f));
		num += 0.1f;
		AllLines.Add(new CreditsLine_Text("ART", new Rect(0.25f, num, 0.2f, 0.4f), 1f));
		num += 0.05f;
		AllLines.Add(new CreditsLine_Text("MARTIN HARTWELL", new Rect(0.25f, num, 0.2f, 0.4f), 1.5f));
		num += 0.1f;
		AllLines.Add(new CreditsLine_Text("WRITING", new Rect(0.25f, num, 0.2f, 0.4f), 1f));
		num += 0.05f;
		AllLines.Add(new CreditsLine_Text("CLAIRE OSBORNE", new Rect(0.25f, num, 0.2f, 0.4f), 1.5f));
		num += 0.2f;

		//Right
		num = 0.275f;
		// num was reset to 0.275 just above, so the right column starts level with the left one;
		// the middle block that follows continues from where the right column ends, about 1.075.
		AllLines.Add(new CreditsLine_Text("Sound Design by Bluewave Sound".ToUpper(), new Rect(0.75f, num, 0.2f, 0.4f), 1.5f));
		num += 0.05f;
		// With no size argument the default of 1 applies, so these lines get a 16-point font
		// against 24 for headings sized 1.5.
		AllLines.Add(new CreditsLine_Text("Audio Director: Thomas Avery".ToUpper(), new Rect(0.75f, num, 0.2f, 0.4f)));
		num += 0.05f;
		AllLines.Add(new CreditsLine_Text("Sound Designer: Samuel Pike".ToUpper(), new Rect(0.75f, num, 0.2f, 0.4f)));
		num += 0.05f;
		AllLines.Add(new CreditsLine_Text("Sound Designer: Oliver Grant".ToUpper(), new Rect(0.75f, num, 0.2f, 0.4f)));
		num += 0.05f;
		AllLines.Add(new CreditsLine_Text("Sound Designer: Henry Moss".ToUpper(), new Rect(0.75f, num, 0.2f, 0.4f)));
		num += 0.05f;
		AllLines.Add(new CreditsLine_Text("Audio Production Coordinator:  Peter Holm".ToUpper(), new Rect(0.75f, num, 0.2f, 0.4f)));
		num += 0.1f;
		AllLines.Add(new CreditsLine_Text("ORIGINAL MUSIC BY", new Rect(0.75f, num, 0.2f, 0.4f), 1.5f));
		num += 0.05f;
		AllLines.Add(new CreditsLine_Text("Nathan Cole", new Rect(0.75f, num, 0.2f, 0.4f)));
		num += 0.05f;
		AllLines.Add(new CreditsLine_Text("Ryan Fisher", new Rect(0.75f, num, 0.2f, 0.4f)));
		num += 0.35f;

		//Middle
		AllLines.Add(new CreditsLine_Text("SPECIAL THANKS", new Rect(0.5f, num, 0.2f, 0.4f), 1.5f));
		num += 0.05f;
		AllLines.Add(new CreditsLine_Text("starfarer42", new Rect(0.5f, num, 0.2f, 0.4f)));
		num += 0.05f;
		AllLines.Add(new CreditsLine_Text("Our friends and family for supporting us", new Rect(0.5f, num, 0.2f, 0.4f)));
		num += 0.05f;
		AllLines.Add(new CreditsLine_Text("Everyone who has submitted a bug report or feedback", new Rect(0.5f, num, 0.2f, 0.4f)));
		num += 0.25f;
		AllLines.Add(new CreditsLine_Text("THANKS TO OUR KICKSTARTER BACKERS FOR MAKING THIS GAME POSSIBLE!", new Rect(0.5f, num, 0.2f, 0.4f), 1.5f));
		num += 0.2f;

		num += 0.1f;
		AllLines.Add(new CreditsLine_Text("SCENARIO DESIGNERS", new Rect(0.5f, num, 0.2f, 0.4f), 1.5f));
		num += 0.07f;
		// Backer-name lines shrink long text; see CreditsLine_BackerName.
		AllLines.Add(new CreditsLine_BackerName("Kevin Brandt", new Rect(0.5f, num, 0.2f, 0.4f)));
		num += 0.05f;
		AllLines.Add(new CreditsLine_BackerName("Luke and Adam Warren", new Rect(0.5f, num, 0.2f, 0.4f)));
		num += 0.05f;

		num += 0.1f;
		AllLines.Add(new CreditsLine_Text("UNIFORMED OFFICERS", new Rect(0.5f, num, 0.2f, 0.4f), 1.5f));
		num += 0.07f;
		AllLines.Add(new CreditsLine_BackerName("Paul Denton", new Rect(0.5f, num, 0.2f, 0.4f)));
		num += 0.05f;
		AllLines.Add(new CreditsLine_BackerName("Eric Lowe", new Rect(0.5f, num, 0.2f, 0.4f)));
		num += 0.05f;
		AllLines.Add(new CreditsLine_BackerName("Simon Archer", new Rect(0.5f, num, 0.2f, 0.4f)));
		num += 0.05f;
		AllLines.Add(new CreditsLine_BackerName("Lars Eklund", new Rect(0.5f, num, 0.2f, 0.4f)));
		num += 0.05f;
		AllLines.Add(new CreditsLine_BackerName("Victor Dale Hughes", new Rect(0.5f, num, 0.2f, 0.4f)));
		num += 0.05f;
		
		num += 0.1f;
		AllLines.Add(new CreditsLine_Text("KICKSTARTER ALPHA TESTERS", new Rect(0.5f, num, 0.2f, 0.4f), 1.5f));
		num += 0.1f;

		//names
		int i;
		// Names go three to a row at x 0.2, 0.5 and 0.8, one row per 0.05. The length checks keep
		// the last row inside the array; for example, 7 names give rows of 3, 3 and 1 and move num
		// down by 0.15.
		for(i = 0; i < array.Length; i += 3)
		{
			AllLines.Add(new CreditsLine_BackerName(array[i], new Rect(0.2f, num, 0.2f, 0.4f)));

			if (array.Length > i + 1)
			{
				AllLines.Add(new CreditsLine_BackerName(array[i+1], new Rect(0.5f, num, 0.2f, 0.4f)));
			}

			if (array.Length > i +2)
			{
				AllLines.Add(new CreditsLine_BackerName(array[i+2], new Rect(0.8f, num, 0.2f, 0.4f)));
			}

			num += 0.05f;
		}
		//END

		TextAsset asset2 = (TextAsset)Resources.Load("backer_names");
		// Second name list, read with the same empty-text fallback and laid out in the same three
		// columns.
		string text2 = asset2.text;
                if (text2 == string.Empty)
                {
                  text2 = Encoding.Default.GetString(asset2.bytes);
                }
		string[] array2 = text2.Split('\n');

		num += 0.1f;
		AllLines.Add(new CreditsLine_Text("KICKSTARTER BACKERS", new Rect(0.5f, num, 0.2f, 0.4f), 1.5f));
		num += 0.1f;

		//names
		for(i = 0; i < array2.Length; i += 3)
		{
			AllLines.Add(new CreditsLine_BackerName(array2[i], new Rect(0.2f, num, 0.2f, 0.4f)));

			if (array2.Length > i + 1)
			{
				AllLines.Add(new CreditsLine_BackerName(array2[i+1], new Rect(0.5f, num, 0.2f, 0.4f)));
			}

			if (array2.Length > i +2)
			{
				AllLines.Add(new CreditsLine_BackerName(array2[i+2], new Rect(0.8f, num, 0.2f, 0.4f)));
			}

			num += 0.05f;
		}
		//END



		TextAsset asset3 = (TextAsset)Resources.Load("supporter_names");
		string text3 = asset3.text;
                if (text3 == string.Empty)
                {
                  text3 = Encoding.Default.GetString(asset3.bytes);
                }
		string[] array3 = text3.Split('\n');

		num += 0.1f;
		AllLines.Add(new CreditsLine_Text("KICKSTARTER SUPPORTERS", new Rect(0.5f, num, 0.2f, 0.4f), 1.5f));
		num += 0.1f;

		//names
		for(i = 0; i < array3.Length; i += 3)
		{
			AllLines.Add(new CreditsLine_BackerName(array3[i], new Rect(0.2f, num, 0.2f, 0.4f)));

			if (array3.Length > i + 1)
			{
				AllLines.Add(new CreditsLine_BackerName(array3[i+1], new Rect(0.5f, num, 0.2f, 0.4f)));
			}

			if (array3.Length > i +2)
			{
				AllLines.Add(new CreditsLine_BackerName(array3[i+2], new Rect(0.8f, num, 0.2f, 0.4f)));
			}

			num += 0.05f;
		}

		num += 0.4f;
		AllLines.Add(new CreditsLine_Text("Contact us if you backed us and your name does not appear!", new Rect(0.5f, num, 0.2f, 0.4f), 1.5f));
		//END

		num += 0.2f;
		num += 0.4f;
		// CreditsLine_Image scales the sprite so that its longer side matches this rect's height.
		AllLines.Add(new CreditsLine_Image(Resources.Load<Sprite>("Powered_By_Teamspeak"), new Rect(0.5f, num, 0.1f, 0.1f)));
		num += 0.1f;
		AllLines.Add(new CreditsLine_Text("Powered by Teamspeak", new Rect(0.5f, num, 0.2f, 0.1f), 1.5f));

		num += 0.4f;
		AllLines.Add(new CreditsLine_Image(Resources.Load<Sprite>("POWEREDBY_WWISE_LOGO_REV_Med_PNG"), new Rect(0.5f, num, 0.2f, 0.2f)));
		num += 0.1f;
		AllLines.Add(new CreditsLine_Text("Powered by Wwise © 2006 – 2015* Audiokinetic Inc. All rights reserved.", new Rect(0.5f, num, 1f, 0.4f), 1.5f));

		num += 0.6f;
		AllLines.Add(new CreditsLine_Text("Copyright 2016 Brightfern Studio", new Rect(0.5f, num, 0.2f, 0.4f), 1.5f));
		num += 0.2f;
		AllLines.Add(new CreditsLine_Image(Resources.Load<Sprite>("Leafy_Logo"), new Rect(0.5f, num, 0.2f, 0.2f)));
		num += 0.33f;

	}

	public override void OnEnter()
	{
		base.OnEnter();
		// Clears any commands already on the shared dynamic menu before adding the Back button,
		// which calls CloseMenu.
		PLUIDynamicBasicMenu.Instance.Enter();
		PLUIDynamicBasicMenu.Instance.ClearCommands();
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(-380f - 240f, 400f, 120f, 50f), Color.white, "Back", new ButtonClick(CloseMenu), PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
	}

	private int musicIndex;
	public override void Update()
	{
		base.Update();
		// The clock advances with frame time. The wheel axis is negated so one direction rewinds
		// and the other skips ahead. The clamp caps the clock at 420, which is 42 screen heights
		// of scroll.
		creditsTime += Time.deltaTime;
		creditsTime += PLInput.Instance.GetAxis(PLInput.EInputActionName.mouse_scrollwheel) * -1f;
		creditsTime = Mathf.Clamp(creditsTime, -5f, 420f);

		// musicIndex makes each switch happen once: the first after 160 seconds of lifetime, the
		// second after 350. The else-if keeps both from firing in the same frame.
		if(musicIndex == 0 && lifetime > 160)
		{
			musicIndex = 1;
			PLMusic.Instance.PlayMusic("mx_wd_corp_v3", false, false);
		}
		else if(musicIndex == 1 && lifetime > 350)
		{
			musicIndex = 2;
			PLMusic.Instance.PlayMusic("mx_AllGent_Heist", false, false);
		}


	}

	/// <summary>
	/// DrawRect.x is a fraction of the width, where 0.5 maps to 0. DrawRect.y is the line's
	/// position within the whole list in screen heights, and the size is given as fractions of the
	/// canvas. Command stays null until the line is first visible, and LastProcessedFrame records
	/// the last frame Draw showed it.
	/// </summary>
	private class CreditsLine
	{
		public DBM_Command Command = null;
		public Rect DrawRect;
		public int LastProcessedFrame = 0;

		public virtual void Draw(float inYOffset, float width, float height)
		{
		}
	}

	private class CreditsLine_Text : CreditsLine
	{
		protected string Text = "";

		/// <summary>
		/// Multiplies a 16-point base font, so a size of 1.5 gives 24.
		/// </summary>
		protected float Size = 1f;

		public CreditsLine_Text(string inText, Rect inRect, float inSize = 1f)
		{
			DrawRect = inRect;
			Text = inText;
			Size = inSize;
		}

		private float ScreenSizeMultiplier()
		{
			return 1f;
		}

		public override void Draw(float inYOffset, float width, float height)
		{
			if (Command == null)
			{
				// The size handed to the constructor is cast to int, but FontSize overwrites it
				// just below on the same call.
				Command = new DBM_Text(new Rect((DrawRect.x - 0.5f) * width, (1f - (DrawRect.y - inYOffset + 0.5f)) * height, DrawRect.width * width, DrawRect.height * height), Color.white, Text, (int)Size, TextAnchor.MiddleCenter, false);
				PLUIDynamicBasicMenu.Instance.AddCommand(Command);
			}
			DBM_Text e = Command as DBM_Text;
			e.FontSize = Mathf.RoundToInt(16f * Size * ScreenSizeMultiplier());
			// Recomputed every frame: x is (x - 0.5) * width and y is (0.5 - y + offset) * height.
			// A line at y 1.0 with offset 1.0 and height 900 lands at 450, and it moves up as the
			// offset grows.
			e.Rect = new Rect((DrawRect.x - 0.5f) * width, (1f - (DrawRect.y - inYOffset + 0.5f)) * height, DrawRect.width * width, DrawRect.height * height);
			if (e.Element_Label != null)
			{
				// Scrolling text is not a raycast target, so it does not catch pointer events; the
				// label's local position is set directly from the computed rect.
				e.Element_Label.raycastTarget = false;
				e.Element_Label.rectTransform.localPosition = new Vector3(e.Rect.position.x, e.Rect.position.y, 0f);
			}
		}
	}

	private class CreditsLine_BackerName : CreditsLine_Text
	{
		public CreditsLine_BackerName(string inText, Rect inRect, float inSize = 1f):
			base(inText, inRect, inSize)
		{
			// Scales the size by 30 divided by the character count, clamped to 0.3–1. A
			// 60-character name gives 0.5 (an 8-point font), 120 or more characters stop at 0.3,
			// and an empty name gives 30/0, infinity, which clamps to 1.
			Size *= Mathf.Clamp(30f / Text.Length, 0.3f, 1f);
		}
	}

	private class CreditsLine_Image : CreditsLine
	{
		private Sprite Image;

		public CreditsLine_Image(Sprite inImage, Rect inRect)
		{
			Image = inImage;
			DrawRect = inRect;
		}

		public override void Draw(float inYOffset, float width, float height)
		{
			if (Command == null)
			{
				Command = new DBM_Image(new Rect((DrawRect.x - 0.5f) * width, (1f - (DrawRect.y - inYOffset + 0.5f)) * height, DrawRect.width * width, DrawRect.height * height), Color.white, Image, UnityEngine.UI.Image.Type.Simple);
				PLUIDynamicBasicMenu.Instance.AddCommand(Command);
			}
			DBM_Image e = Command as DBM_Image;
			Command.Rect = new Rect((DrawRect.x - 0.5f) * width, (1f - (DrawRect.y - inYOffset + 0.5f)) * height, DrawRect.width * width, DrawRect.height * height);
			if (e.Element_Image != null)
			{
				// The scale makes the sprite's longer side equal the rect height while keeping its
				// aspect ratio. A 180-pixel rect (0.2 of 900) with a 400×100 sprite gives 0.45, so
				// the image is 180×45.
				float num = Command.Rect.height / Mathf.Max(Image.rect.width, Image.rect.height);
				e.Element_Image.rectTransform.localPosition = new Vector3(Command.Rect.position.x, Command.Rect.position.y, 0f);
				e.Element_Image.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Image.rect.width * num);
				e.Element_Image.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Image.rect.height * num);
			}
		}
	}

	public void CloseMenu()
	{
		MainMenu.CloseActiveMenu();
	}

	public override void Draw(bool inputEnabled = true)
	{
		PLUIDynamicBasicMenu.Instance.Activate();
		// Fixed canvas of 1450×900; every line rect is scaled from these values.
		width = 1450f;
		height = 900f;

		BorderRect = new Rect(-width * 0.5f, -height * 0.5f + PosOffset.y, width, height);
		// Offset in screen heights: ten seconds of clock scroll one full screen, and negative
		// clock values count as 0.
		float num = Mathf.Clamp(creditsTime, 0f, float.MaxValue) * 0.1f;
		foreach (CreditsLine aLine in AllLines)
		{
			float num2 = (aLine.DrawRect.y - num) * height;
			// A line is shown while (y - offset) lies between -h and 1 + h, where h is its rect
			// height. With h at 0.4 that range is -0.4 to 1.4, so commands exist a little before a
			// line enters view.
			if (!(num2 - aLine.DrawRect.height * height > height) && !(num2 < -aLine.DrawRect.height * height))
			{
				aLine.LastProcessedFrame = Time.frameCount;
				aLine.Draw(num, width, height);
			}
		}
		foreach (CreditsLine aLine2 in AllLines)
		{
			// Commands of lines that have not been shown for more than two frames are removed and
			// nulled, so they are rebuilt if the lines scroll back in, for example after a wheel
			// rewind.
			if (aLine2.Command != null && Time.frameCount - aLine2.LastProcessedFrame > 2)
			{
				PLUIDynamicBasicMenu.Instance.RemoveCommand(aLine2.Command);
				aLine2.Command = null;
			}
		}
	}
}
