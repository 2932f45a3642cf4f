/*
 * A room browser for online games, shown through the play-menu UI that Start enters and Draw
 * activates while input is enabled. ActuallyJoinRoom is the join path: it joins only when the room
 * reports a "CurrentPlayersPlusBots" count below its maximum, then starts the network-wait
 * coroutine and flags the loader as waiting. DrawRoom draws one immediate-mode row in a scroll
 * view, with a hover highlight, a lock icon for private rooms, and the name, ship name, ship type
 * and player count. The column chosen by SortMode is drawn brighter, and the method returns true
 * when the row is clicked.
 */
using System;
using UnityEngine;

public class PLJoinGameMenu : PLMenu
{
	public override void Start(PLMainMenu inMainMenu)
	{
		base.Start(inMainMenu);
		this.borderMinHeight = 500f;
		PLUIPlayMenu.Instance.Enter();
	}

	public override void Update()
	{
		base.Update();
		if (this.m_InputEnabled)
		{
			this.menuLifetime += Time.deltaTime;
		}
	}

	public void ActuallyJoinRoom(RoomInfo room)
	{
		// A room without the count property is never joined, and neither is a full one: a count of
		// 4 against a maximum of 4 does nothing.
		if (room.customProperties.ContainsKey("CurrentPlayersPlusBots") && (int)room.customProperties["CurrentPlayersPlusBots"] < room.maxPlayers)
		{
			PLNetworkManager.Instance.JoinRoom(room);
			// The coroutine is started by name on the network manager, which keeps it running
			// apart from this menu.
			PLNetworkManager.Instance.StartCoroutine("ServerWaitForNetwork");
			PLLoader.Instance.IsWaitingOnNetwork = true;
		}
	}

	public override void Draw(bool inputEnabled = true)
	{
		if (!inputEnabled)
		{
			// While input is disabled, menuLifetime is held at zero and the play-menu UI is not
			// activated.
			this.menuLifetime = 0f;
			return;
		}
		PLUIPlayMenu.Instance.Activate();
	}

	private bool DrawRoom(RoomInfo room, int index)
	{
		// Rows are stacked by index; with RoomHeight 40, index 3 starts at y = 120 in
		// scroll-content coordinates.
		Rect rect = new Rect(0f, this.RoomHeight * index, this.BorderRect.width - 5f, this.RoomHeight);
		Color textColor = Color.white;
		Color backgroundColor = Color.black;
		bool isVisible = false;
		// Only the top edge of the view is checked, so rows below the visible area still count as
		// visible.
		if (rect.yMax > this.m_ScrollPosition.y)
		{
			isVisible = true;
		}
		// Converts the mouse into content coordinates by subtracting the scroll area's origin and
		// adding the scroll offset.
		if (isVisible && rect.Contains(this.MousePosition - new Vector2(this.scrollSSRect.x, this.scrollSSRect.y) + this.m_ScrollPosition))
		{
			textColor = Color.black;
			backgroundColor = Color.white * 0.75f;
			GUI.color = backgroundColor;
			GUI.DrawTexture(rect, PLGlobal.Instance.WhitePixel);
			GUI.color = Color.white;
			// A click needs a mouse release this frame, base lifetime past inputDelay, and enabled
			// input. Consuming mouseUpThisFrame stops later rows from taking the same release, and
			// the early return skips the rest of this row for the frame.
			if (this.mouseUpThisFrame && this.lifetime > this.inputDelay && this.m_InputEnabled)
			{
				this.mouseUpThisFrame = false;
				return true;
			}
		}
		else
		{
			GUI.color = backgroundColor;
			GUI.DrawTexture(rect, PLGlobal.Instance.WhitePixel);
			GUI.color = Color.white;
		}
		if (room.customProperties.ContainsKey("Private") && (bool)room.customProperties["Private"])
		{
			GUI.DrawTexture(new Rect(rect.x + 5f, rect.y + 5f, 16f, 16f), PLGlobal.Instance.LockedIcon);
		}
		string shipTypeName = "N/A";
		if (room.customProperties.ContainsKey("Ship_Type"))
		{
			string shipTypeValue = (string)room.customProperties["Ship_Type"];
			// Enum.Parse throws on a name that EShipType lacks; a parsed value with no case here
			// keeps "N/A".
			switch ((EShipType)Enum.Parse(typeof(EShipType), shipTypeValue))
			{
			case EShipType.E_INTREPID:
				shipTypeName = "Intrepid";
				break;
			case EShipType.E_INTREPID_SC:
				shipTypeName = "Intrepid SC";
				break;
			case EShipType.E_ROLAND:
				shipTypeName = "Roland";
				break;
			case EShipType.E_DESTROYER:
				shipTypeName = "W.D. Destroyer";
				break;
			case EShipType.E_CARRIER:
				shipTypeName = "Carrier";
				break;
			case EShipType.E_WDCRUISER:
				shipTypeName = "W.D. Cruiser";
				break;
			case EShipType.E_STARGAZER:
				shipTypeName = "Stargazer";
				break;
			case EShipType.E_OUTRIDER:
				shipTypeName = "Outrider";
				break;
			}
		}
		PLGlobal.Instance.guiStyleMenuJoinGameName.normal.textColor = textColor;
		PLGlobal.Instance.guiStyleMenuJoinGameNumPlayers.normal.textColor = textColor;
		// SortMode picks the full-white column: 0 is the room name, 1 the ship name, 2 the ship
		// type and 3 the player count. The other columns are drawn at 70%.
		if (this.SortMode == 0)
		{
			GUI.color = Color.white;
		}
		else
		{
			GUI.color = Color.white * 0.7f;
		}
		GUI.Label(new Rect(rect.x + 30f, rect.y, this.width * 0.8f, rect.height), room.name, PLGlobal.Instance.guiStyleMenuJoinGameName);
		if (this.SortMode == 1)
		{
			GUI.color = Color.white;
		}
		else
		{
			GUI.color = Color.white * 0.7f;
		}
		GUI.Label(new Rect(rect.x + 230f, rect.y, this.width * 0.8f, rect.height), (string)room.customProperties["Ship_Name"], PLGlobal.Instance.guiStyleMenuJoinGameName);
		if (this.SortMode == 2)
		{
			GUI.color = Color.white;
		}
		else
		{
			GUI.color = Color.white * 0.7f;
		}
		GUI.Label(new Rect(rect.x + 430f, rect.y, this.width * 0.8f, rect.height), shipTypeName, PLGlobal.Instance.guiStyleMenuJoinGameName);
		if (this.SortMode == 3)
		{
			GUI.color = Color.white;
		}
		else
		{
			GUI.color = Color.white * 0.7f;
		}
		if (room.customProperties.ContainsKey("CurrentPlayersPlusBots"))
		{
			// Shown as, for example, "3 / 8", or as "- / 8" when the count property is absent.
			GUI.Label(new Rect(rect.x, rect.y, this.width * 0.95f, rect.height), room.customProperties["CurrentPlayersPlusBots"].ToString() + " / " + room.maxPlayers.ToString(), PLGlobal.Instance.guiStyleMenuJoinGameNumPlayers);
		}
		else
		{
			GUI.Label(new Rect(rect.x, rect.y, this.width * 0.95f, rect.height), "- / " + room.maxPlayers.ToString(), PLGlobal.Instance.guiStyleMenuJoinGameNumPlayers);
		}
		GUI.color = Color.white;
		return false;
	}

	private Vector2 m_ScrollPosition = new Vector2(0f, 0f);

	private float RoomHeight;

	private Rect scrollSSRect;

	private float menuLifetime = 0f;

	private int SortMode = 0;
}
