/*
 * Drives a networked creature. Start registers it in the global creature list with 20 health.
 * Update ties it to a ship or planet location, keeps its layer and renderers in step, decays
 * alertness, feeds the animator and handles death. OnMeleeAttackFrame damages the single nearest
 * living pawn within reach of the melee point.
 */
using UnityEngine;

public class PLCreature : PLPawnBase
{
	// Token: 0x06002AF7 RID: 10999 RVA: 0x0018A694 File Offset: 0x00188894
	protected override void Start()
	{
		base.Start();
		PLGameStatic.Instance.AllCreatures.Add(this);
		this.Health = 20f;
		this.MaxHealth = 20f;
	}

	private float m_MeleeDamage;

	private float m_MeleeMinAngle;

	public float MeleeMinAngle
	{
		get
		{
			return this.m_MeleeMinAngle;
		}
		set
		{
			this.m_MeleeMinAngle = value;
		}
	}

	protected float MeleeRange
	{
		get
		{
			return this.m_MeleeRange;
		}
		set
		{
			this.m_MeleeRange = value;
		}
	}

	public float Alertness
	{
		get
		{
			return this.m_Alertness;
		}
		set
		{
			this.m_Alertness = value;
		}
	}

	public float MeleeDamage
	{
		get
		{
			return this.m_MeleeDamage;
		}
		set
		{
			this.m_MeleeDamage = value;
		}
	}

	public virtual void OnMeleeAttackFrame()
	{
		PLPawn plpawn = null;
		// The squared range is scaled by 1.1, so with range 2 the cutoff is 4.4 and a pawn about
		// 2.09 away (4.37 squared) still counts; squared distances avoid square roots.
		float num = this.m_MeleeRange * this.m_MeleeRange * 1.1f;
		foreach (PLPawn plpawn2 in PLGameStatic.Instance.AllPawns)
		{
			if (plpawn2 != null && !plpawn2.IsDead)
			{
				float num2 = Vector3.SqrMagnitude(this.MeleeDamageLoc.position - plpawn2.transform.position);
				if (num2 < num)
				{
					// Shrinking the cutoff to each hit leaves only the nearest living pawn chosen.
					num = num2;
					plpawn = plpawn2;
				}
			}
		}
		// Damage is applied only on the client owning the target's network view.
		if (plpawn != null && plpawn.photonView.isMine)
		{
			plpawn.TakeDamage(this.MeleeDamage, true, this.CombatTargetID);
		}
	}

	// Token: 0x06002B00 RID: 11520 RVA: 0x0018C170 File Offset: 0x0018A370
	protected override void Update()
	{
		base.Update();
		if (this.MyCurrentTLI != null && this.CurrentShip == null)
		{
			this.CurrentShip = this.MyCurrentTLI.MyShipInfo;
		}
		// Planet setup runs once, only while no ship is known, and waits until the player has
		// spent over 2 seconds in the current encounter; it then takes the planet's location, the
		// parent interior (master only) and detaches from its parent.
		if (!this.SetupFromGamePlanet && this.CurrentShip == null)
		{
			PLGamePlanet plgamePlanet = PLNetworkManager.Instance.CurrentGame as PLGamePlanet;
			if (plgamePlanet != null)
			{
				if (PLEncounterManager.Instance.GetCPEI() != null && PLEncounterManager.Instance.GetCPEI().GetTimePlayerInEncounter() > 2f)
				{
					this.SetupFromGamePlanet = true;
					this.MyCurrentTLI = plgamePlanet.GetComponent<PLTeleportationLocationInstance>();
					if (PhotonNetwork.isMasterClient)
					{
						this.MyInterior = base.GetComponentInParent<PLInterior>();
					}
					if (base.GetComponent<PLAmbientSFXControl>() != null)
					{
						base.GetComponent<PLAmbientSFXControl>().Reset();
					}
					base.transform.parent = null;
				}
			}
		}
		// The layer depends on whether a ship is known; it is pushed to direct children only, and
		// only when it differs, so unchanged frames do no work.
		int layerByIndex = (this.CurrentShip != null) ? 11 : 14;
		if (base.gameObject.layer != layerByIndex)
		{
			base.gameObject.layer = layerByIndex;
			foreach (object obj in base.transform)
			{
				Transform transform = (Transform)obj;
				transform.gameObject.layer = layerByIndex;
			}
		}
		if (this.MySkinnedMeshRenderer != null)
		{
			this.MySkinnedMeshRenderer.enabled = true;
		}
		foreach (Renderer renderer in this.MyRenderers)
		{
			if (renderer != null)
			{
				renderer.enabled = true;
			}
		}
		// Lerping toward 0 with t of deltaTime times 0.05 decays alertness by about 5 percent per
		// second, so 10 falls to about 9.5 after one second.
		this.Alertness = Mathf.Lerp(this.Alertness, 0f, Time.deltaTime * 0.05f);
		if (this.MyAnim != null && this.MyCharacterController != null)
		{
			this.MyAnim.logWarnings = false;
			this.MyAnim.SetFloat("Forward", this.DeltaPositionSmooth.magnitude);
			// Falling is the downward speed per second from the last position change, scaled by
			// 0.3.
			this.MyAnim.SetFloat("Falling", -this.PositionDelta.y / Time.deltaTime * 0.3f);
			this.MyAnim.SetBool("IsDead", this.IsDead);
		}
		if (this.Health <= 0.01f)
		{
			this.IsDead = true;
		}
		// PlayedDeathSFX keeps the death sound to a single post; an empty sound name skips it.
		if (this.IsDead && !this.PlayedDeathSFX)
		{
			this.PlayedDeathSFX = true;
			if (this.DeathSFX != string.Empty)
			{
				PLMusic.PostEvent(this.DeathSFX, base.gameObject);
			}
		}
		if (this.timeDead > this.DestroyWhenDead_Seconds && this.photonView.isMine)
		{
			PhotonNetwork.Destroy(base.gameObject);
		}
	}

	// Token: 0x04002F19 RID: 12057
	public Transform MeleeDamageLoc;

	// Token: 0x04002F1C RID: 12060
	public string DeathSFX;

	// Token: 0x04002F1D RID: 12061
	protected bool PlayedDeathSFX;

	// Token: 0x04002F1E RID: 12062
	protected float DestroyWhenDead_Seconds;

	// Token: 0x04002F20 RID: 12064
	private float m_MeleeRange;

	// Token: 0x04002F21 RID: 12065
	private float m_Alertness;

	// Token: 0x04002F22 RID: 12066
	private bool SetupFromGamePlanet;
}
