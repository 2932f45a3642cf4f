/*
 * Makes a launcher that spawns networked repair grenades with a light throw and detonates them on
 * command. OnActive fires on a gated fire-button release when ammo remains and 0.7 seconds have
 * passed, and records each grenade; a right-click release detonates every recorded one. OnUpdate
 * prunes destroyed entries so the list holds only grenades still present.
 */
using System.Collections.Generic;
using Photon;
using UnityEngine;

public class PLPawnItem_RepairGrenade : PLPawnItem_Gun
{
	public PLPawnItem_RepairGrenade()
	{
		AIEffectiveRange = 5f;
		m_MarketPrice = 1000;
		MyUtilityType = EItemUtilityType.E_REPAIR;
		// A launcher loaded with 12 grenades (an ammo refill tops it up by a fifth of that).
		UsesAmmo = true;
		AmmoMax = 12;
		AmmoCurrent = AmmoMax;
	}

	protected override GameObject GetGunPrefab()
	{
		return PLGlobal.Instance.GrenadeLauncherPrefab;
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		// Destroyed Unity objects compare equal to null, so this prunes grenades that have already
		// exploded.
		this.GrenadeInstances.RemoveAll((PLRepairGrenadeInstance item) => item == null);
	}

	/// <summary>
	/// Spends one round without checking the count; OnActive ensures AmmoCurrent &gt; 0 before
	/// calling.
	/// </summary>
	public virtual void FireShot()
	{
		this.MyGunInstance.MuzzleFlash.Emit(20);
		base.MySetupPawn.MyAnim.SetTrigger("FireSmallShot");
		PLMusic.PostEvent("play_sx_player_item_grenadelauncher_shoot", base.MySetupPawn.gameObject);
		int ammoCurrent = base.AmmoCurrent;
		base.AmmoCurrent = ammoCurrent - 1;
		this.OnFire_ChanceForAmmo();
	}

