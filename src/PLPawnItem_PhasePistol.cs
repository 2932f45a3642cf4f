/*
 * A hand-held gun that, on each active update, works out who the owner's aim ray passes near,
 * decides whether the owner (the local human or a bot) may fire, tracks overheat, and fires a
 * raycast-aimed bolt. OnActive gates the shot, and InternalFireShot spends ammo around
 * InternalFireSingleShot. That method raycasts with random spread, calls FireShot locally, and
 * sends the same point, normal and bolt ID to other clients. FireShot adds heat and an accuracy
 * penalty, which OnActive and the next shot's spread then read. DrawGUI draws a crosshair whose
 * gap follows that penalty and whose colour follows the aim state.
 */
using UnityEngine;
using UnityEngine.XR;

public class PLPawnItem_PhasePistol : PLPawnItem_Gun
{
	/// <summary>
	/// Recomputed on every OnActive. It starts at NEUTRAL and becomes ENEMY if any enemy pawn lies
	/// near the aim ray; otherwise it becomes FRIENDLY when the pawn has an active screen. FRIENDLY
	/// blocks firing and turns the crosshair green.
	/// </summary>
	private EAimFireState AimFireState;

	/// <summary>
	/// Seconds that must pass between shots while fire is held; a fresh press ignores it. The stat
	/// panel shows 1 / delay, so 0.2 reads as 5.0.
	/// </summary>
	protected float MinAutoFireDelay;

	// 1 is the base accuracy the spread comment below works from; nothing else sets it.
	protected float Accuracy = 1f;

	protected string AnimName_Fire;

	/// <summary>
	/// Makes the overheat sound play once per overheat; it is cleared when heat returns to zero.
	/// </summary>
	private bool hasPlayedOverheat;

	public PLPawnItem_PhasePistol()
	{
		AIEffectiveRange = 50f;
		m_MarketPrice = 1500;
		MyUtilityType = EItemUtilityType.E_DAMAGE;
		MinAutoFireDelay = 0.2f;
	}

	protected override GameObject GetGunPrefab()
	{
		return PLGlobal.Instance.PhasePistolPrefab;
	}

	public override string GetTypeString()
	{
		return "Phase Pistol";
	}

