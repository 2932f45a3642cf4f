/*
 * Shows its box as a red gizmo when selected in the editor. It deals 1000 damage to each living
 * pawn whose player's OnPlanet matches and whose position lies strictly inside the box. The box is
 * axis-aligned, centred on the transform and sized by Dimensions, ignoring rotation and scale.
 */
using UnityEngine;

public class PLKillVolume : MonoBehaviour
{
	public Vector3 Dimensions;

	public bool OnPlanet = true;

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(base.transform.position, this.Dimensions);
	}

	/// <summary>
	/// LateUpdate checks positions after this frame's Update calls have moved pawns.
	/// </summary>
	private void LateUpdate()
	{
		if (PLNetworkManager.Instance != null && PLNetworkManager.Instance.CurrentGame != null && PLGameStatic.Instance.AllPawnBases != null)
		{
			foreach (PLPawnBase plpawnBase in PLGameStatic.Instance.AllPawnBases)
			{
				if (plpawnBase != null && !plpawnBase.IsDead && plpawnBase.GetPlayer() != null && plpawnBase.GetPlayer().OnPlanet == this.OnPlanet)
				{
					Vector3 v = base.transform.position + this.Dimensions * 0.5f;
					Vector3 v2 = base.transform.position - this.Dimensions * 0.5f;
					Vector3 position = plpawnBase.transform.position;
					if (position.x > v2.x && position.x < v.x && position.y > v2.y && position.y < v.y && position.z > v2.z && position.z < v.z)
					{
						// Applied every frame while the pawn stays inside.
						plpawnBase.TakeDamage(1000f, false, -1);
					}
				}
			}
		}
	}
}
