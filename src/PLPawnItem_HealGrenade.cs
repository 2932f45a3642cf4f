/*
 * Healing grenade launcher item that fires networked heal grenades and detonates them on demand.
 * When OnActive runs for the local player's pawn with no menu or dialogue in the way, releasing
 * right-click sends Explode to every tracked grenade and forgets them. Releasing fire, with ammo
 * left and the 4-second cooldown passed, tells other clients by RPC, plays FireShot locally, and
 * spawns a HealGrenade network object pushed along the muzzle direction. Spawned grenades go into
 * GrenadeInstances, which OnUpdate prunes of destroyed ones. CurveCast is a standalone static
 * helper that walks a downward-bending ray path until it hits layer 11.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLPawnItem_HealGrenade : PLPawnItem_Gun
{
  public PLPawnItem_HealGrenade()
  {
    AIEffectiveRange = 10f;
    m_MarketPrice = 1200;
    MyUtilityType = EItemUtilityType.E_HEALING;
    // A launcher loaded with 12 grenades (an ammo refill tops it up by a fifth of that).
    UsesAmmo = true;
    AmmoMax = 12;
    AmmoCurrent = AmmoMax;
  }

  private List<PLHealGrenadeInstance> GrenadeInstances = new List<PLHealGrenadeInstance>();

  protected override GameObject GetGunPrefab()
  {
    return PLGlobal.Instance.GrenadeLauncherPrefab;
  }

  public override void OnUpdate()
  {
    base.OnUpdate();
    // Unity's == null is true for destroyed objects, so grenades whose objects were destroyed drop
    // out of the list here.
    this.GrenadeInstances.RemoveAll((PLHealGrenadeInstance item) => item == null);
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
      foreach (PLHealGrenadeInstance plhealGrenadeInstance in this.GrenadeInstances)
      {
        if (plhealGrenadeInstance != null)
        {
					plhealGrenadeInstance.photonView.RPC("Explode", PhotonTargets.All, new object[0]);
        }
      }
      // Cleared after detonating, so a second right-click finds nothing to explode until new
      // grenades are fired.
      this.GrenadeInstances.Clear();
    }
    
		bool mousebuttonup = PLInput.Instance.GetButtonUp(PLInput.EInputActionName.fire);
		// Holding unlock_mouse blocks firing unless jetpack visuals are shown.
		bool buttonInput = ((PLInput.Instance.GetButton(PLInput.EInputActionName.unlock_mouse)) && (!this.MySetupPawn.ShowJetpackVisuals));
		bool canFire = mousebuttonup && !buttonInput && this.MySetupPawn.MyActiveScreen == null && this.MySetupPawn.GetPlayer() == PLNetworkManager.Instance.LocalPlayer && !PLNetworkManager.Instance.MainMenu.IsActive() && PLNetworkManager.Instance.MainMenu.GetActiveMenuCount() == 0 && PLCameraSystem.Instance != null && PLCameraSystem.Instance.GetModeString() == "LocalPawn" && PLTabMenu.Instance != null && !PLTabMenu.Instance.TabMenuActive && PLTabMenu.Instance.DialogueMenu != null && PLTabMenu.Instance.DialogueMenu.CurrentActorInstance == null && PLTabMenu.Instance.TargetContainer == null && !PLTabMenu.Instance.IsDisplayingOrderMenu();
    
    canFire &= (this.AmmoCurrent > 0);

		// Cooldown: after a shot at 10.0, releases are ignored until Time.time passes 14.0, so a
		// release at 13.5 gives 3.5 and does nothing.
		if (canFire && ((float)Time.time - LastFireTime) > 4)
		{
			LastFireTime = Time.time;
      // Other clients learn of the shot by RPC, while this client runs FireShot directly below, so
      // its local effects play once.
      PLServer.Instance.photonView.RPC("PulseGrenade_FireShot", PhotonTargets.Others, new object[]
      {
        this.MySetupPawn.GetPlayer().GetPlayerID(),
        base.NetID
      });
      this.FireShot();
      Vector3 position = this.MyGunInstance.ProjSpawn.transform.position;
      Vector3 forward = this.MyGunInstance.ProjSpawn.transform.forward;
		// Instantiation data carries 11 when the pawn is aboard a ship and 10 otherwise, followed
		// by the pawn's sub-hub.
		object[] data = (this.MySetupPawn.CurrentShip == null) ? new object[] { 10, this.MySetupPawn.GetSubHub() } : new object[] { 11, this.MySetupPawn.GetSubHub() };
      GameObject gameObject = PhotonNetwork.Instantiate("NetworkPrefabs/SpecialObjects/HealGrenade", position, Quaternion.LookRotation(forward), 0, data);
      gameObject.GetComponent<Rigidbody>().AddForce(forward * 25f, ForceMode.Impulse);
      this.GrenadeInstances.Add(gameObject.GetComponent<PLHealGrenadeInstance>());
    }
  }

  public override string GetItemName()
  {
    return "Исцелющая граната" + this.GetItemEnd();
  }

  /// <summary>
  /// Steps along a path that drops by gravity at each step, raycasting up to 50 segments of length
  /// distBetweenPoints against layer 11. With startPos at the origin, direction (0,0,1), step 1 and
  /// gravity 0.1, the first target is (0,-0.1,1) and the next is about (0,-0.3,2).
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
    // No hit within 50 steps returns zero for both outputs.
    hitPoint = Vector3.zero;
    hitNormal = Vector3.zero;
  }
}
