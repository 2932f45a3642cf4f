/*
 * Bolt that spawns the heavy pistol's hit effect at its impact point.
 */
using System;
using UnityEngine;

public class PLHeavyBolt : PLBolt
{
	protected override GameObject CreateBoltHitGO(Vector3 inPos, Quaternion hitRot)
	{
		return UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.HeavyPistolBoltHit, inPos, hitRot);
	}
}
