/*
 * Each frame, moves MyGameObject to the point nearest the viewed pawn inside an axis-aligned box
 * centred on this transform with size Dimensions. With no viewed pawn, it moves to the box centre.
 * The box is drawn as a gizmo when selected.
 */
using UnityEngine;

public class PLParticleSystemVolume : MonoBehaviour
{
	public Vector3 Dimensions;

	public GameObject MyGameObject;

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(base.transform.position, this.Dimensions);
	}

	private void Update()
	{
		if (this.MyGameObject != null)
		{
			if (PLNetworkManager.Instance.ViewedPawn != null)
			{
				Vector3 position = PLNetworkManager.Instance.ViewedPawn.transform.position;
				Vector3 position2 = base.transform.position;
				Vector3 inVec = base.transform.position - this.Dimensions * 0.5f;
				Vector3 inVec2 = base.transform.position + this.Dimensions * 0.5f;
				// Clamps each axis separately into the box. For example, with the centre at x = 0,
				// Dimensions.x = 10 and the pawn at x = 8, x becomes 5. The transform's rotation
				// is ignored.
				for (int i = 0; i < 3; i++)
				{
					float num = position[i];
					if (num < inVec[i])
					{
						num = inVec[i];
					}
					if (num > inVec2[i])
					{
						num = inVec2[i];
					}
					position2[i] = num;
				}
				this.MyGameObject.transform.position = position2;
				return;
			}
			this.MyGameObject.transform.position = base.transform.position;
		}
	}
}
