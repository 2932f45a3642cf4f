using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown while the local player's pawn is dead or missing; PLNetworkManager opens it. The player
/// cannot close it: it closes itself once the player has a live pawn again (the atrium of the
/// player's starting ship respawns it) or has left the game.
/// </summary>
public class PLPlayerDiedMenu : PLMenu
{
	public override void Start(PLMainMenu inMainMenu)
	{
		base.Start(inMainMenu);
		this.borderWidth = 0.3f;
		this.borderHeight = 0.2f;
		this.borderMinWidth = 600f;
		this.borderMinHeight = 250f;
		this.userCanClose = false;
		this.fullScreenDark = false;
	}

	public override void OnEnter()
	{
		base.OnEnter();
		PLUIDynamicBasicMenu.Instance.Enter();
		PLUIDynamicBasicMenu.Instance.ClearCommands();
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Image(new Rect(new Vector2(0f, 250f), new Vector2(800f, 200f)), new Color(0f, 0f, 0f, 0.75f), PLUIDynamicBasicMenu.Instance.TabMenuFill, Image.Type.Sliced));
		PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Text(new Rect(new Vector2(0f, 290f), new Vector2(800f, 80f)), Color.red, "You have died", 42, TextAnchor.MiddleCenter, false));
		// The cause of death, as the pawn saved its last hit: the one that hit it, else what hurt it.
		PLPawn pawn = PLNetworkManager.Instance.LocalPlayer.GetPawn();
		if (pawn != null)
		{
			PLCombatTarget killer = (pawn.LastHit_CombatTargetID >= 0) ? PLServer.GetCombatTargetWithID(pawn.LastHit_CombatTargetID) : null;
			string cause = (killer != null) ? ("Killed by " + killer.GetName()) : pawn.LastHit_String;
			PLUIDynamicBasicMenu.Instance.AddCommand(new DBM_Text(new Rect(new Vector2(0f, 210f), new Vector2(800f, 60f)), Color.white, cause, 24, TextAnchor.MiddleCenter, false));
		}
	}

	public override void Draw(bool inputEnabled = true)
	{
		PLUIDynamicBasicMenu.Instance.Activate();
		PLNetworkManager nm = PLNetworkManager.Instance;
		if (nm.LocalPlayer == null || (nm.MyLocalPawn != null && !nm.MyLocalPawn.IsDead))
		{
			this.MainMenu.CloseActiveMenu();
		}
	}
}
