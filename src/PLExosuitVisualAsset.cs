/*
 * Hides a suit display mesh while the matching crew member wears their suit. Each frame it takes
 * the first player on the ship's team whose class ID equals SuitID. The renderer is disabled if
 * that player's pawn has its exosuit active or the player's race ID is 2, and shown otherwise.
 */
using UnityEngine;

public class PLExosuitVisualAsset : MonoBehaviour
{
	public PLShipInfo MyShipInfo;

	public int SuitID;

	private MeshRenderer meshRenderer;

	private void Start()
	{
		meshRenderer = GetComponent<MeshRenderer>();
	}

	private void Update()
	{
		if (meshRenderer != null && MyShipInfo != null)
		{
			PLPlayer pLPlayer = null;
			if (PLServer.Instance != null)
			{
				var allPlayers = PLServer.Instance.AllPlayers;
				foreach (PLPlayer pLPlayer2 in allPlayers)
				{
					if (pLPlayer2 != null && pLPlayer2.TeamID == MyShipInfo.TeamID && pLPlayer2.GetClassID() == SuitID)
					{
						pLPlayer = pLPlayer2;
						break;
					}
				}
			}
			if (pLPlayer != null && pLPlayer.GetPawn() != null && (pLPlayer.GetPawn().GetExosuitIsActive() || pLPlayer.RaceID == 2))
			{
				meshRenderer.enabled = false;
			}
			else
			{
				meshRenderer.enabled = true;
			}
		}
	}
}
