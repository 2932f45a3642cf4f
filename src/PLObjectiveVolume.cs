/*
 * Each frame, checks the pawn of every team-0 player against this box and reports the box's name
 * to the enter-volume mission objective for each pawn inside. Start caches the parent interior and
 * whether the box sits under a ship connection.
 */
using System;
using UnityEngine;

public class PLObjectiveVolume : PLAABB
{
	private bool m_IsOnShip;

	[HideInInspector]
	public PLInterior Interior;

	public string VolumeName;

	protected override void Start()
	{
		base.Start();
		this.Interior = base.GetComponentInParent<PLInterior>();
		this.m_IsOnShip = (base.GetComponentInParent<PLShipConnection>() != null);
	}

	protected override void Update()
	{
		base.Update();
		foreach (PLPlayer player in PLServer.Instance.AllPlayers)
		{
			if (player != null && player.TeamID == 0 && player.GetPawn() != null && base.Contains(player.GetPawn().transform.position))
			{
				// This runs once per matching player, so the same name can be reported several
				// times in one frame.
				PLMissionObjective_EnterVolumeOfName.PlayerInVolumeOfName(this.VolumeName);
			}
		}
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		// The wire cube is centred on the transform and sized by Dimensions.
		Gizmos.DrawWireCube(base.transform.position, this.Dimensions);
		Gizmos.color = Color.white;
	}
}