	public override void OnActive()
	{
		base.OnActive();
		if (MySetupPawn != null && MySetupPawn.GetPlayer() != null)
		{
			AimFireState = EAimFireState.NEUTRAL;
			var allPawns = PLGameStatic.Instance.AllPawns;
			foreach (PLPawn pLPawn in allPawns)
			{
				// For other pawns, outside VR, or with no gun model, the aim segment runs 500
				// units along the camera forward; the local VR pawn aims from the muzzle instead.
				// Each target is a 1.2-unit segment up from the pawn's origin.
				float num = 0f;
				if (!XRSettings.enabled || MySetupPawn != PLNetworkManager.Instance.MyLocalPawn || MyGunInstance == null)
				{
					num = PLGlobal.ClosestSqDistBetweenTwoSegments(MySetupPawn.PawnCamera.position, MySetupPawn.PawnCamera.position + MySetupPawn.PawnCamera.forward * 500f, pLPawn.transform.position, pLPawn.transform.position + pLPawn.transform.up * 1.2f);
				}
				else
				{
					num = PLGlobal.ClosestSqDistBetweenTwoSegments(MyGunInstance.ProjSpawn.position, MyGunInstance.ProjSpawn.position + MyGunInstance.ProjSpawn.forward * 500f, pLPawn.transform.position, pLPawn.transform.position + pLPawn.transform.up * 1.2f);
				}
				// A squared distance under 0.3 means about 0.55 units. Once set, ENEMY is never
				// cleared by a later pawn in the loop.
				if (pLPawn != MySetupPawn && pLPawn != null && num < 0.3f && !pLPawn.IsDead && pLPawn.HadRecentLOSSuccessToTarget(MySetupPawn) && pLPawn.MyPlayer != null && pLPawn.MyPlayer.TeamID != MySetupPawn.MyPlayer.TeamID)
				{
					AimFireState = EAimFireState.ENEMY;
				}
			}
			if (MySetupPawn.MyActiveScreen != null && AimFireState != EAimFireState.ENEMY)
			{
				AimFireState = EAimFireState.FRIENDLY;
			}
			// Gate for the local human: no menus, dialogue, tab menu or order menu, camera in
			// LocalPawn mode, not sprinting, not dead, and not aiming at a friendly. Holding
			// unlock_mouse blocks firing unless jetpack visuals are shown.
			bool flag = (!(PLInput.Instance.GetButton(PLInput.EInputActionName.unlock_mouse) && !MySetupPawn.ShowJetpackVisuals) && !MySetupPawn.IsDead && MySetupPawn == PLNetworkManager.Instance.MyLocalPawn && !MySetupPawn.IsSprinting && AimFireState != EAimFireState.FRIENDLY && !PLNetworkManager.Instance.MainMenu.IsActive() && PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0 && PLCameraSystem.Instance != null && PLCameraSystem.Instance.GetModeString() == "LocalPawn" && PLTabMenu.Instance != null && !PLTabMenu.Instance.TabMenuActive && PLTabMenu.Instance.DialogueMenu != null && PLTabMenu.Instance.DialogueMenu.CurrentActorInstance == null && PLTabMenu.Instance.TargetContainer == null) && !PLTabMenu.Instance.IsDisplayingOrderMenu();
			bool flag2 = PLInput.Instance.GetButtonDown(PLInput.EInputActionName.fire) && flag;
			bool flag3 = PLInput.Instance.GetButton(PLInput.EInputActionName.fire) && flag;
			// From here, flag means fire is held and allowed, and flag2 means it was pressed this
			// frame.
			flag = flag3;
			// Bots replace the human gate. They fire only on the master client when their
			// controller asks for damage, and they stop above heat 1, before the 1.15 overheat
			// trip. A bot also regains one round per update.
			if (MySetupPawn.MyPlayer.IsBot)
			{
				flag = false;
				PLBotController pLBotController = MySetupPawn.MyController as PLBotController;
				if (pLBotController != null)
				{
					flag = !MySetupPawn.IsDead && pLBotController.AI_ItemUtilityRequest == EItemUtilityType.E_DAMAGE && pLBotController.AI_ShouldUseActiveItem && PhotonNetwork.isMasterClient;
					if (UsesHeat && base.Heat > 1f)
					{
						flag = false;
					}
				}
				if (UsesAmmo && base.AmmoCurrent < base.AmmoMax)
				{
					base.AmmoCurrent++;
				}
			}
			// Hysteresis: overheat trips above 1.15 and clears only once heat is back to 0 or
			// below, so the gun stays locked for the whole cool-down.
			if (base.IsOverheated)
			{
				if (!hasPlayedOverheat)
				{
					PLMusic.PostEvent("play_sx_player_item_phasepistol_overheat", MySetupPawn.gameObject);
					hasPlayedOverheat = true;
				}
				if (base.Heat <= 0f)
				{
					base.IsOverheated = false;
					hasPlayedOverheat = false;
				}
			}
			else if (base.Heat > 1.15f)
			{
				base.IsOverheated = true;
			}
			UpdateOverheatPS();
			// A fresh press fires at once. A held button fires only once more than
			// MinAutoFireDelay has passed, e.g. 0.25 s after the last shot with a 0.2 delay.
			if (!flag || base.IsOverheated || (UsesAmmo && base.AmmoCurrent <= 0) || (!flag2 && !(Time.time - LastFireTime > MinAutoFireDelay)))
			{
				return;
			}
			LastFireTime = Time.time;
			InternalFireShot();
		}
	}

