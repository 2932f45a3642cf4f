/*
 * A grenade whose explosion, computed on the master client only, damages nearby hostile combat
 * targets and ship systems in the same teleport location, scaled by distance. Every client plays
 * the explosion sound and then runs the base Explode. While the grenade is alive, Update pulses
 * the main light faster as Lifetime nears the ten-second MaxLifetime set in Start.
 */
using UnityEngine;

public class PLPulseGrenadeInstance : PLGrenadeInstance
{
	[PunRPC]
	public override void Explode()
	{
		PLMusic.PostEvent("play_sx_player_item_pulsegrenade_explode", base.gameObject);
		if (PhotonNetwork.isMasterClient)
		{
			// Damage is credited to the player who owns the grenade's photon view; if there is no
			// such player, nothing is damaged.
			PLPlayer plplayer = PLServer.GetPlayerForPhotonPlayer(base.photonView.owner);
			if (plplayer != null)
			{
				foreach (PLCombatTarget plcombatTarget in PLGameStatic.Instance.AllCombatTargets)
				{
					if (plcombatTarget != null)
					{
						if (!plcombatTarget.IsDead)
						{
							// A target counts as hostile when its friendliness differs from
							// whether the thrower is on team 0.
							if (plcombatTarget.GetIsFriendly() != (plplayer.TeamID == 0))
							{
								if (plcombatTarget.MyCurrentTLI == this.MyTLI)
								{
									// Squared distance skips the square root for targets outside
									// the radius.
									float sqrMagnitude = Vector3.SqrMagnitude(plcombatTarget.transform.position - base.transform.position);
									if (sqrMagnitude < this.DamageRadius * this.DamageRadius)
									{
										float num = Mathf.Sqrt(sqrMagnitude);
										// Falloff bands: above 0.75 deals full DamageMax, above
										// 0.25 deals proportional damage, and 0.25 or less deals
										// none. With radius 7 and max 40: 1 unit gives 0.857 and
										// 40 damage, 3.5 units gives 0.5 and 20, 6 units gives
										// 0.14 and nothing.
										float num2 = 1f - Mathf.Clamp01(num / this.DamageRadius);
										int inCombatTargetID = -1;
										if (plplayer.GetPawn() != null)
										{
											inCombatTargetID = plplayer.GetPawn().CombatTargetID;
										}
										if (num2 > 0.75f)
										{
											plcombatTarget.TakeDamage(this.DamageMax, true, inCombatTargetID);
										}
										else if (num2 > 0.25f)
										{
											plcombatTarget.TakeDamage(num2 * this.DamageMax, true, inCombatTargetID);
										}
									}
								}
							}
						}
					}
				}
				if (this.MyTLI != null)
				{
					if (this.MyTLI.MyShipInfo != null)
					{
						foreach (PLSystemInstance plsystemInstance in this.MyTLI.MyShipInfo.RepairableSystemInstances)
						{
							if (!(plsystemInstance == null))
							{
								if (!(plsystemInstance.MySystem == null))
								{
									float sqrMagnitude2 = Vector3.SqrMagnitude(plsystemInstance.transform.position - base.transform.position);
									if (sqrMagnitude2 < this.DamageRadius * this.DamageRadius)
									{
										float num3 = Mathf.Sqrt(sqrMagnitude2);
										float num4 = 1f - Mathf.Clamp01(num3 / this.DamageRadius);
										// Systems take 5 percent of the scaled damage and only
										// above 0.4 falloff, meaning closer than 4.2 units at
										// radius 7.
										if (num4 > 0.4f)
										{
											plsystemInstance.MySystem.TakeDamage(num4 * this.DamageMax * 0.05f);
											// Damage notifications are sent only for human players
											// on team 0.
											if (plplayer.TeamID == 0 && !plplayer.IsBot)
											{
												PLServer.Instance.SendSystemDmgNotification(plplayer, plsystemInstance.MySystem.SystemID, this.MyTLI.MyShipInfo);
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		base.Explode();
	}

	protected override void Update()
	{
		base.Update();
		float num = Mathf.Clamp01(this.Lifetime / this.MaxLifetime);
		if (this.LightAlpha >= 1f)
		{
			this.LightGoingUp = false;
		}
		else if (this.LightAlpha <= 0f)
		{
			this.LightGoingUp = true;
		}
		if (this.LightGoingUp)
		{
			// Ramp speed is 12 per second times Lifetime over MaxLifetime, so the flicker starts
			// slow and quickens toward the end.
			this.LightAlpha += Time.deltaTime * 12f * Mathf.Clamp01(num);
		}
		else
		{
			this.LightAlpha -= Time.deltaTime * 12f * Mathf.Clamp01(num);
		}
		this.MainLight.intensity = Mathf.Clamp01(this.LightAlpha) * 8f;
	}

	protected override void Start()
	{
		PLMusic.PostEvent("play_sx_player_item_pulsegrenade_ambient", base.gameObject);
		this.MaxLifetime = 10f;
	}

	public Light MainLight;

	private float LightAlpha;

	private bool LightGoingUp = true;

	public float DamageRadius = 7f;

	public float DamageMax = 40f;
}
