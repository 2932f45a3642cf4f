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
		this.respawnText = new DBM_Text(new Rect(new Vector2(0f, 210f), new Vector2(800f, 60f)), Color.white, string.Empty, 24, TextAnchor.MiddleCenter, false);
		PLUIDynamicBasicMenu.Instance.AddCommand(this.respawnText);
	}

	public override void Draw(bool inputEnabled = true)
	{
		PLUIDynamicBasicMenu.Instance.Activate();
		PLNetworkManager nm = PLNetworkManager.Instance;
		if (nm.LocalPlayer == null || (nm.MyLocalPawn != null && !nm.MyLocalPawn.IsDead))
		{
			this.MainMenu.CloseActiveMenu();
			return;
		}
		if (this.respawnText != null && this.respawnText.Element_Label != null)
		{
			float timeLeft = this.GetRespawnTimeLeft(nm.LocalPlayer);
			this.respawnText.Element_Label.text = (timeLeft >= 0f) ? ("Respawning in " + Mathf.CeilToInt(timeLeft).ToString() + " s") : "Waiting to respawn...";
		}
	}

	/// <summary>
	/// Seconds until the starting ship's atrium respawns the player, with the same talent-scaled
	/// delay the atrium uses; -1 while the player is not in its queue.
	/// </summary>
	private float GetRespawnTimeLeft(PLPlayer inPlayer)
	{
		if (inPlayer.StartingShip == null || inPlayer.StartingShip.MyAtrium == null)
		{
			return -1f;
		}
		foreach (PLAtrium.RespawningPlayerInfo info in inPlayer.StartingShip.MyAtrium.GetPlayerProcessingQueue())
		{
			if (info != null && info.player == inPlayer)
			{
				float delay = PLAtrium.PlayerProcessingTimeLimit * (1f - (float)inPlayer.Talents[3] * 0.12f);
				return Mathf.Max(0f, delay - info.TimeProcessed);
			}
		}
		return -1f;
	}

	private DBM_Text respawnText;
}
