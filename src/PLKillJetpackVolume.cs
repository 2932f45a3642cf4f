/*
 * Shows its box as a yellow gizmo when selected in the editor. Each frame, every living pawn whose
 * player's OnPlanet matches this volume's is tested against the box. A pawn inside gets
 * LastJetpackDisabledTime set to the current time. The box is axis-aligned, centred on the
 * transform and sized by Dimensions, ignoring rotation and scale.
 */
using UnityEngine;

public class PLKillJetpackVolume : MonoBehaviour
{
	public Vector3 Dimensions;

	public bool OnPlanet = true;

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube(base.transform.position, this.Dimensions);
	}

	private void Update()
	{
		if (PLNetworkManager.Instance != null && PLNetworkManager.Instance.CurrentGame != null && PLGameStatic.Instance.AllPawnBases != null)
		{
			foreach (PLPawnBase plpawnBase in PLGameStatic.Instance.AllPawnBases)
			{
				if (plpawnBase != null && !plpawnBase.IsDead && plpawnBase.GetPlayer() != null && plpawnBase.GetPlayer().OnPlanet == this.OnPlanet)
				{
					// With centre (0,0,0) and Dimensions (4,2,4), the bounds run from -2 to 2 in
					// x. A pawn at exactly x = 2 is outside, because the tests are strict.
					Vector3 v = base.transform.position + this.Dimensions * 0.5f;
					Vector3 v2 = base.transform.position - this.Dimensions * 0.5f;
					Vector3 position = plpawnBase.transform.position;
					if (position.x > v2.x && position.x < v.x && position.y > v2.y && position.y < v.y && position.z > v2.z && position.z < v.z)
					{
						plpawnBase.LastJetpackDisabledTime = Time.time;
					}
				}
			}
		}
	}
}
