/*
 * A bot order that, on arrival, sets one power level of the bot's current ship to 1 and completes.
 */
using UnityEngine;

public partial class PLShipPowerLevelCommand : PLCommand
{
	public int SystemIndex;

	public int ShipIndex;

	public PLShipPowerLevelCommand(PLShipPowerLevelCommand inCommand) : base(inCommand)
	{
		// ShipIndex is copied but not read here.
		SystemIndex = inCommand.SystemIndex;
		ShipIndex = inCommand.ShipIndex;
	}

	public override PLCommand Clone()
	{
		return new PLShipPowerLevelCommand(this);
	}

	public override void OnReachedDestination(PLBotController bot)
	{
		bot.MyPawn.CurrentShip.SystemPowerLevels[SystemIndex] = 1f;
		base.IsCompleted = true;
	}
}
