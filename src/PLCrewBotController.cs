/*
 * Crew bots fire only on players whose TeamID isn't 0.
 */
using Pathfinding;
using UnityEngine;

public class PLCrewBotController : PLBotController
{
	protected override bool ShouldFireOnPlayer(PLPlayer inPlayer)
	{
		return inPlayer.TeamID != 0;
	}
}
