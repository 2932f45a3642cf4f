/*
 * Each frame, adds radiation to every pawn the local client owns while it is within range of this
 * point. The dose is highest at the centre and falls to zero at the edge. Start caches the point's
 * interior and whether it sits on a ship. Update then uses these to skip players who are somewhere
 * else.
 */
using UnityEngine;

public class PLRadiationPoint : MonoBehaviour
{
	private void Start()
	{
		this.Interior = base.GetComponentInParent<PLInterior>();
		this.m_IsOnShip = (base.GetComponentInParent<PLShipConnection>() != null);
	}

	private void Update()
	{
		if (PLNetworkManager.Instance.LocalPlayer != null)
		{
			foreach (PLPlayer plplayer in PLServer.Instance.AllPlayers)
			{
				if (!(plplayer == null) && !(plplayer.GetPawn() == null) && plplayer.GetPawn().photonView.isMine)
				{
					// The XOR holds when the player is on a planet and the point is not on a ship,
					// or the other way round. The player must also be in the same interior.
					bool flag = plplayer.OnPlanet ^ this.m_IsOnShip;
					flag &= (plplayer.CurrentInterior == this.Interior);
					if (flag)
					{
						float sqrMagnitude = (plplayer.GetPawn().transform.position - base.transform.position).sqrMagnitude;
						if (sqrMagnitude < this.RaditationRange * this.RaditationRange)
						{
							// The weight falls off linearly with distance. With a range of 100 and
							// a distance of 25 it is 1 - 0.25 = 0.75, and with RadScale 1 this
							// adds 3.75 radiation per second.
							float num = 1f - Mathf.Clamp01(Mathf.Sqrt(sqrMagnitude) / this.RaditationRange);
							plplayer.GetPawn().Radiation += num * Time.deltaTime * 5f * this.RadScale;
						}
					}
				}
			}
		}
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(base.transform.position, this.RaditationRange);
		Gizmos.color = Color.white;
	}

	private bool m_IsOnShip;

	[HideInInspector]
	public PLInterior Interior;

	public float RaditationRange = 100f;

	public float RadScale = 1f;
}
