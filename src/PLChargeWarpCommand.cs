/*
 * A bot order that, on reaching its node, sets the bot's current ship charging warp and completes.
 */
using UnityEngine;

public partial class PLChargeWarpCommand : PLCommand
{
	public PLChargeWarpCommand(PLChargeWarpCommand inCommand) : base(inCommand)
	{
	}

	public override PLCommand Clone()
	{
		return new PLChargeWarpCommand(this);
	}

	public override void OnReachedDestination(PLBotController bot)
	{
		bot.MyPawn.CurrentShip.IsChargingWarp = true;
		base.IsCompleted = true;
	}
}
