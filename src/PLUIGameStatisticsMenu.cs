/*
 * Shows cumulative game statistics as a 3-by-2 grid of text blocks on the shared
 * PLUIDynamicBasicMenu instance. OnEnter clears that menu's commands and adds a background, six
 * pairs of text elements and a Back button. Update then rebuilds every pair's text from
 * PLGameProgressManager.Instance each frame and copies it into each label once the label exists.
 * Draw only activates the shared menu. Update dereferences the text fields that OnEnter creates,
 * so OnEnter has to run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class PLUIGameStatisticsMenu : PLMenu
{
	/// <summary>
	/// Each block is a pair: this left field holds a heading and row labels, and the matching
	/// _Right field holds the numbers in the same rectangle.
	/// </summary>
	private DBM_Text JumpsCompleted;

	private DBM_Text LevelsEarned;

	private DBM_Text Deaths;

	private DBM_Text Damage;

	private DBM_Text Credits;

	private DBM_Text Misc;

	private DBM_Text JumpsCompleted_Right;

	private DBM_Text LevelsEarned_Right;

	private DBM_Text Deaths_Right;

	private DBM_Text Damage_Right;

	private DBM_Text Credits_Right;

	private DBM_Text Misc_Right;

	/// <summary>
	/// Border values are assigned after base.Start, so they replace anything the base call leaves
	/// in these fields.
	/// </summary>
	public override void Start(PLMainMenu inMainMenu)
	{
		base.Start(inMainMenu);
		this.borderWidth = 0.6f;
		this.borderHeight = 0.4f;
		this.borderMinWidth = 580f;
		this.borderMinHeight = 340f;
	}

	public override void OnEnter()
	{
		base.OnEnter();
		PLUIDynamicBasicMenu.Instance.Enter();
		// Clearing first means the background, the twelve text elements and the button added below
		// are the only commands in the shared menu's list.
		PLUIDynamicBasicMenu.Instance.ClearCommands();
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Image(new Rect(new Vector2(0f, 0f), new Vector2(1400f, 900f)), Color.black, PLUIDynamicBasicMenu.Instance.TabMenuFill, Image.Type.Sliced));
		// All text boxes are num (320) wide and 390 tall. Centres at x -400/0/400 and y 230/-230
		// give a top row of jumps, levels and deaths, and a bottom row of credits, misc and
		// damage.
		float num = 320f;
		// Label column colour is Color.white * 0.8f, which scales all four channels to (0.8, 0.8,
		// 0.8, 0.8), dimming and slightly fading the labels against the full-white values.
		JumpsCompleted = new DBM_Text(new Rect(new Vector2(-400f, 230f), new Vector2(num, 390f)), Color.white * 0.8f, string.Empty, 20, TextAnchor.UpperLeft, false);
		PLUIDynamicBasicMenu.Instance.AddCommand(JumpsCompleted);
		// Same rect as the label column but anchored UpperRight, so each value sits on the same
		// line as its label, flush to the box's right edge.
		JumpsCompleted_Right = new DBM_Text(new Rect(new Vector2(-400f, 230f), new Vector2(num, 390f)), Color.white, string.Empty, 20, TextAnchor.UpperRight, false);
		PLUIDynamicBasicMenu.Instance.AddCommand(JumpsCompleted_Right);
		LevelsEarned = new DBM_Text(new Rect(new Vector2(0f, 230f), new Vector2(num, 390f)), Color.white * 0.8f, string.Empty, 20, TextAnchor.UpperLeft, false);
		PLUIDynamicBasicMenu.Instance.AddCommand(LevelsEarned);
		LevelsEarned_Right = new DBM_Text(new Rect(new Vector2(0f, 230f), new Vector2(num, 390f)), Color.white, string.Empty, 20, TextAnchor.UpperRight, false);
		PLUIDynamicBasicMenu.Instance.AddCommand(LevelsEarned_Right);
		Deaths = new DBM_Text(new Rect(new Vector2(400f, 230f), new Vector2(num, 390f)), Color.white * 0.8f, string.Empty, 20, TextAnchor.UpperLeft, false);
		PLUIDynamicBasicMenu.Instance.AddCommand(Deaths);
		Deaths_Right = new DBM_Text(new Rect(new Vector2(400f, 230f), new Vector2(num, 390f)), Color.white, string.Empty, 20, TextAnchor.UpperRight, false);
		PLUIDynamicBasicMenu.Instance.AddCommand(Deaths_Right);
		Damage = new DBM_Text(new Rect(new Vector2(400f, -230f), new Vector2(num, 390f)), Color.white * 0.8f, string.Empty, 20, TextAnchor.UpperLeft, false);
		PLUIDynamicBasicMenu.Instance.AddCommand(Damage);
		Damage_Right = new DBM_Text(new Rect(new Vector2(400f, -230f), new Vector2(num, 390f)), Color.white, string.Empty, 20, TextAnchor.UpperRight, false);
		PLUIDynamicBasicMenu.Instance.AddCommand(Damage_Right);
		Credits = new DBM_Text(new Rect(new Vector2(-400f, -230f), new Vector2(num, 390f)), Color.white * 0.8f, string.Empty, 20, TextAnchor.UpperLeft, false);
		PLUIDynamicBasicMenu.Instance.AddCommand(Credits);
		Credits_Right = new DBM_Text(new Rect(new Vector2(-400f, -230f), new Vector2(num, 390f)), Color.white, string.Empty, 20, TextAnchor.UpperRight, false);
		PLUIDynamicBasicMenu.Instance.AddCommand(Credits_Right);
		Misc = new DBM_Text(new Rect(new Vector2(0f, -230f), new Vector2(num, 390f)), Color.white * 0.8f, string.Empty, 20, TextAnchor.UpperLeft, false);
		PLUIDynamicBasicMenu.Instance.AddCommand(Misc);
		Misc_Right = new DBM_Text(new Rect(new Vector2(0f, -230f), new Vector2(num, 390f)), Color.white, string.Empty, 20, TextAnchor.UpperRight, false);
		PLUIDynamicBasicMenu.Instance.AddCommand(Misc_Right);
		// Rect(x, y, width, height) places a 200-by-50 Back button at (-460, 480), and it calls
		// CloseMenu when clicked.
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Button(new Rect(-460f, 480f, 200f, 50f), Color.white, "Back", CloseMenu, PLUIDynamicBasicMenu.Instance.DefaultButtonColorBlock));
	}

	private void CloseMenu()
	{
		MainMenu.CloseActiveMenu();
	}

	public override void Update()
	{
		base.Update();
		// Content is rebuilt every frame, so the numbers follow the progress manager live. The
		// heading's rich-text colour tag keeps it full white inside the dimmed column.
		JumpsCompleted.Content = "<color=#ffffffff>JUMPS COMPLETED</color>\nCaptain: \nPilot: \nScientist: \nWeapons Spec.: \nEngineer: \n\nTotal: ";
		// The leading "\n" skips the heading line, and the "\n\n" matches the blank line before
		// Total, so each value lines up with its label. Indices 0–4 follow the label order Captain
		// through Engineer. With "N0", 12345 shows as "12,345" under a comma-grouping culture,
		// with no decimals.
		JumpsCompleted_Right.Content = "\n" + PLGameProgressManager.Instance.JumpsCompletedPerClass[0].ToString("N0") + "\n" + PLGameProgressManager.Instance.JumpsCompletedPerClass[1].ToString("N0") + "\n" + PLGameProgressManager.Instance.JumpsCompletedPerClass[2].ToString("N0") + "\n" + PLGameProgressManager.Instance.JumpsCompletedPerClass[3].ToString("N0") + "\n" + PLGameProgressManager.Instance.JumpsCompletedPerClass[4].ToString("N0") + "\n\n" + PLGameProgressManager.Instance.JumpsCompleted.ToString("N0");
		LevelsEarned.Content = "<color=#ffffffff>LEVELS EARNED</color>\nCaptain: \nPilot: \nScientist: \nWeapons Spec.: \nEngineer: \n\nCU: \nAOG: \nWD: \nFB: \n\nTotal: ";
		// Both strings have 13 lines: heading, five class rows, a blank, four faction rows
		// (indices 0–3 for the four faction labels), a blank and Total. Adding or removing a row
		// needs the same change on both sides.
		LevelsEarned_Right.Content = "\n" + PLGameProgressManager.Instance.LevelsEarnedPerClass[0].ToString("N0") + "\n" + PLGameProgressManager.Instance.LevelsEarnedPerClass[1].ToString("N0") + "\n" + PLGameProgressManager.Instance.LevelsEarnedPerClass[2].ToString("N0") + "\n" + PLGameProgressManager.Instance.LevelsEarnedPerClass[3].ToString("N0") + "\n" + PLGameProgressManager.Instance.LevelsEarnedPerClass[4].ToString("N0") + "\n\n" + PLGameProgressManager.Instance.LevelsEarnedPerFaction[0].ToString("N0") + "\n" + PLGameProgressManager.Instance.LevelsEarnedPerFaction[1].ToString("N0") + "\n" + PLGameProgressManager.Instance.LevelsEarnedPerFaction[2].ToString("N0") + "\n" + PLGameProgressManager.Instance.LevelsEarnedPerFaction[3].ToString("N0") + "\n\n" + PLGameProgressManager.Instance.LevelsEarned.ToString("N0");
		// Both columns end with a trailing newline, which keeps their line counts equal.
		Deaths.Content = "<color=#ffffffff>DEATH COUNT</color>\nPawn Deaths: \nCrew Deaths: \n";
		Deaths_Right.Content = "\n" + PLGameProgressManager.Instance.PawnDeathsTotal.ToString("N0") + "\n" + PLGameProgressManager.Instance.CrewDeathsTotal.ToString("N0") + "\n";
		Damage.Content = "<color=#ffffffff>DAMAGE</color>\nPawn Damage Dealt: \nPawn Damage Taken: \nShip Damage Dealt: \nShip Damage Taken: ";
		Damage_Right.Content = "\n" + PLGameProgressManager.Instance.DamageDealt_Pawn.ToString("N0") + "\n" + PLGameProgressManager.Instance.DamageTaken_Pawn.ToString("N0") + "\n" + PLGameProgressManager.Instance.DamageDealt_Ship.ToString("N0") + "\n" + PLGameProgressManager.Instance.DamageTaken_Ship.ToString("N0");
		Misc.Content = "<color=#ffffffff>MISC</color>\nSystem Dmg Fixed: \nFootsteps Taken: \nEnemy Ships Destroyed: \nMissions Completed: \nShots Fired: \nBiscuits Sold: \nTalents Unlocked: \nBlind Jumps Completed: \nSectors Visited: \nMax Crew Level Reached: \nMax Chaos Level Reached: ";
		// These two values go through Mathf.RoundToInt before formatting. For example, 1234.6
		// becomes 1235 and shows as "1,235". An exact .5 rounds to the even neighbour, so 2.5
		// becomes 2.
		Misc_Right.Content = "\n" + Mathf.RoundToInt(PLGameProgressManager.Instance.SystemHealthHealed).ToString("N0") + "\n" + PLGameProgressManager.Instance.FootstepsTaken.ToString("N0") + "\n" + PLGameProgressManager.Instance.EnemyShipsDestroyed.ToString("N0") + "\n" + PLGameProgressManager.Instance.MissionsCompleted.ToString("N0") + "\n" + PLGameProgressManager.Instance.ShotsFired.ToString("N0") + "\n" + PLGameProgressManager.Instance.BiscuitsSoldIndividualTotal.ToString("N0") + "\n" + PLGameProgressManager.Instance.TalentsUnlocked.ToString("N0") + "\n" + PLGameProgressManager.Instance.BlindJumpsCompleted.ToString("N0") + "\n" + PLGameProgressManager.Instance.TotalSectorVistedCount.ToString("N0") + "\n" + PLGameProgressManager.Instance.MaxCrewLevelReached.ToString("N0") + "\n" + Mathf.RoundToInt(PLGameProgressManager.Instance.MaxChaosLevelReached).ToString("N0");
		// Credits has only two rows, and the right string mirrors them with a leading newline and
		// no trailing blank.
		Credits.Content = "<color=#ffffffff>CREDITS</color>\nEarned: \nSpent: ";
		Credits_Right.Content = "\n" + PLGameProgressManager.Instance.CreditsEarned.ToString("N0") + "\n" + PLGameProgressManager.Instance.CreditsSpent.ToString("N0");
		// Element_Label can be null until the dynamic menu builds the element. Until then only
		// Content is updated and the label is skipped without error.
		if (JumpsCompleted.Element_Label != null)
		{
			// Content is copied straight into the label text every frame. Both columns of a pair
			// get lineSpacing 1.1, because a different spacing on one side would make rows drift
			// apart further down the block.
			JumpsCompleted.Element_Label.text = JumpsCompleted.Content;
			JumpsCompleted.Element_Label.lineSpacing = 1.1f;
		}
		if (JumpsCompleted_Right.Element_Label != null)
		{
			JumpsCompleted_Right.Element_Label.text = JumpsCompleted_Right.Content;
			// Only the value columns switch to the bold font, which sets the numbers apart from
			// their labels.
			JumpsCompleted_Right.Element_Label.font = PLGlobal.Instance.MainFontBold;
			JumpsCompleted_Right.Element_Label.lineSpacing = 1.1f;
		}
		if (LevelsEarned.Element_Label != null)
		{
			LevelsEarned.Element_Label.text = LevelsEarned.Content;
			LevelsEarned.Element_Label.lineSpacing = 1.1f;
		}
		if (LevelsEarned_Right.Element_Label != null)
		{
			LevelsEarned_Right.Element_Label.text = LevelsEarned_Right.Content;
			LevelsEarned_Right.Element_Label.font = PLGlobal.Instance.MainFontBold;
			LevelsEarned_Right.Element_Label.lineSpacing = 1.1f;
		}
		if (Deaths.Element_Label != null)
		{
			Deaths.Element_Label.text = Deaths.Content;
			Deaths.Element_Label.lineSpacing = 1.1f;
		}
		if (Deaths_Right.Element_Label != null)
		{
			Deaths_Right.Element_Label.text = Deaths_Right.Content;
			Deaths_Right.Element_Label.font = PLGlobal.Instance.MainFontBold;
			Deaths_Right.Element_Label.lineSpacing = 1.1f;
		}
		if (Damage.Element_Label != null)
		{
			Damage.Element_Label.text = Damage.Content;
			Damage.Element_Label.lineSpacing = 1.1f;
		}
		if (Damage_Right.Element_Label != null)
		{
			Damage_Right.Element_Label.text = Damage_Right.Content;
			Damage_Right.Element_Label.font = PLGlobal.Instance.MainFontBold;
			Damage_Right.Element_Label.lineSpacing = 1.1f;
		}
		if (Misc.Element_Label != null)
		{
			Misc.Element_Label.text = Misc.Content;
			Misc.Element_Label.lineSpacing = 1.1f;
		}
		if (Misc_Right.Element_Label != null)
		{
			Misc_Right.Element_Label.text = Misc_Right.Content;
			Misc_Right.Element_Label.font = PLGlobal.Instance.MainFontBold;
			Misc_Right.Element_Label.lineSpacing = 1.1f;
		}
		// The Credits pair is handled last, but the order among these guarded blocks doesn't
		// matter because each touches only its own label.
		if (Credits.Element_Label != null)
		{
			Credits.Element_Label.text = Credits.Content;
			Credits.Element_Label.lineSpacing = 1.1f;
		}
		if (Credits_Right.Element_Label != null)
		{
			Credits_Right.Element_Label.text = Credits_Right.Content;
			Credits_Right.Element_Label.font = PLGlobal.Instance.MainFontBold;
			Credits_Right.Element_Label.lineSpacing = 1.1f;
		}
	}

	public override void Draw(bool inputEnabled = true)
	{
		// The inputEnabled parameter isn't used and base.Draw isn't called. Drawing consists only
		// of activating the shared dynamic menu that OnEnter filled.
		PLUIDynamicBasicMenu.Instance.Activate();
	}
}
