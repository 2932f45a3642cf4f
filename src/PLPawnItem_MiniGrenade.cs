/*
 * Mini grenade launcher item that fires damaging networked mini grenades and detonates them on
 * demand. When OnActive runs for the local player's pawn with no menu or dialogue in the way,
 * releasing right-click explodes and forgets every tracked grenade. A fire release with ammo left
 * tells other clients by RPC, plays FireShot locally, and spawns a MiniGrenade network object with
 * a smaller impulse. Instead of a time cooldown, firing stops while five grenades are tracked in
 * GrenadeInstances, which OnUpdate prunes of destroyed ones. CurveCast is the same static
 * downward-stepping raycast as the heal grenade's.
 */
using System.Collections.Generic;

using UnityEngine;

public class PLPawnItem_MiniGrenade : PLPawnItem_Gun
{
	public PLPawnItem_MiniGrenade()
	{
		AIEffectiveRange = 7f;
		m_MarketPrice = 1000;
		MyUtilityType = EItemUtilityType.E_DAMAGE;
		// A launcher loaded with 12 grenades (an ammo refill tops it up by a fifth of that).
		UsesAmmo = true;
		AmmoMax = 12;
		AmmoCurrent = AmmoMax;
	}

	/// <summary>
	/// Live grenades from this launcher; the list's size caps firing at five.
	/// </summary>
	private List<PLMiniGrenadeInstance> GrenadeInstances = new List<PLMiniGrenadeInstance>();

	protected override GameObject GetGunPrefab()
	{
		return PLGlobal.Instance.GrenadeLauncherPrefab;
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		// Destroyed grenades compare equal to null in Unity, so removing them here frees slots
		// under the five-grenade cap.
		this.GrenadeInstances.RemoveAll((PLMiniGrenadeInstance item) => item == null);
	}

	public virtual void FireShot()
	{
		this.MyGunInstance.MuzzleFlash.Emit(20);
		this.MySetupPawn.MyAnim.SetTrigger("FireSmallShot");
		PLMusic.PostEvent("play_sx_player_item_grenadelauncher_shoot", this.MySetupPawn.gameObject);
		this.AmmoCurrent--;
		this.OnFire_ChanceForAmmo();
	}

	public override void OnActive()
	{
		base.OnActive();
		bool buttonUp = PLInput.Instance.GetButtonUp(PLInput.EInputActionName.right_click);
		bool a = buttonUp && this.MySetupPawn.GetPlayer() == PLNetworkManager.Instance.LocalPlayer && !PLNetworkManager.Instance.MainMenu.IsActive() && PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0 && PLCameraSystem.Instance != null && PLCameraSystem.Instance.GetModeString() == "LocalPawn" && PLTabMenu.Instance != null && !PLTabMenu.Instance.TabMenuActive && PLTabMenu.Instance.DialogueMenu != null && PLTabMenu.Instance.DialogueMenu.CurrentActorInstance == null && PLTabMenu.Instance.TargetContainer == null && !PLTabMenu.Instance.IsDisplayingOrderMenu();
		if (a)
		{
			foreach (PLMiniGrenadeInstance plminiGrenadeInstance in this.GrenadeInstances)
			{
				if (plminiGrenadeInstance != null)
				{
					// Sent to all clients, this one included, so every copy of each grenade
					// explodes.
					plminiGrenadeInstance.photonView.RPC("Explode", PhotonTargets.All, new object[0]);
				}
			}
			this.GrenadeInstances.Clear();
		}

		bool mousebuttonup = PLInput.Instance.GetButtonUp(PLInput.EInputActionName.fire);
		bool buttonInput = ((PLInput.Instance.GetButton(PLInput.EInputActionName.unlock_mouse)) && (!this.MySetupPawn.ShowJetpackVisuals));
		bool canFire = mousebuttonup && !buttonInput && this.MySetupPawn.MyActiveScreen == null && this.MySetupPawn.GetPlayer() == PLNetworkManager.Instance.LocalPlayer && !PLNetworkManager.Instance.MainMenu.IsActive() && PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0 && PLCameraSystem.Instance != null && PLCameraSystem.Instance.GetModeString() == "LocalPawn" && PLTabMenu.Instance != null && !PLTabMenu.Instance.TabMenuActive && PLTabMenu.Instance.DialogueMenu != null && PLTabMenu.Instance.DialogueMenu.CurrentActorInstance == null && PLTabMenu.Instance.TargetContainer == null && !PLTabMenu.Instance.IsDisplayingOrderMenu();
    
    canFire &= (this.AmmoCurrent > 0);

		// With five grenades out, fire releases are ignored until one is destroyed and pruned or
		// right-click clears the list; LastFireTime is still recorded.
		if (canFire && this.GrenadeInstances.Count < 5)
		{
			LastFireTime = Time.time;
			PLServer.Instance.photonView.RPC("PulseGrenade_FireShot", PhotonTargets.Others, new object[]
			{
				this.MySetupPawn.GetPlayer().GetPlayerID(),
				base.NetID
			});
			this.FireShot();
			Vector3 position = this.MyGunInstance.ProjSpawn.transform.position;
			Vector3 forward = this.MyGunInstance.ProjSpawn.transform.forward;
			// Data carries 10 only when the pawn is on no ship and has no TLI with a BSO;
			// otherwise it carries 11. The sub-hub follows either way.
			object[] data = (this.MySetupPawn.CurrentShip == null && (this.MySetupPawn.MyCurrentTLI == null || this.MySetupPawn.MyCurrentTLI.MyBSO == null)) ? new object[] { 10, this.MySetupPawn.GetSubHub() } : new object[] { 11, this.MySetupPawn.GetSubHub() };
			GameObject gameObject = PhotonNetwork.Instantiate("NetworkPrefabs/SpecialObjects/MiniGrenade", position, Quaternion.LookRotation(forward), 0, data);
			// An impulse of 15 along the spawn point's forward, against the heal grenade's 25.
			gameObject.GetComponent<Rigidbody>().AddForce(forward * 15f, ForceMode.Impulse);
			this.GrenadeInstances.Add(gameObject.GetComponent<PLMiniGrenadeInstance>());
		}
	}

  public override string GetItemName()
  {
    return "Мини-граната" + this.GetItemEnd();
  }

  /// <summary>
  /// Walks at most 50 raycast steps against layer 11, with each step's direction pulled down by
  /// gravity; if nothing is hit, both outputs are zero vectors.
  /// </summary>
  public static void CurveCast(Vector3 startPos, Vector3 startDir, float distBetweenPoints, float gravity, float force, out Vector3 hitPoint, out Vector3 hitNormal)
  {
    int layerMask = 2048;
    int num = 0;
    Vector3 vector = startPos;
    Vector3 a = startPos + startDir.normalized * distBetweenPoints - Vector3.up * gravity;
    Vector3 normalized = (a - vector).normalized;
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
      vector = a;
      a = vector + normalized * distBetweenPoints - Vector3.up * gravity;
      normalized = (a - vector).normalized;
      num++;
    }
    hitPoint = Vector3.zero;
    hitNormal = Vector3.zero;
  }
}
