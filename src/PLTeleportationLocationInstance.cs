/*
 * Keeps a static registry of teleport locations: each instance adds itself when enabled, and
 * AboutToBeDestroyed or ClearAllTLIs take entries out. Lookups scan that shared list by SubHubID,
 * while per-instance methods index this location's targets, resolve its path network and check
 * which friendly players stand in it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLTeleportationLocationInstance : MonoBehaviour
{
	public PLShipInfo MyShipInfo;

	public PLBoardableSpaceObject MyBSO;

	public PLPathNetwork OptionalPathNetwork;

	public string TeleporterLocationName;

	public PLTeleportationTargetInstance[] AllTTIs;

	public int SubHubID;

	private static List<PLTeleportationLocationInstance> AllTLIs = new List<PLTeleportationLocationInstance>();

	public AtmoSettings AtmoSettings = new AtmoSettings();

	public static List<PLTeleportationLocationInstance> GetAllTLIs()
	{
		return AllTLIs;
	}

	private void OnEnable()
	{
		// The Contains check stops a disable and re-enable cycle from listing the same instance
		// twice, since disabling does not remove it.
		if (!AllTLIs.Contains(this))
		{
			AllTLIs.Add(this);
		}
	}

	public static void ClearAllTLIs()
	{
		AllTLIs.Clear();
	}

	public static PLTeleportationLocationInstance GetTLIWIthSubHubID(int inID)
	{
		foreach (PLTeleportationLocationInstance tli in AllTLIs)
		{
			// Destroyed Unity objects compare equal to null, so stale entries are skipped; if two
			// locations share an ID, the first one registered wins.
			if (tli != null && tli.SubHubID == inID)
			{
				return tli;
			}
		}
		return null;
	}

	public int GetTTIIDOfTTI(PLTeleportationTargetInstance inTTI)
	{
		int index = 0;
		foreach (PLTeleportationTargetInstance tti in AllTTIs)
		{
			if (tti == inTTI)
			{
				return index;
			}
			index++;
		}
		// Returns the target's position in AllTTIs, so the third entry gives 2; -1 means the
		// target is not part of this location.
		return -1;
	}

	public PLPathNetwork GetPathNetwork()
	{
		// An explicitly assigned network takes precedence over the owning ship's network.
		if (OptionalPathNetwork != null)
		{
			return OptionalPathNetwork;
		}
		if (MyShipInfo != null)
		{
			return MyShipInfo.ShipPathNetwork;
		}
		return null;
	}

	public void AboutToBeDestroyed()
	{
		AllTLIs.Remove(this);
	}

	public bool AreFriendlyPlayersActiveInTLI(PLPlayer inPlayer)
	{
		foreach (PLPlayer player in PLServer.Instance.AllPlayers)
		{
			// Only team 0 players other than inPlayer whose current location is this instance
			// count.
			if (player != null && player != inPlayer && player.TeamID == 0 && player.MyCurrentTLI == this)
			{
				return true;
			}
		}
		return false;
	}
}
