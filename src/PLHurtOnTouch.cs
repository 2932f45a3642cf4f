/*
 * Deals 25 damage per second to a pawn in contact, applied only by the client that owns that pawn.
 */
using UnityEngine;

public class PLHurtOnTouch : MonoBehaviour
{
	public PLHurtOnTouch() {}

	private void OnCollisionStay(Collision collisionInfo)
	{
		PLPawn pawn = collisionInfo.collider.GetComponentInParent<PLPawn>();
		if (pawn != null && pawn.photonView.isMine)
		{
			pawn.TakeDamage(Time.deltaTime * 25f, false, -1);
		}
	}
}
