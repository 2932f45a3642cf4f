/*
 * Adds splash damage around the impact point to living pawns within DamageRange, once per bolt,
 * after the base impact handling.
 */
using UnityEngine;

public class PLBolt_AreaDamage : PLBolt
{
	public float DamageRange;
	public float AreaDamage;
	private bool areaDamageDone;

	/// <summary>
	/// Splash damage is applied only on the first call; later calls only reach the guarded base call.
	/// </summary>
	protected override void EndBoltAtPosition(Vector3 inPos, Quaternion hitRot, bool hitPawn = false)
	{
		base.EndBoltAtPosition(inPos, hitRot, hitPawn);
		if (areaDamageDone)
		{
			return;
		}
		areaDamageDone = true;

		if (PLNetworkManager.Instance.CurrentGame != null)
		{
			foreach (PLPawnBase pawnBase in PLGameStatic.Instance.AllPawnBases)
			{
				if (pawnBase != null && !pawnBase.IsDead)
				{
					float sqDist = Vector3.SqrMagnitude(pawnBase.transform.position - inPos);
					if (sqDist < this.DamageRange * this.DamageRange)
					{
						// Damage falls off linearly with distance: range 10, distance 4 and
						// AreaDamage 50 give 50 × 0.6 = 30. It is sent with BoltID + 1 and no head
						// flag.
						float dist = Vector3.Magnitude(pawnBase.transform.position - inPos);
						pawnBase.photonView.RPC("TakeBoltDamage", PhotonTargets.All, this.DamageDoneMultiplier * this.AreaDamage * ((this.DamageRange - dist) / this.DamageRange), this.BoltID+1, this.MyOwner.CombatTargetID, false);
					}
				}
			}
		}
	}
}
