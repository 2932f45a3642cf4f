/*
 * Fires a copy of Proj from the owner pawn's camera on a left-click, at 60 units/s along the
 * camera's forward. It fires only while the pawn is not piloting, not on a turret, has no active
 * screen and the command HUD is closed.
 */
using System;
using UnityEngine;

public class PLGun : MonoBehaviour
{
	public virtual void Start()
	{
		this.MyGame = (PLGame)UnityEngine.Object.FindObjectOfType(typeof(PLGame));
	}

	private void Update()
	{
		if (!this.MyOwner.MyController.IsControllingShip && !this.MyOwner.MyController.IsControllingTurret && this.MyOwner.MyActiveScreen == null && Input.GetMouseButtonDown(0) && !this.MyGame.IsCommandHUDActive)
		{
			GameObject projectile = UnityEngine.Object.Instantiate<GameObject>(this.Proj, this.MyOwner.PawnCamera.transform.position, this.MyOwner.PawnCamera.transform.rotation);
			projectile.GetComponent<Rigidbody>().velocity = this.MyOwner.PawnCamera.transform.forward * 60f;
			// Keeps the new projectile from colliding with its own shooter as it spawns.
			Physics.IgnoreCollision(projectile.GetComponent<Collider>(), this.MyOwner.GetComponent<Collider>());
		}
	}

	protected PLGame MyGame;

	public Transform projSpawnPoint;

	public PLPawn MyOwner;

	public GameObject Proj;
}
