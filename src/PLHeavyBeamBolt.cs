/*
 * Pierce-beam bolt that spawns the heavy beam pistol's hit effect at its impact point.
 */
using System;
using UnityEngine;

public class PLHeavyBeamBolt : PLPierceBeamBolt
{
	protected override GameObject CreateBoltHitGO(Vector3 inPos, Quaternion hitRot)
	{
		return UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.HeavyBeamPistolBoltHit, inPos, hitRot);
	}
}