	/// <summary>
	/// Builds the overheat particle system once per gun instance, parented at the muzzle, then
	/// keeps its layer matched to the pawn and toggles its emission with IsOverheated.
	/// </summary>
	private void UpdateOverheatPS()
	{
		if (MyGunInstance != null)
		{
			if (base.IsOverheated)
			{
				if (!MyGunInstance.HasSetupOverheatPS)
				{
					MyGunInstance.HasSetupOverheatPS = true;
					GameObject obj = Object.Instantiate(PLGlobal.Instance.OverheatPSPrefab, Vector3.zero, Quaternion.identity, MyGunInstance.ProjSpawn);
					obj.transform.localRotation = Quaternion.identity;
					obj.transform.localPosition = Vector3.zero;
					obj.transform.localScale = Vector3.one;
					MyGunInstance.OverheatPS = obj.GetComponent<ParticleSystem>();
					MyGunInstance.OverheatPSEmmModule = MyGunInstance.OverheatPS.emission;
				}
				if (MyGunInstance.OverheatPS.gameObject.layer != base.MySetupPawn.gameObject.layer)
				{
					MyGunInstance.OverheatPS.gameObject.layer = base.MySetupPawn.gameObject.layer;
				}
				MyGunInstance.OverheatPSEmmModule.enabled = true;
			}
			else if (MyGunInstance.HasSetupOverheatPS)
			{
				MyGunInstance.OverheatPSEmmModule.enabled = false;
			}
		}
	}

	/// <summary>
	/// OnActive has already checked that ammo is above zero, so FireShot's ammo check passes before
	/// the decrement here. Firing also drops the pawn's cloak.
	/// </summary>
	protected virtual void InternalFireShot()
	{
		InternalFireSingleShot();
		if (UsesAmmo)
		{
			AmmoCurrent--;
		}
		OnFire_ChanceForAmmo();
		if (MySetupPawn != null)
		{
			MySetupPawn.Cloaked = false;
		}
	}

	protected virtual void InternalFireSingleShot()
	{
		// The spread grows with the pawn's accuracy rating. With Accuracy 1 and rating 0 it is
		// 0.005; with rating 2 it is 0.005 + 0.03 / 1.01 ≈ 0.035. It is added to the unit forward
		// as a random offset before normalising.
		float angleMaxSpreadRad = Mathf.Clamp01(2f - Accuracy) * 0.005f + MySetupPawn.CurrentAccuracyRating * 0.015f / (Accuracy + 0.01f);
		Vector3 onUnitSphere = Random.onUnitSphere;
		Ray ray2;
		// The local VR pawn aims from the muzzle when the right-hand tracking position is nonzero,
		// and from the centre eye otherwise.
		if (XRSettings.enabled && MySetupPawn == PLNetworkManager.Instance.MyLocalPawn)
		{
			Ray ray;
			if (PLInput.Instance.GetRightHandPositionVRMotion() != Vector3.zero)
			{
				ray = new Ray(MyGunInstance.ProjSpawn.position, (MyGunInstance.ProjSpawn.forward + onUnitSphere * angleMaxSpreadRad).normalized);
			}
			else
			{
				Transform centerEyeAnchor = PLCameraSystem.GetCenterEyeAnchor();
				ray = new Ray(centerEyeAnchor.position, (centerEyeAnchor.forward + onUnitSphere * angleMaxSpreadRad).normalized);
			}
			ray2 = ray;
		}
		else if (MySetupPawn.GetPlayer() != null && MySetupPawn.GetPlayer().IsBot && MySetupPawn.MyController.AI_Item_Target != null)
		{
			Vector3 position = MySetupPawn.MyController.AI_Item_Target.position;
			Vector3 position2 = MySetupPawn.VerticalMouseLook.transform.position;
			ray2 = new Ray(MySetupPawn.VerticalMouseLook.transform.position, (position - position2 + onUnitSphere * angleMaxSpreadRad).normalized);
		}
		else
		{
			Vector3 position3 = MySetupPawn.PawnCamera.position;
			Vector3 forward = MySetupPawn.PawnCamera.forward;
			Vector3 vector6 = onUnitSphere * angleMaxSpreadRad;
			ray2 = new Ray(position3, (forward + vector6).normalized);
		}
		RaycastHit hitInfo = default(RaycastHit);
		Vector3 point = default(Vector3);
		Vector3 normal = default(Vector3);
		Collider collider = null;
		// On a miss within 5000 units, the bolt is sent to a point 100 units along the ray, with
		// the normal facing back along it.
		if (Physics.Raycast(ray2, out hitInfo, 5000f, 2 | MySetupPawn.GetCurrentRaycastCollisionMask() | 32768))
		{
			point = hitInfo.point;
			normal = hitInfo.normal;
			collider = hitInfo.collider;
		}
		else
		{
			point = ray2.origin + ray2.direction * 100f;
			normal = -ray2.direction;
		}
		// Takes the current counter as the bolt ID and then advances it by 10 in total. For
		// example, a counter of 30 yields bolt 30 and leaves 40.
		int newBoltID = MySetupPawn.BoltIDCounter++;
		MySetupPawn.BoltIDCounter += 9;
		FireShot(point, normal, newBoltID, collider);
		// Other clients replay the shot with the same point, normal and bolt ID rather than
		// re-rolling spread.
		PLServer.Instance.photonView.RPC("PhasePistol_FireShot", PhotonTargets.Others, MySetupPawn.GetPlayer().GetPlayerID(), NetID, point, normal, newBoltID);
	}

