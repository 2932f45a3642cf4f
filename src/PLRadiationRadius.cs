/*
 * Adds radiation to pawns owned by the local client while they are in a ring around this object,
 * between the min and max ranges. Here the dose grows toward the outer edge. Start caches the
 * point's interior and whether it sits on a ship, and Update uses these to filter players. The
 * gizmos draw both boundary spheres.
 */
using UnityEngine;

public class PLRadiationRadius : MonoBehaviour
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
					bool flag = plplayer.OnPlanet ^ this.m_IsOnShip;
					flag &= (plplayer.CurrentInterior == this.Interior);
					if (flag)
					{
						float sqrMagnitude = (plplayer.GetPawn().transform.position - base.transform.position).sqrMagnitude;
						// Both bounds are strict, so a pawn exactly at either radius gets nothing.
						// If the min range is not below the max range, no distance passes this
						// test, and the division below never runs.
						if (sqrMagnitude < this.RaditationMaxRange * this.RaditationMaxRange && sqrMagnitude > this.RaditationMinRange * this.RaditationMinRange)
						{
							// With the defaults of 600 and 1000, a pawn at 800 gets (800 - 600) /
							// 400 = 0.5. That is 0.5 radiation per second at RadScale 1, and
							// unlike PLRadiationPoint there is no factor of 5.
							float num = Mathf.Clamp01((Mathf.Sqrt(sqrMagnitude) - this.RaditationMinRange) / (this.RaditationMaxRange - this.RaditationMinRange));
							plplayer.GetPawn().Radiation += num * Time.deltaTime * this.RadScale;
						}
					}
				}
			}
		}
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(base.transform.position, this.RaditationMinRange);
		Gizmos.color = Color.white;
		Gizmos.color = Color.white;
		Gizmos.DrawWireSphere(base.transform.position, this.RaditationMaxRange);
		Gizmos.color = Color.white;
	}

	private bool m_IsOnShip;

	[HideInInspector]
	public PLInterior Interior;

	public float RaditationMinRange = 600f;

	public float RaditationMaxRange = 1000f;

	public float RadScale = 1f;
}
