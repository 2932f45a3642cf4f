/*
 * Draws a red wire sphere of radius Range around this object while it is selected in the editor.
 */
using System;
using UnityEngine;

public class PLWormSpawner : MonoBehaviour
{
	public PLWormSpawner()
	{
	}

	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(base.transform.position, this.Range);
	}

	public float Range;
}