	protected virtual float CalcDamageDone()
	{
		// Level 0 gives 15 and level 3 gives 33.
		return 15f + 6f * Level;
	}

	protected virtual GameObject CreateBoltGO()
	{
		return Object.Instantiate(PLGlobal.Instance.LaserPistolBoltPrefab);
	}

	/// <summary>
	/// Adds to the bolt's damage multiplier: 0.1 per point in talent slot 2, 0.1 × strength for own
	/// SPICY effects, and 0.04 × strength for SPICY_TEAM effects found in either the pawn's own
	/// list or its teammates' list.
	/// </summary>
	protected void SetupNewBoltDamage(PLBolt newBolt)
	{
		newBolt.DamageDoneMultiplier += 0.1f * MySetupPawn.GetPlayer().Talents[2];
		foreach (PawnStatusEffect mySetupPawn_StatusEffect in MySetupPawn.MyStatusEffects)
		{
			if (mySetupPawn_StatusEffect != null)
			{
				if (mySetupPawn_StatusEffect.Type == EPawnStatusEffectType.SPICY)
				{
					newBolt.DamageDoneMultiplier += 0.1f * mySetupPawn_StatusEffect.Strength;
				}
				else if (mySetupPawn_StatusEffect.Type == EPawnStatusEffectType.SPICY_TEAM)
				{
					newBolt.DamageDoneMultiplier += 0.04f * mySetupPawn_StatusEffect.Strength;
				}
			}
		}
		foreach (PawnStatusEffect item in MySetupPawn.MyStatusEffects_FromTeammates)
		{
			if (item != null && item.Type == EPawnStatusEffectType.SPICY_TEAM)
			{
				newBolt.DamageDoneMultiplier += 0.04f * item.Strength;
			}
		}
	}

	public virtual void FireShot(Vector3 aimAtPoint, Vector3 destNormal, int newBoltID, Collider hitCollider)
	{
		// Runs on every client. It does nothing when there is no pawn or when an ammo-using gun is
		// empty.
		if (!(MySetupPawn != null) || (UsesAmmo && AmmoCurrent <= 0))
		{
			return;
		}
		GameObject obj = CreateBoltGO();
		PLBolt component = obj.GetComponent<PLBolt>();
		component.DamageDone = CalcDamageDone();
		// The bolt always starts at the muzzle, even when the ray came from the camera or eye.
		component.Setup(MyGunInstance.ProjSpawn.position, aimAtPoint, destNormal, Vector3.zero, null, MySetupPawn, newBoltID, hitCollider);
		if (MySetupPawn.GetPlayer() != null)
		{
			SetupNewBoltDamage(component);
		}
		MySetupPawn.MyIK.ShotFeedbackAmt += 0.05f;
		// This penalty widens the next shot's spread and the crosshair gap.
		MySetupPawn.CurrentAccuracyRating += 2f;
		if (AnimName_Fire != string.Empty)
		{
			MySetupPawn.MyAnim.SetTrigger(AnimName_Fire);
		}
		// From zero heat with no cooling in between, eight shots reach 1.12 and the ninth reaches
		// 1.26, which trips overheat.
		base.Heat += 0.14f;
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
		// Set here too, so shots replayed from the network update the fire timer.
		LastFireTime = Time.time;
		PLMusic.PostEvent("play_player_item_blaster_shoot", MySetupPawn.gameObject);
		if (MyGunInstance.MuzzleFlash != null)
		{
			MyGunInstance.MuzzleFlash.Emit(5);
		}
	}

