/*
 * Melee creature that chases the closest pawn and strikes at close range. Every client fades its
 * rim colour, rim power and child light toward their defaults, and the MeleeAttack RPC flashes
 * them red; after death they fade to black. Only the owner steers: it adds separation, chase and
 * gravity to a copy of AddedVel, moves the CharacterController, and lets the stored AddedVel
 * decay.
 */
using UnityEngine;

public class PLBrainCreature : PLCreature
{
	protected Vector3 AddedVel;

	private float yVel;

	private float LastAttackTime;

	private Material RendererMat;

	private Color DefaultMatColor;

	private Color MatColor;

	private float DefaultRimPower;

	private float RimPower;

	private Light light;

	protected override void Start()
	{
		base.Start();
		MaxHealth = 85f;
		Health = MaxHealth;
		MeleeRange = 6f;
		MeleeDamage = 10f;
		MeleeMinAngle = -0.5f;
		DisplayTextHeight = 3f;
		RendererMat = MySkinnedMeshRenderer.material;
		DefaultMatColor = RendererMat.GetColor("_RimColor");
		MatColor = DefaultMatColor;
		DefaultRimPower = RendererMat.GetFloat("_RimPower");
		RimPower = DefaultRimPower;
		DeathSFX = "play_sx_creature_braincreature_death";
		light = GetComponentInChildren<Light>();
		PLMusic.PostEvent("play_sx_creature_braincreature_idle", base.gameObject);
	}//protected override void Start()

	[PunRPC]
	public void MeleeAttack()
	{
		OnMeleeAttackFrame();
		MatColor = Color.red * 3f;
		RimPower = DefaultRimPower * 2f;
		PLMusic.PostEvent("play_sx_creature_braincreature_attack", base.gameObject);
	}//public void MeleeAttack()

	public override string GetName()
	{
		return "???";
	}

	protected override void Update()
	{
		base.Update();
		PLPawn pLPawn = null;
		float num = 700f + Alertness * 3600f;
		Vector3 addedVel = AddedVel;
		if (!IsDead)
		{
			// The blend factor is 3·deltaTime, about 0.05 per frame at 60 fps.
			MatColor = Color.Lerp(MatColor, DefaultMatColor, Mathf.Clamp01(3f * Time.deltaTime));
			RimPower = Mathf.Lerp(RimPower, DefaultRimPower, Mathf.Clamp01(3f * Time.deltaTime));
		}
		else
		{
			MatColor = Color.Lerp(MatColor, Color.black * 0f, Mathf.Clamp01(2f * Time.deltaTime));
			RimPower = Mathf.Lerp(RimPower, 0f, Mathf.Clamp01(2f * Time.deltaTime));
			PLMusic.PostEvent("stop_sx_creature_braincreature_idle", base.gameObject);
		}
		if (RendererMat != null)
		{
			RendererMat.SetColor("_RimColor", MatColor);
			RendererMat.SetFloat("_RimPower", RimPower);
			if (light != null)
			{
				light.color = MatColor;
				// The light shows only when the local player is in the creature's TLI.
				light.enabled = PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.MyCurrentTLI == MyCurrentTLI;
			}
		}
		if (Lifetime <= 1f || !photonView.isMine || IsDead)
		{
			return;
		}
		// Creatures within 2 units push it away horizontally by 7·(4 − d²); for example, d² = 1
		// gives 21. Its own entry has zero offset, which normalizes to zero and adds nothing.
		foreach (PLCreature allCreature in PLGameStatic.Instance.AllCreatures)
		{
			if (!(allCreature != null) || allCreature.IsDead)
			{
				continue;
			}
			float num2 = Vector3.SqrMagnitude(base.transform.position - allCreature.transform.position);
			if (num2 < 4f)
			{
				addedVel += Vector3.ProjectOnPlane(base.transform.position - allCreature.transform.position, Vector3.up).normalized * 7f * Mathf.Clamp(4f - num2, 0f, 4f);
			}
		}
		foreach (PLPawn allPawn in PLGameStatic.Instance.AllPawns)
		{
			// There is no friendliness check. Any live, uncloaked, non-preview pawn can be chosen.
			if (!(allPawn != null) || allPawn.IsDead || allPawn.PreviewPawn || allPawn.Cloaked)
			{
				continue;
			}
			float num3 = Vector3.SqrMagnitude(base.transform.position - allPawn.transform.position);
			if (HadRecentLOSSuccessToTarget(allPawn))
			{
				num3 *= 0.1f;
			}
			if (num3 < num)
			{
				num = num3;
				pLPawn = allPawn;
			}
		}
		if (pLPawn != null)
		{
			Vector3 normalized = (pLPawn.transform.position - MeleeDamageLoc.position).normalized;
			Quaternion quaternion = PLGlobal.SafeLookRotation(normalized, Vector3.up);
			float sqrMagnitude = Vector3.SqrMagnitude(MeleeDamageLoc.position - pLPawn.transform.position);
			// Squared distance is compared with 0.9·MeleeRange, not its square. With MeleeRange 6,
			// an attack needs d² under 5.4 (about 2.3 units), no damage in the last 0.1 s, and a
			// facing dot above −0.5.
			if (sqrMagnitude < MeleeRange * 0.9f && Time.time - LastDamageTakenTime > 0.1f && Vector3.Dot(normalized, base.transform.forward) > Mathf.Clamp(MeleeMinAngle, -1f, 0.93f))
			{
				if (Time.time - LastAttackTime > 1f)
				{
					LastAttackTime = Time.time;
					photonView.RPC("MeleeAttack", PhotonTargets.All);
				}
				base.transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.Euler(new Vector3(0f, quaternion.eulerAngles.y, 0f)), Time.deltaTime);
			}
			else if (sqrMagnitude > MeleeRange * 0.3f)
			{
				addedVel += Vector3.ProjectOnPlane(normalized, Vector3.up) * 10f;
				base.transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.Euler(new Vector3(0f, quaternion.eulerAngles.y, 0f)), Time.deltaTime * 4f);
			}
			else
			{
				base.transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.Euler(new Vector3(0f, quaternion.eulerAngles.y, 0f)), Time.deltaTime);
			}
		}
		// Gravity is 16 per second with deltaTime capped at 0.05. While grounded, yVel resets to
		// −1, so fall speed does not build up.
		yVel -= 16f * Mathf.Clamp(Time.deltaTime, 0f, 0.05f);
		addedVel.y += yVel;
		MyCharacterController.Move(addedVel * Time.deltaTime);
		if (MyCharacterController.isGrounded)
		{
			yVel = -1f;
		}
		// Separation, chase and gravity live only in the local copy. Only the stored AddedVel
		// carries over, decaying toward zero.
		AddedVel = Vector3.Lerp(AddedVel, Vector3.zero, Mathf.Clamp01(Time.deltaTime * 4f));
	}//protected override void Update()
}
