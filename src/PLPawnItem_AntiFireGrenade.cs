/*
 * Grenade launcher item. Releasing the fire button spawns a networked grenade, pushes it forward
 * and remembers it. Releasing right click makes every remembered grenade explode on all clients
 * and then forgets them. Both inputs count only for the local player's pawn, with no menu,
 * dialogue, container or order view open and the camera in "LocalPawn" mode. Each shot costs one
 * ammo, and shots are at least 0.7 seconds apart. CurveCast is a standalone helper that traces a
 * falling arc with raycasts.
 */
using System.Collections.Generic;
using Photon;
using UnityEngine;

public class PLPawnItem_AntiFireGrenade : PLPawnItem_Gun
{
	public PLPawnItem_AntiFireGrenade()
	{
		AIEffectiveRange = 8f;
		m_MarketPrice = 800;
		MyUtilityType = EItemUtilityType.E_ANTIFIRE;
		// A launcher loaded with 12 grenades (an ammo refill tops it up by a fifth of that).
		UsesAmmo = true;
		AmmoMax = 12;
		AmmoCurrent = AmmoMax;
	}

	/// <summary>
	/// Grenades fired by this item and not yet detonated by right click.
	/// </summary>
	private List<PLAntiFireGrenadeInstance> GrenadeInstances = new List<PLAntiFireGrenadeInstance>();

	protected override GameObject GetGunPrefab()
	{
		return PLGlobal.Instance.GrenadeLauncherPrefab;
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		// Destroyed grenade objects compare equal to null in Unity, so they are pruned each frame.
		GrenadeInstances.RemoveAll(delegate(PLAntiFireGrenadeInstance item)
		{
			return item == null;
		});
	}

	public virtual void FireShot()
	{
		MyGunInstance.MuzzleFlash.Emit(20);
		MySetupPawn.MyAnim.SetTrigger("FireSmallShot");
		PLMusic.PostEvent("play_sx_player_item_grenadelauncher_shoot", base.MySetupPawn.gameObject);
		base.AmmoCurrent--;
		OnFire_ChanceForAmmo();
	}

	public override void OnActive()
	{
		base.OnActive();
		bool button = PLInput.Instance.GetButtonUp(PLInput.EInputActionName.right_click) && (MySetupPawn.GetPlayer() == PLNetworkManager.Instance.LocalPlayer) && !PLNetworkManager.Instance.MainMenu.IsActive() && PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0 && PLCameraSystem.Instance != null && PLCameraSystem.Instance.GetModeString() == "LocalPawn" && PLTabMenu.Instance != null && !PLTabMenu.Instance.TabMenuActive && PLTabMenu.Instance.DialogueMenu != null && PLTabMenu.Instance.DialogueMenu.CurrentActorInstance == null && PLTabMenu.Instance.TargetContainer == null && !PLTabMenu.Instance.IsDisplayingOrderMenu();
		if (button)
		{
			foreach (PLAntiFireGrenadeInstance grenadeInstance in GrenadeInstances)
			{
				if (grenadeInstance != null)
				{
					grenadeInstance.photonView.RPC("Explode", PhotonTargets.All);
				}
			}
			GrenadeInstances.Clear();
		}
		// Firing needs the unlock_mouse button released, unless the pawn shows jetpack visuals.
		bool button2 = !PLInput.Instance.GetButton(PLInput.EInputActionName.unlock_mouse) || MySetupPawn.ShowJetpackVisuals;
		bool flag = button2 && PLInput.Instance.GetButtonUp(PLInput.EInputActionName.fire) && (MySetupPawn.MyActiveScreen == null) && (MySetupPawn.GetPlayer() == PLNetworkManager.Instance.LocalPlayer) && !PLNetworkManager.Instance.MainMenu.IsActive() && PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0 && PLCameraSystem.Instance != null && PLCameraSystem.Instance.GetModeString() == "LocalPawn" && PLTabMenu.Instance != null && !PLTabMenu.Instance.TabMenuActive && PLTabMenu.Instance.DialogueMenu != null && PLTabMenu.Instance.DialogueMenu.CurrentActorInstance == null && PLTabMenu.Instance.TargetContainer == null && !PLTabMenu.Instance.IsDisplayingOrderMenu();
		flag &= AmmoCurrent > 0;
		// Cooldown: a release at 10.0 s fires, one at 10.5 s is ignored, and one at 10.8 s fires.
		if (flag && Time.time - LastFireTime > 0.7f)
		{
			LastFireTime = Time.time;
			PLServer.Instance.photonView.RPC("PulseGrenade_FireShot", PhotonTargets.Others, MySetupPawn.GetPlayer().GetPlayerID(), base.NetID);
			FireShot();
			Vector3 position = MyGunInstance.ProjSpawn.transform.position;
			Vector3 forward = MyGunInstance.ProjSpawn.transform.forward;
			object[] data;
			// The first spawn datum differs by whether the pawn is on a ship; the second is the
			// pawn's sub hub.
			if (MySetupPawn.CurrentShip == null)
			{
				object[] array = new object[2];
				array[0] = 10;
				data = array;
			}
			else
			{
				object[] array = new object[2];
				array[0] = 11;
				data = array;
			}
			data[1] = MySetupPawn.GetSubHub();
			// Created through PhotonNetwork so the grenade exists on every client, then launched
			// with an impulse of 5 along the aim direction.
			GameObject gameObject = PhotonNetwork.Instantiate("NetworkPrefabs/SpecialObjects/AntiFireGrenade", position, Quaternion.LookRotation(forward), 0, data);
			gameObject.GetComponent<Rigidbody>().AddForce(forward * 5f, ForceMode.Impulse);
			GrenadeInstances.Add(gameObject.GetComponent<PLAntiFireGrenadeInstance>());
		}
	}

	public override string GetItemName()
	{
		return "Граната-огнетушитель" + GetItemEnd();
	}

	public static void CurveCast(Vector3 startPos, Vector3 startDir, float distBetweenPoints, float gravity, float force, out Vector3 hitPoint, out Vector3 hitNormal)
	{
		// Layer mask passed to each raycast.
		int num = 2048;
		int num2 = 0;
		Vector3 vector = startPos;
		// Each step moves distBetweenPoints along the last direction and drops by gravity, so the
		// path bends downward; e.g. distance 1 and gravity 0.1 from the origin aimed along x
		// reaches (1, -0.1, 0) after one step.
		Vector3 vector2 = startPos + startDir.normalized * distBetweenPoints - Vector3.up * gravity;
		Vector3 normalized = (vector2 - vector).normalized;
		// At most 50 segments are cast; with no hit, both outputs are zero vectors.
		while (num2 < 50)
		{
			RaycastHit hitInfo;
			bool num3 = Physics.Raycast(vector, normalized, out hitInfo, distBetweenPoints, num);
			if (num3)
			{
				hitPoint = hitInfo.point;
				hitNormal = hitInfo.normal;
				return;
			}
			vector = vector2;
			vector2 = vector + normalized * distBetweenPoints - Vector3.up * gravity;
			normalized = (vector2 - vector).normalized;
			num2++;
		}
		hitPoint = Vector3.zero;
		hitNormal = Vector3.zero;
	}
}