	public override void OnActive()
	{
		base.OnActive();
		// Detonation requires the pawn's own local player to release right-click. The camera must
		// be in LocalPawn mode, with no menu, dialogue, target container or order menu showing.
		bool buttonUp = PLInput.Instance.GetButtonUp(PLInput.EInputActionName.right_click) && base.MySetupPawn.GetPlayer() == PLNetworkManager.Instance.LocalPlayer && !PLNetworkManager.Instance.MainMenu.IsActive() && PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0 && PLCameraSystem.Instance != null && PLCameraSystem.Instance.GetModeString() == "LocalPawn" && PLTabMenu.Instance != null && !PLTabMenu.Instance.TabMenuActive && PLTabMenu.Instance.DialogueMenu != null && PLTabMenu.Instance.DialogueMenu.CurrentActorInstance == null && PLTabMenu.Instance.TargetContainer == null && !PLTabMenu.Instance.IsDisplayingOrderMenu();
		if (buttonUp)
		{
			foreach (PLRepairGrenadeInstance plrepairGrenadeInstance in this.GrenadeInstances)
			{
				if (plrepairGrenadeInstance != null)
				{
					// Sent to All, so every client, this one included, runs the detonation; the
					// list is then cleared and starts empty for the next volley.
					plrepairGrenadeInstance.photonView.RPC("Explode", PhotonTargets.All, new object[0]);
				}
			}
			this.GrenadeInstances.Clear();
		}
		bool flag = (!PLInput.Instance.GetButton(PLInput.EInputActionName.unlock_mouse) || base.MySetupPawn.ShowJetpackVisuals) && PLInput.Instance.GetButtonUp(PLInput.EInputActionName.fire) && base.MySetupPawn.MyActiveScreen == null && base.MySetupPawn.GetPlayer() == PLNetworkManager.Instance.LocalPlayer && !PLNetworkManager.Instance.MainMenu.IsActive() && PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0 && PLCameraSystem.Instance != null && PLCameraSystem.Instance.GetModeString() == "LocalPawn" && PLTabMenu.Instance != null && !PLTabMenu.Instance.TabMenuActive && PLTabMenu.Instance.DialogueMenu != null && PLTabMenu.Instance.DialogueMenu.CurrentActorInstance == null && PLTabMenu.Instance.TargetContainer == null && !PLTabMenu.Instance.IsDisplayingOrderMenu();
		flag &= base.AmmoCurrent > 0;
		if (flag)
		{
			// Shots closer than 0.7 seconds apart are dropped: after a shot at 3.0, a release at
			// 3.6 does nothing and one at 3.8 fires.
			if (Time.time - this.LastFireTime > 0.7f)
			{
				this.LastFireTime = Time.time;
				PhotonView photonView = PLServer.Instance.photonView;
				PhotonTargets target = PhotonTargets.Others;
				object[] array = new object[2];
				array[0] = base.MySetupPawn.GetPlayer().GetPlayerID();
				int num = 1;
				int netID = this.NetID;
				array[num] = netID;
				// Goes to Others only, which in Photon excludes this client, so the local FireShot
				// call below handles the shooter's own effects and ammo.
				photonView.RPC("PulseGrenade_FireShot", target, array);
				this.FireShot();
				Vector3 position = this.MyGunInstance.ProjSpawn.transform.position;
				Vector3 forward = this.MyGunInstance.ProjSpawn.transform.forward;
				object[] array2;
				// Only CurrentShip decides the first instantiation value here: 10 off a ship, 11
				// on one.
				if (base.MySetupPawn.CurrentShip == null)
				{
					array2 = new object[]
					{
						10,
						base.MySetupPawn.GetSubHub()
					};
				}
				else
				{
					array2 = new object[]
					{
						11,
						base.MySetupPawn.GetSubHub()
					};
				}
				GameObject gameObject = PhotonNetwork.Instantiate("NetworkPrefabs/SpecialObjects/RepairGrenade", position, Quaternion.LookRotation(forward), 0, array2);
				// An impulse of 5 along the muzzle's forward direction, a fifth of the pulse
				// grenade's throw.
				gameObject.GetComponent<Rigidbody>().AddForce(forward * 5f, ForceMode.Impulse);
				this.GrenadeInstances.Add(gameObject.GetComponent<PLRepairGrenadeInstance>());
			}
		}
	}

	public override string GetItemName()
	{
		return "Граната починки" + base.GetItemEnd();
	}

	/// <summary>
	/// Marches a falling arc in segments of distBetweenPoints. Each end point is pulled down by
	/// gravity, and the next heading follows the last segment. Each segment is raycast against
	/// layerMask for at most 50 steps; the first hit sets hitPoint and hitNormal, otherwise both
	/// are Vector3.zero.
	/// </summary>
	public static void CurveCast(Vector3 startPos, Vector3 startDir, float distBetweenPoints, float gravity, float force, out Vector3 hitPoint, out Vector3 hitNormal)
	{
		int layerMask = 2048;
		int num = 0;
		Vector3 vector = startPos;
		Vector3 vector2 = startPos + startDir.normalized * distBetweenPoints - Vector3.up * gravity;
		Vector3 normalized = (vector2 - vector).normalized;
		while (num < 50)
		{
			RaycastHit raycastHit;
			bool flag = Physics.Raycast(vector, normalized, out raycastHit, distBetweenPoints, layerMask);
			if (flag)
			{
				hitPoint = raycastHit.point;
				hitNormal = raycastHit.normal;
				return;
			}
			vector = vector2;
			vector2 = vector + normalized * distBetweenPoints - Vector3.up * gravity;
			normalized = (vector2 - vector).normalized;
			num++;
		}
		hitPoint = Vector3.zero;
		hitNormal = Vector3.zero;
	}

	private List<PLRepairGrenadeInstance> GrenadeInstances = new List<PLRepairGrenadeInstance>();
}
