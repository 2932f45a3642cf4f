/*
 * Draws the outside HUD and activates the turret HUD only while `MyTurret` is set and has control
 * enabled.
 */
using UnityEngine;

public class PLTurretHUD : PLOutsideHUD
{
	public PLTurret MyTurret;

	protected override void OnGUI()
	{
		if (this.MyTurret != null && this.MyTurret.ControlEnabled)
		{
			base.OnGUI();
			PLUIOutsideWorldUI.Instance.ActivateTurretHUD(this.MyTurret);
		}
	}
}
