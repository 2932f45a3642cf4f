/*
 * A piercing beam variant of the phase pistol. It keeps the parent's aiming, raycast, overheat and
 * networking path, but swaps the bolt and gun models. It also fires more slowly, always carries
 * ammo, deals more damage and adds more heat per shot.
 */
using UnityEngine;

public class PLPawnItem_PierceLaserPistol : PLPawnItem_PhasePistol
{
	public PLPawnItem_PierceLaserPistol()
	{
		m_MarketPrice = 2000;
		// Shown as a fire rate of 3.3.
		MinAutoFireDelay = 0.3f;
		// Beam pistols (the heavy one too) start loaded with 12 rounds; an ammo refill tops them up by a fifth.
		UsesAmmo = true;
		AmmoMax = 12;
		AmmoCurrent = AmmoMax;
	}

	protected override GameObject CreateBoltGO()
	{
		return Object.Instantiate(PLGlobal.Instance.PiercingLaserPistolBoltPrefab);
	}

	public override void FireShot(Vector3 aimAtPoint, Vector3 destNormal, int newBoltID, Collider hitCollider)
	{
		// Unlike the parent, it also refuses to fire while sprinting, and it checks ammo whether
		// or not UsesAmmo is set.
		if (!(MySetupPawn != null) || MySetupPawn.IsSprinting || AmmoCurrent <= 0)
		{
			return;
		}
		GameObject obj = CreateBoltGO();
		PLBolt component = obj.GetComponent<PLBolt>();
		component.DamageDone = CalcDamageDone();
		component.Setup(MyGunInstance.ProjSpawn.position, aimAtPoint, destNormal, Vector3.zero, null, MySetupPawn, newBoltID, hitCollider);
		if (MySetupPawn.GetPlayer() != null)
		{
			SetupNewBoltDamage(component);
		}
		// Gives more recoil feedback than the parent but half its accuracy penalty. At 0.2 heat
		// per shot, six shots from zero reach 1.2 and overheat.
		MySetupPawn.MyIK.ShotFeedbackAmt += 0.07f;
		MySetupPawn.CurrentAccuracyRating += 1f;
		base.Heat += 0.2f;
		Transform[] componentsInChildren = obj.GetComponentsInChildren<Transform>();
		foreach (Transform transform in componentsInChildren)
		{
			if (MySetupPawn != null && MySetupPawn.GetPlayer() != null && MySetupPawn.GetPlayer().OnPlanet)
			{
				transform.gameObject.layer = 10;
			}
			else
			{
				transform.gameObject.layer = 11;
			}
		}
		LastFireTime = Time.time;
		PLMusic.PostEvent("play_player_item_blaster_shoot", MySetupPawn.gameObject);
		if (MyGunInstance.MuzzleFlash != null)
		{
			MyGunInstance.MuzzleFlash.Emit(15);
		}
	}

	public static PLWare CreateRandom(float inRarity, int inSeed)
	{
		PLRand pLRand = new PLRand(inSeed);
		PLPawnItem obj = new PLPawnItem_PierceLaserPistol
		{
			PawnItemType = EPawnItemType.E_PIERCING_BEAM_PISTOL,
			Level = Mathf.RoundToInt(Mathf.Pow((float)pLRand.NextDouble(), inRarity) * 3f)
		};
		return obj;
	}

	public override string GetItemName()
	{
		return "Лучевой пистолет" + GetItemEnd();
	}

	protected override GameObject GetGunPrefab()
	{
		return PLGlobal.Instance.PiercingBeamPistolPrefab;
	}

	protected override float CalcDamageDone()
	{
		// Level 0 gives 20 and level 3 gives 44.
		return 20f + 8f * Level;
	}
}
