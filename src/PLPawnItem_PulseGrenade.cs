/*
 * Makes a launcher that throws networked grenades and detonates them on command. OnActive fires on
 * a fire-button release that passes input and menu checks, with ammo left and a 0.7-second
 * cooldown, and records each spawned grenade. A right-click release detonates every recorded
 * grenade. OnUpdate drops destroyed entries each frame, so the list holds only grenades still in
 * the scene.
 */
using System.Collections.Generic;
using Photon;
using UnityEngine;

public class PLPawnItem_PulseGrenade : PLPawnItem_Gun
{
	public PLPawnItem_PulseGrenade()
	{
		AIEffectiveRange = 7f;
		m_MarketPrice = 1500;
		MyUtilityType = EItemUtilityType.E_DAMAGE;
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
		// Unity reports destroyed objects as null, so this removes grenades that have already
		// exploded or gone.
		this.GrenadeInstances.RemoveAll((PLPulseGrenadeInstance item) => item == null);
	}

	/// <summary>
	/// Has no ammo check of its own; OnActive calls it only when AmmoCurrent &gt; 0.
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
		bool buttonUp = PLInput.Instance.GetButtonUp(PLInput.EInputActionName.right_click) && base.MySetupPawn.GetPlayer() == PLNetworkManager.Instance.LocalPlayer && !PLNetworkManager.Instance.MainMenu.IsActive() && PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0 && PLCameraSystem.Instance != null && PLCameraSystem.Instance.GetModeString() == "LocalPawn" && PLTabMenu.Instance != null && !PLTabMenu.Instance.TabMenuActive && PLTabMenu.Instance.DialogueMenu != null && PLTabMenu.Instance.DialogueMenu.CurrentActorInstance == null && PLTabMenu.Instance.TargetContainer == null && !PLTabMenu.Instance.IsDisplayingOrderMenu();
		if (buttonUp)
		{
			foreach (PLPulseGrenadeInstance plpulseGrenadeInstance in this.GrenadeInstances)
			{
				if (plpulseGrenadeInstance != null)
				{
					// Explode goes to All, this client included, and the list is cleared
					// afterwards because those grenades are spent.
					plpulseGrenadeInstance.photonView.RPC("Explode", PhotonTargets.All, new object[0]);
				}
			}
			this.GrenadeInstances.Clear();
		}
		// Holding unlock_mouse blocks firing unless the pawn shows jetpack visuals, and an open
		// pawn screen also blocks it.
		bool flag = (!PLInput.Instance.GetButton(PLInput.EInputActionName.unlock_mouse) || base.MySetupPawn.ShowJetpackVisuals) && PLInput.Instance.GetButtonUp(PLInput.EInputActionName.fire) && base.MySetupPawn.MyActiveScreen == null && base.MySetupPawn.GetPlayer() == PLNetworkManager.Instance.LocalPlayer && !PLNetworkManager.Instance.MainMenu.IsActive() && PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0 && PLCameraSystem.Instance != null && PLCameraSystem.Instance.GetModeString() == "LocalPawn" && PLTabMenu.Instance != null && !PLTabMenu.Instance.TabMenuActive && PLTabMenu.Instance.DialogueMenu != null && PLTabMenu.Instance.DialogueMenu.CurrentActorInstance == null && PLTabMenu.Instance.TargetContainer == null && !PLTabMenu.Instance.IsDisplayingOrderMenu();
		flag &= base.AmmoCurrent > 0;
		if (flag)
		{
			// With LastFireTime 10.0, a release at 10.5 is ignored and one at 10.8 fires.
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
				// Others excludes the sender, so the shooter's own effects and ammo use come from
				// the FireShot call below.
				photonView.RPC("PulseGrenade_FireShot", target, array);
				this.FireShot();
				Vector3 position = this.MyGunInstance.ProjSpawn.transform.position;
				Vector3 forward = this.MyGunInstance.ProjSpawn.transform.forward;
				object[] array2;
				// Instantiation data starts with 10 when CurrentShip is null and either
				// MyCurrentTLI or its MyBSO is null, and with 11 otherwise; the sub-hub is the
				// second value.
				if (base.MySetupPawn.CurrentShip == null && (base.MySetupPawn.MyCurrentTLI == null || base.MySetupPawn.MyCurrentTLI.MyBSO == null))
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
				GameObject gameObject = PhotonNetwork.Instantiate("NetworkPrefabs/SpecialObjects/PulseGrenade", position, Quaternion.LookRotation(forward), 0, array2);
				gameObject.GetComponent<Rigidbody>().AddForce(forward * 25f, ForceMode.Impulse);
				this.GrenadeInstances.Add(gameObject.GetComponent<PLPulseGrenadeInstance>());
			}
		}
	}

	public override string GetItemName()
	{
		return "Импульсная граната" + base.GetItemEnd();
	}

	/// <summary>
	/// Steps along a falling arc. Each new point is the last one plus distBetweenPoints along the
	/// current heading, lowered by gravity, and the heading is re-aimed at it, so the drop
	/// compounds. Each step raycasts against layerMask only, and the first hit fills the outputs;
	/// 50 misses leave both zero. Example: start at the origin, direction (0,0,1), step 1 and
	/// gravity 0.1 give the first point (0,-0.1,1).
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

	private List<PLPulseGrenadeInstance> GrenadeInstances = new List<PLPulseGrenadeInstance>();
}
