/*
 * Turns physics contacts on the drone's blades into sparks, impact sounds, damage and knockback.
 * Both collision-enter and collision-stay route to HandleBladeCollision, so these effects repeat
 * on every physics step while contact lasts. For each contact whose own collider belongs to one of
 * the drone's blades, it resets that blade's sparks at the contact point. It posts an impact
 * sound, lets the master client damage the ship that was hit, and pushes every ship's rigidbody
 * away from the point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLDeathseekerCollisionEvents : MonoBehaviour
{
	public PLDeathseekerDrone MyShipInfo;

	
	private void HandleBladeCollision(Collision collisionInfo)
	{
		if (collisionInfo.contacts.Length > 0)
		{
			ContactPoint[] contacts = collisionInfo.contacts;
			for (int i = 0; i < contacts.Length; i++)
			{
				ContactPoint contactPoint = contacts[i];
				foreach (PLDeathseekerBlade blade in this.MyShipInfo.MyBlades)
				{
					if (contactPoint.thisCollider == blade.MyCollider)
					{
						blade.SparkAmt = 1f;
						blade.MyPS.gameObject.transform.position = contactPoint.point;

                        PLMusic.PostEvent("play_sx_ship_enemy_deathseeker_blade_impact", this.gameObject);

                        PLShipInfoBase componentInParent = contactPoint.otherCollider.GetComponentInParent<PLShipInfoBase>();
						// Only the master client applies damage, so damage is dealt once per
						// contact and not on every client.
						if (componentInParent != null && PhotonNetwork.isMasterClient)
						{
							// Damage is scaled by the fixed timestep so a sustained contact deals
							// about 8000 × TurretDamageFactor per second. At a 0.02 step that is
							// 160 × factor per contact per call.
							float damage = 8000f * Time.fixedDeltaTime * this.MyShipInfo.MyStats.TurretDamageFactor;
							componentInParent.TakeDamage(damage, false, EDamageType.E_SEEKERBLADE, UnityEngine.Random.Range(0f, 1f), -1, this.MyShipInfo, -1);
						}


						// Copies the ship collection into a list, then applies an explosion force
						// from the contact point to every ship's rigidbody, including the drone's
						// own. The force reaches only within 30 units.
						List<PLShipInfoBase> list = new List<PLShipInfoBase>();
						list.AddRange(PLEncounterManager.Instance.AllShips.Values);
						foreach (PLShipInfoBase plshipInfoBase in list)
						{
							if (plshipInfoBase != null && plshipInfoBase.Exterior != null)
							{
								Rigidbody component = plshipInfoBase.Exterior.GetComponent<Rigidbody>();
								if (component != null)
								{
									component.AddExplosionForce(9200f, contactPoint.point, 30f);
								}
							}
						}
					}
				}

			}
		}
	}

	private void OnCollisionEnter(Collision collisionInfo)
	{
		HandleBladeCollision(collisionInfo);
	}

	private void OnCollisionStay(Collision collisionInfo)
	{
		// Repeats every physics step while touching, which gives blades continuous sparks, sound
		// and damage.
		HandleBladeCollision(collisionInfo);
	}
}
