/*
 * Runs the ship's weapons station each frame: it advances nuke arming, clears turret controllers
 * whose player has left, and lets the local player give up or claim turrets. If the local player
 * controls any turret, releasing it is the only action. Otherwise the nearest free station within
 * reach is found, its prompt is shown on the next frame in LocalPawn camera mode, and the activate
 * key requests it. Requests go by RPC to the master client or run directly on the master, with -1
 * as the player ID to release.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PLWeaponsSystem : PLMainSystem {
  public float NukeArmingFactor;
  public bool IsArmingNuke;
  public Transform[] RegularTurretStationTransforms;
  public Transform MainTurretStationTransform;
  private PLTurret ActivatableTurret;
  /// <summary>
  /// Squared distance of the best station found this frame; CheckTurretTransform only accepts
  /// stations closer than it.
  /// </summary>
  private float ClosestTurretSqDist;
  public string TurretActivateStringToDraw;
  private int weaponIDCounter;

  protected override void Start() {
    base.Start();
    this.IsArmingNuke = false;
    this.NukeArmingFactor = 0.0f;
    this.MyType = ESystemType.E_WEAPONS_SYS;
  }

  protected override void Update() {
    base.Update();

    if (this.IsArmingNuke) {
      // At 0.2 per second, arming from 0 reaches 1 after 5 seconds, where it is capped and arming
      // stops.
      this.NukeArmingFactor += Time.deltaTime * 0.2f;
      if (this.NukeArmingFactor >= 1.0) {
        this.NukeArmingFactor = 1f;
        this.IsArmingNuke = false;
      }
    }

    if (PLServer.Instance != null && this.MyShipInfo != null)
      for (int turretIndex = 0; turretIndex < this.MyShipInfo.GetCurrentTurretControllerMaxTurretIndex(); ++turretIndex) {
        int controllerPlayerId = this.MyShipInfo.GetCurrentTurretControllerPlayerID(turretIndex);
        if (controllerPlayerId != -1) {
          // A controller ID with no matching player in AllPlayers is reset to -1, freeing that
          // turret.
          var playerFound = PLServer.Instance.AllPlayers.Any(o => o != null && o.GetPlayerID() == controllerPlayerId);

          if (!playerFound) {
            this.MyShipInfo.SetTurretControllerID(turretIndex, -1);
          }
        }
      }

    // Shows the prompt built during the previous frame, since the string is cleared just below and
    // rebuilt by CheckTurretTransform.
    if (this.TurretActivateStringToDraw != string.Empty && PLCameraSystem.Instance.GetModeString() == "LocalPawn")
      PLGlobal.Instance.SetBottomInfo(string.Empty, this.TurretActivateStringToDraw);

    PLShipInfo shipInfo = this.MyShipInfo as PLShipInfo;
    this.TurretActivateStringToDraw = string.Empty;

    if (this.MyShipInfo != null && shipInfo != null && PLNetworkManager.Instance.MyLocalPawn != null) {
      List<PLShipComponent> componentList = this.MyShipInfo.MyStats.GetComponentsOfType(ESlotType.E_COMP_TURRET, false);
      componentList.AddRange(this.MyShipInfo.MyStats.GetComponentsOfType(ESlotType.E_COMP_MAINTURRET, false));
      // flag1 records that a release request was sent; flag2 records that the local player
      // controls at least one turret.
      bool flag1 = false;
      bool flag2 = false;

      try {
        foreach (PLShipComponent plShipComponent in componentList.ToArray()) {
          PLTurret component = plShipComponent as PLTurret;

          if (component != null && this.MyShipInfo.GetCurrentTurretControllerPlayerID(component.TurretID) == PLNetworkManager.Instance.LocalPlayerID) {
            // Release is asked for on the activate key, when the switchboard is missing or its
            // status 0 is off, or when the turret is no longer equipped.
            if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.activate_station) && !PLNetworkManager.Instance.IsTyping || shipInfo.StartupSwitchBoard == null || !shipInfo.StartupSwitchBoard.GetLateStatus(0) || !component.IsEquipped) {
              if (this.MyShipInfo.GetTurretAtID(component.TurretID) != null) {
                if (!PhotonNetwork.isMasterClient)
                  this.MyShipInfo.photonView.RPC("RequestTurretControl", PhotonTargets.MasterClient, component.TurretID, -1);
                else
                  this.MyShipInfo.RequestTurretControl(component.TurretID, -1);
                flag1 = true;
              }
            }
            flag2 = true;
          }
        }
      } catch {
        // Any exception in the release loop is only logged, and the station search below still
        // runs if neither flag was set.
        Debug.Log("PLWeaponsSystem exception!");
      }

      if (!flag1 && !flag2) {
        // Starting at 3 means a station must be within about 1.73 units, the square root of 3, to
        // count.
        this.ClosestTurretSqDist = 3f;
        this.ActivatableTurret = null;

        if (this.MainTurretStationTransform != null)
          this.CheckTurretTransform(this.MainTurretStationTransform, this.MyShipInfo.MyStats.GetMainTurret());

        // Regular stations are only checked when the main station did not qualify; station i pairs
        // with regular turret index i.
        if (this.ActivatableTurret == null) {
          int index = 0;

          foreach (Transform stationTransform in this.RegularTurretStationTransforms) {
            PLTurret regularTurretAtIndex = this.MyShipInfo.MyStats.GetRegularTurretAtIndex(index);
            this.CheckTurretTransform(stationTransform, regularTurretAtIndex);
            ++index;
          }
        }

        if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.activate_station) && this.ActivatableTurret != null) {
          if (!PhotonNetwork.isMasterClient)
            this.MyShipInfo.photonView.RPC("RequestTurretControl", PhotonTargets.MasterClient, this.ActivatableTurret.TurretID, PLNetworkManager.Instance.LocalPlayerID);
          else
            this.MyShipInfo.RequestTurretControl(this.ActivatableTurret.TurretID, PLNetworkManager.Instance.LocalPlayerID);
        }
      }
    }
  }

  private void CheckTurretTransform(Transform tap, PLTurret inTurret) {
    if (inTurret != null && PLNetworkManager.Instance.MyLocalPawn != null && tap != null) {
      float sqrMagnitude = (PLNetworkManager.Instance.MyLocalPawn._transform.position - tap.position).sqrMagnitude;

      // Example: a pawn 1 unit away gives 1, under 3, so the station may qualify, and later
      // stations must then be nearer than 1.
      if ((double)sqrMagnitude < this.ClosestTurretSqDist) {
        PLPlayer controllingPlayer = PLServer.Instance.GetPlayerFromPlayerID(this.MyShipInfo.GetCurrentTurretControllerPlayerID(inTurret.TurretID));

        if (controllingPlayer == null || controllingPlayer.IsBot) {
          // The main turret also needs the local player's Talents[4] above zero; regular turrets
          // need no talent.
          if (this.MyShipInfo.MyStats.GetMainTurret() != inTurret || PLNetworkManager.Instance.LocalPlayer.Talents[4] > 0) {
            this.ClosestTurretSqDist = sqrMagnitude;
            this.ActivatableTurret = inTurret;
            this.TurretActivateStringToDraw = "[" + PLInput.Instance.GetPrimaryKeyStringForAction(PLInput.EInputActionName.activate_station) + "] use <" + inTurret.Name + ">";
          }
          else
            this.TurretActivateStringToDraw = "You need the <Advanced Operator> talent to use this station";
        }
        else {
          // An occupied station shows the controlling player's formatted name instead of a use
          // prompt.
          var controllingPlayerId = this.MyShipInfo.GetCurrentTurretControllerPlayerID(inTurret.TurretID);

          foreach (PLPlayer controlingPlayer in PLServer.Instance.AllPlayers) {
            if (controlingPlayer != null && controlingPlayer.GetPlayerID() == controllingPlayerId)
              this.TurretActivateStringToDraw = "in use by <" +
                                                PLReadableStringManager.Instance.GetFormattedResultFromInputString(controlingPlayer.GetPlayerName(false)) + ">";
          }
        }
      }
    }
  }

  public void LaunchNuke() {
    PLShipInfo currentShip = PLNetworkManager.Instance.MyLocalPawn.CurrentShip;
  }

  /// <summary>
  /// Post-increment returns the counter before adding one, so IDs start at 0 and go 0, 1, 2 per
  /// instance.
  /// </summary>
  public int GetNewWeaponID() {
    return this.weaponIDCounter++;
  }
}