	public override void DrawGUI()
	{
		base.DrawGUI();
		if (!(PLCameraSystem.Instance != null) || !(PLCameraSystem.Instance.CurrentCameraMode.GetModeString() == "LocalPawn") || !(PLTabMenu.Instance != null) || PLTabMenu.Instance.TabMenuActive || XRSettings.enabled)
		{
			return;
		}
		float num = 8f;
		float num2 = 2f;
		// The gap is max(10, rating × 15) / Accuracy pixels. A rating of 2 gives a 30-pixel gap,
		// and 0 gives the 10-pixel minimum. Each arm is 8 long and 2 thick.
		float num3 = Mathf.Max(10f, MySetupPawn.CurrentAccuracyRating * 15f) / Accuracy;
		Color color = Color.white;
		if (AimFireState == EAimFireState.ENEMY)
		{
			color = Color.red;
		}
		else if (AimFireState == EAimFireState.FRIENDLY)
		{
			color = Color.green;
		}
		GUI.color = color;
		// Draws the left, right, lower and upper arms in that order around the screen centre.
		GUI.DrawTexture(new Rect(Screen.width * 0.5f - num - num3, Screen.height * 0.5f - num2 * 0.5f, num, num2), PLGlobal.Instance.WhitePixel);
		GUI.DrawTexture(new Rect(Screen.width * 0.5f + num3, Screen.height * 0.5f - num2 * 0.5f, num, num2), PLGlobal.Instance.WhitePixel);
		GUI.DrawTexture(new Rect(Screen.width * 0.5f - num2 * 0.5f, Screen.height * 0.5f + num3, num2, num), PLGlobal.Instance.WhitePixel);
		GUI.DrawTexture(new Rect(Screen.width * 0.5f - num2 * 0.5f, Screen.height * 0.5f - num3 - num, num2, num), PLGlobal.Instance.WhitePixel);
		GUI.color = Color.white;
	}

	public override bool IsAiming()
	{
		// Right-click aiming applies only to the local pawn outside VR.
		if (!XRSettings.enabled && PLInput.Instance.GetButton(PLInput.EInputActionName.right_click) && PLNetworkManager.Instance != null)
		{
			return MySetupPawn == PLNetworkManager.Instance.MyLocalPawn;
		}
		return false;
	}

	public override string GetItemName()
	{
		return "Фазовый пистолет" + GetItemEnd();
	}

	public override string GetExtraLineLeft()
	{
		return base.GetExtraLineLeft() + "Damage\nFire Rate\nAccuracy\n";
	}

	public static PLWare CreateRandom(float inRarity, int inSeed)
	{
		PLRand pLRand = new PLRand(inSeed);
		// The level is round(r^rarity × 3) for a seeded r in [0,1). With r = 0.6, a rarity of 1
		// gives 1.8 → 2, and a rarity of 2 gives 1.08 → 1.
		PLPawnItem obj = new PLPawnItem_PhasePistol
		{
			PawnItemType = EPawnItemType.E_PHASEPISTOL,
			Level = Mathf.RoundToInt(Mathf.Pow((float)pLRand.NextDouble(), inRarity) * 3f)
		};
		return obj;
	}

	public override string GetStatLineLeft()
	{
		if (!UsesAmmo)
		{
			return base.GetStatLineLeft();
		}
		return base.GetStatLineLeft() + "Ammo\n";
	}

	public override string GetStatLineRight()
	{
		if (!UsesAmmo)
		{
			return base.GetStatLineRight();
		}
		// The ammo row is appended only for guns that use ammo, matching GetStatLineLeft.
		return base.GetStatLineRight() + AmmoMax + "\n";
	}

	public override string GetExtraLineRight()
	{
		// Values are listed in label order: damage, shots per second and accuracy × 10. At level 0
		// they read 15, 5.0 and 10.
		return base.GetExtraLineRight() + CalcDamageDone().ToString("0") + "\n" + (1f / MinAutoFireDelay).ToString("0.0") + "\n" + (Accuracy * 10f).ToString("0") + "\n";
	}
}
