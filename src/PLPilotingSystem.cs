using UnityEngine;

public class PLPilotingSystem : PLMainSystem {
  public Transform ActivationPoint;

  protected override void Start() {
    base.Start();
    this.MyType = ESystemType.E_PILOTING_SYS;
  }

  /// <summary>
  /// Only acts when the pawn is aboard a ship. If that ship's startup switchboard late status 0 is
  /// false, it returns with nothing changed.
  /// </summary>
  public override void Activate(PLPawn inPawn) {
    PLShipInfo currentShip = ((PLCombatTarget) inPawn).CurrentShip;
    if ((bool) (Object) currentShip && !currentShip.StartupSwitchBoard.GetLateStatus(0)) return;

    if ((bool) (Object) currentShip) {
      inPawn.MyController.IsControllingShip = true;
      if ((Object) PLCameraSystem.Instance != (Object) null) PLCameraSystem.Instance.ChangeCameraMode((PLCameraMode) new PLCameraMode_Pilot((PLShipInfo) this.MyShipInfo));
      currentShip.Exterior.GetComponent<PLShipControl>().ControlEnabled = true;
      PLMusic.PostEvent("play_player_action_pilot_enter", inPawn.gameObject);
    }
  }

  /// <summary>
  /// Reverses each step of Activate. There is no switchboard check, so leaving the helm works
  /// whatever the switchboard state.
  /// </summary>
  public override void DeActivate(PLPawn inPawn) {
    PLShipInfo currentShip = ((PLCombatTarget) inPawn).CurrentShip;

    if ((bool) (Object) currentShip) {
      inPawn.MyController.IsControllingShip = false;
      if ((Object) PLCameraSystem.Instance != (Object) null) PLCameraSystem.Instance.ChangeCameraMode((PLCameraMode) new PLCameraMode_LocalPawn());
      currentShip.Exterior.GetComponent<PLShipControl>().ControlEnabled = false;
      PLMusic.PostEvent("play_player_action_pilot_exit", inPawn.gameObject);
    }
  }

  private void Update() {
    PLShipInfo shipInfo = this.MyShipInfo as PLShipInfo;

    // Runs only while the local pawn is aboard this system's ship, and only if MyShipInfo is a
    // PLShipInfo.
    if ((Object) PLNetworkManager.Instance.MyLocalPawn != (Object) null && (Object) ((PLCombatTarget) PLNetworkManager.Instance.MyLocalPawn).CurrentShip == (Object) this.MyShipInfo && (Object) this.MyShipInfo != (Object) null && (Object) shipInfo != (Object) null) {
      PLPlayer playerFromPlayerId = PLServer.Instance.GetPlayerFromPlayerID(this.MyShipInfo.GetCurrentShipControllerPlayerID());

      // The helm counts as free when nobody holds it or a bot does, so a human can take it over
      // from a bot.
      if ((Object) playerFromPlayerId == (Object) null || playerFromPlayerId.IsBot) {
        // This is a straight-line distance: the prompt appears within 2.2 units of
        // ActivationPoint.
        if ((double) Vector3.Magnitude(PLNetworkManager.Instance.MyLocalPawn._transform.position - this.ActivationPoint.position) < 2.20000004768372) {
          PLGlobal.Instance.SetBottomInfo(string.Empty, "[" + PLInput.Instance.GetPrimaryKeyStringForAction(PLInput.EInputActionName.activate_station) + "] Pilot the ship");

          if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.activate_station) && !PLNetworkManager.Instance.IsTyping) {
            // Clients send the request to the master client by RPC. The master client applies it
            // directly.
            if (!PhotonNetwork.isMasterClient)
              ((Photon.MonoBehaviour) this.MyShipInfo).photonView.RPC("RequestShipControl", PhotonTargets.MasterClient, (object) PLNetworkManager.Instance.LocalPlayerID);
            else
              this.MyShipInfo.RequestShipControl(PLNetworkManager.Instance.LocalPlayerID);
          }
        }
      } else if (this.MyShipInfo.GetCurrentShipControllerPlayerID() == PLNetworkManager.Instance.LocalPlayerID && (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.activate_station) && !PLNetworkManager.Instance.IsTyping || (Object) shipInfo != (Object) null && (Object) shipInfo.StartupSwitchBoard != (Object) null && !shipInfo.StartupSwitchBoard.GetLateStatus(0))) {
        // Asking for -1 gives up control. The local pilot releases on a key press, or
        // automatically once switchboard late status 0 goes false.
        if (!PhotonNetwork.isMasterClient)
          ((Photon.MonoBehaviour) this.MyShipInfo).photonView.RPC("RequestShipControl", PhotonTargets.MasterClient, (object) -1);
        else
          this.MyShipInfo.RequestShipControl(-1);
      }
    }
  }
}
