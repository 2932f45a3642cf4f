/*
 * Base for hand-held guns, managing the gun's visible instance and heat. Setup builds the instance
 * once, hidden, under the target parent. OnActive and OnInActive show or hide it. OnUpdate cools
 * heat each frame, re-parents the instance and copies the pawn's layer onto every child. UnSetup
 * destroys the instance and clears the cached children. OnFire_ChanceForAmmo is a shared firing
 * hook that may grant bonus ammo, reports the shot and removes cloaking.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.XR;

public class PLPawnItem_Gun : PLPawnItem
{
	public PLPawnItem_Gun()
	{
		// Held in the hands: it takes an item slot (ServerEquip) and can be the active item.
		CanBeEquipped = true;
	}

	protected float LastFireTime;

	protected float LastGiveAmmoTime;

	protected PLPawnItemInstance MyGunInstance;

	protected float HeatToGive;

	/// <summary>
	/// Cached children of the gun instance, used for layer syncing; UnSetup clears it together with
	/// the instance.
	/// </summary>
	private Transform[] gunChildTransforms;

	public override GameObject GetVisualPrefab()
	{
		return GetGunPrefab();
	}

	protected virtual GameObject GetGunPrefab()
	{
		return PLGlobal.Instance.LaserPistolPrefab;
	}

	public override void UnSetup()
	{
		base.UnSetup();
		// Teardown only happens when an instance exists, so a repeated UnSetup does nothing.
		if ((bool)MyGunInstance)
		{
			Object.Destroy(MyGunInstance.gameObject);
			MyGunInstance = null;
			gunChildTransforms = null;
			EquipID = -1;
		}
	}

	public IEnumerator LateExtraAmmoReload()
	{
		// The refill comes 0.25 s after the shot. It adds the ceiling of a fifth of AmmoMax: with
		// 12 maximum that is ceil(2.4) = 3, then clamped to the maximum.
		yield return new WaitForSeconds(0.25f);
		AmmoCurrent += Mathf.CeilToInt(AmmoMax * 0.2f);
		AmmoCurrent = Mathf.Clamp(AmmoCurrent, 0, AmmoMax);
		if ((bool)MyGunInstance)
		{
			PLMusic.PostEvent("play_sx_player_item_grenadelauncher_ammorefill", MyGunInstance.gameObject);
		}
	}

	protected void OnFire_ChanceForAmmo()
	{
		// Bonus ammo is only rolled for the local player's own pawn on an ammo gun. The coroutine
		// runs on the gun instance, so it needs one to exist.
		if (UsesAmmo && (bool)MyGunInstance && MySetupPawn == PLNetworkManager.Instance.MyLocalPawn)
		{
			// The talent value is a percent chance: a value of 5 gives a 5% chance per shot.
			float num = PLNetworkManager.Instance.LocalPlayer.Talents[49] * 0.01f;
			if (num > 0f && Random.value < num)
			{
				MyGunInstance.StartCoroutine(LateExtraAmmoReload());
			}
		}
		// Only the local player's shots are counted by the progress manager.
		if ((bool)MySetupPawn && (bool)MySetupPawn.GetPlayer() && MySetupPawn.GetPlayer() == PLNetworkManager.Instance.LocalPlayer)
		{
			PLGameProgressManager.Instance.OnFiredShot();
		}
		if ((bool)MySetupPawn)
		{
			// Firing always drops the pawn's cloak.
			MySetupPawn.Cloaked = false;
		}
	}

	public override void VRPositionUpdate()
	{
		if (XRSettings.enabled)
		{
			PLCameraMode_Pilot pLCameraMode_Pilot = PLCameraSystem.Instance.CurrentCameraMode as PLCameraMode_Pilot;
			// In VR, the gun follows the tracked hand only in the local-pawn camera or pilot
			// camera mode 3.
			if ((PLCameraSystem.Instance.CurrentCameraMode.GetModeString() == "LocalPawn" || (pLCameraMode_Pilot != null && pLCameraMode_Pilot.CameraMode == 3)) && (bool)MyGunInstance)
			{
				// The left hand is used when that option is 1 and it is tracked; otherwise the
				// right hand is used if it is tracked. A zero position counts as untracked and
				// leaves the gun where it is.
				if (PLXMLOptionsIO.Instance.CurrentOptions.GetStringValueAsInt("LeftHandEquip") == 1 && PLInput.Instance.GetLeftHandPositionVRMotion() != Vector3.zero)
				{
					MyGunInstance.transform.position = PLCameraSystem.Instance.LeftHandItemTransform.position;
					MyGunInstance.transform.rotation = PLCameraSystem.Instance.LeftHandItemTransform.rotation;
				}
				else if (PLInput.Instance.GetRightHandPositionVRMotion() != Vector3.zero)
				{
					MyGunInstance.transform.position = PLCameraSystem.Instance.RightHandItemTransform.position;
					MyGunInstance.transform.rotation = PLCameraSystem.Instance.RightHandItemTransform.rotation;
				}
			}
		}
	}

	public override void Setup(PLPawn inPawn, PLPawnInventory inInventory)
	{
		if (!inPawn)
		{
			return;
		}
		base.Setup(inPawn, inInventory);
		// The instance is built once; later Setup calls reuse it.
		if (!MyGunInstance)
		{
			GameObject gameObject = Object.Instantiate(GetGunPrefab(), GetTargetParentTransform().position, GetTargetParentTransform().rotation);
			gameObject.transform.parent = GetTargetParentTransform();
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.transform.localRotation = Quaternion.identity;
			MyGunInstance = gameObject.GetComponent<PLPawnItemInstance>();
			Renderer componentInChildren = MyGunInstance.GetComponentInChildren<Renderer>();
			if ((bool)componentInChildren)
			{
				MySetupPawn.AddCustomLightingMaterial(componentInChildren);
			}
			// It starts hidden and OnActive shows it, so a gun that was set up but never made
			// active stays invisible.
			MyGunInstance.gameObject.SetActive(value: false);
		}
	}

	public override void OnActive()
	{
		base.OnActive();
		if ((bool)MyGunInstance && !MyGunInstance.gameObject.activeSelf)
		{
			MyGunInstance.gameObject.SetActive(value: true);
		}
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		// Cooling rate factor: 1, plus 0.32 per level of a friendly class-3 player's talent 23 for
		// team 0 pawns, plus 0.4 times the strength of each gun-cooling effect. Talent level 2 and
		// a cooling effect of strength 1.25 give 1 + 0.64 + 0.5 = 2.14, so heat falls by 0.428 per
		// second.
		float num = 1f;
		PLPlayer cachedFriendlyPlayerOfClass = PLServer.Instance.GetCachedFriendlyPlayerOfClass(3);
		if ((bool)MySetupPawn && (bool)MySetupPawn.GetPlayer() && MySetupPawn.GetPlayer().TeamID == 0 && (bool)cachedFriendlyPlayerOfClass)
		{
			num = 1f + cachedFriendlyPlayerOfClass.Talents[23] * 0.32f;
		}
		// Status effects are read only when a setup pawn is present.
		if ((bool)MySetupPawn)
		{
			foreach (PawnStatusEffect myStatusEffect in MySetupPawn.MyStatusEffects)
			{
				if (myStatusEffect != null && myStatusEffect.Type == EPawnStatusEffectType.GUN_COOLING)
				{
					num += 0.4f * myStatusEffect.Strength;
				}
			}
		}
		// Cooling runs before the pawn check, so heat also falls with no pawn. The clamp stops
		// heat going below zero.
		Heat -= Time.deltaTime * (0.2f * num);
		Heat = Mathf.Clamp(Heat, 0f, float.MaxValue);
		if (!MySetupPawn)
		{
			return;
		}
		if ((bool)MyGunInstance)
		{
			// Re-parents the gun if its target parent has changed, for example after a hand swap.
			if (MyGunInstance.transform.parent != GetTargetParentTransform())
			{
				MyGunInstance.transform.parent = GetTargetParentTransform();
				MyGunInstance.transform.localPosition = Vector3.zero;
				MyGunInstance.transform.localRotation = Quaternion.identity;
			}
			// About once in 1000 frames the local pose is reset, which undoes any drift from the
			// target parent.
			if (Random.Range(0, 1000) == 0)
			{
				MyGunInstance.transform.localPosition = Vector3.zero;
				MyGunInstance.transform.localRotation = Quaternion.identity;
			}
		}
		if (!MyGunInstance)
		{
			return;
		}
		// The cache is rebuilt when it is empty or its first entry has been destroyed.
		if (gunChildTransforms == null || gunChildTransforms.Length == 0 || !gunChildTransforms[0])
		{
			gunChildTransforms = MyGunInstance.gameObject.GetComponentsInChildren<Transform>();
		}
		Transform[] array = gunChildTransforms;
		foreach (Transform transform in array)
		{
			if ((bool)transform)
			{
				// Puts every gun part on the pawn's layer, so the gun renders and is culled like
				// its owner.
				transform.gameObject.layer = MySetupPawn.gameObject.layer;
			}
		}
	}

	public override float GetRightArmBendTargetWeight()
	{
		return 1f;
	}

	public override void OnInActive()
	{
		base.OnInActive();
		if ((bool)MyGunInstance && MyGunInstance.gameObject.activeSelf)
		{
			MyGunInstance.gameObject.SetActive(value: false);
		}
	}
}
