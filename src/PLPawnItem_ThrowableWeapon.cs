/*
 * Forms a base for throwable items: activation calls UpdateActivePreview, which does nothing here,
 * and the fields hold the throw and preview settings.
 */
using UnityEngine;

public class PLPawnItem_ThrowableWeapon : PLPawnItem
{
	public override void OnActive()
	{
		base.OnActive();
		this.UpdateActivePreview();
	}

	public virtual void UpdateActivePreview()
	{
	}

	protected Vector3 Throw_StartAngles;

	protected Vector3 Throw_StartOffset;

	protected float Throw_Gravity;

	protected float Throw_Force;

	protected float Preview_DistBetweenPoints;
}
