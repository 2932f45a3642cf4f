/*
 * Lets the local player take or give up the ship's helm. Update shows a prompt near
 * ActivationPoint and sends control requests, while Activate and DeActivate switch the camera
 * mode, ship input and sound for the pawn. Requests go by RPC to the master client, or run
 * directly when this client is master. A player ID asks for control, and -1 asks to release it.
 * While startup switchboard status 0 is off, Activate does nothing and the current pilot is made
 * to release.
 */
using UnityEngine;

public class PLPilotingSystem : PLMainSystem {
  public Transform ActivationPoint;

  protected override void Start() {
    base.Start();
    this.MyType = ESystemType.E_PILOTING_SYS;
  }

  public override void Activate(PLPawn inPawn) {
    PLShipInfo currentShip = inPawn.CurrentShip;
    // Refuses to start piloting while the ship's startup switchboard status 0 is off; a pawn with
    // no ship falls through and nothing happens.
    if ((bool)currentShip && !currentShip.StartupSwitchBoard.GetLateStatus(0)) return;

    if ((bool)currentShip) {
      inPawn.MyController.IsControllingShip = true;
      if (PLCameraSystem.Instance != null) PLCameraSystem.Instance.ChangeCameraMode(new PLCameraMode_Pilot((PLShipInfo)this.MyShipInfo));
      currentShip.Exterior.GetComponent<PLShipControl>().ControlEnabled = true;
      PLMusic.PostEvent("play_player_action_pilot_enter", inPawn.gameObject);
    }
  }

  public override void DeActivate(PLPawn inPawn) {
    PLShipInfo currentShip = inPawn.CurrentShip;

    if ((bool)currentShip) {
      inPawn.MyController.IsControllingShip = false;
      if (PLCameraSystem.Instance != null) PLCameraSystem.Instance.ChangeCameraMode(new PLCameraMode_LocalPawn());
      currentShip.Exterior.GetComponent<PLShipControl>().ControlEnabled = false;
      PLMusic.PostEvent("play_player_action_pilot_exit", inPawn.gameObject);
    }
  }

  private void Update() {
    PLShipInfo shipInfo = this.MyShipInfo as PLShipInfo;

    if (PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.CurrentShip == this.MyShipInfo && this.MyShipInfo != null && shipInfo != null) {
      PLPlayer playerFromPlayerId = PLServer.Instance.GetPlayerFromPlayerID(this.MyShipInfo.GetCurrentShipControllerPlayerID());

      // The helm counts as free when nobody or only a bot controls it; the prompt appears within
      // about 2.2 units of ActivationPoint.
      if (playerFromPlayerId == null || playerFromPlayerId.IsBot) {
        if ((double) Vector3.Magnitude(PLNetworkManager.Instance.MyLocalPawn._transform.position - this.ActivationPoint.position) < 2.20000004768372) {
          PLGlobal.Instance.SetBottomInfo(string.Empty, "[" + PLInput.Instance.GetPrimaryKeyStringForAction(PLInput.EInputActionName.activate_station) + "] Pilot the ship");

          if (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.activate_station) && !PLNetworkManager.Instance.IsTyping) {
            if (!PhotonNetwork.isMasterClient)
              this.MyShipInfo.photonView.RPC("RequestShipControl", PhotonTargets.MasterClient, PLNetworkManager.Instance.LocalPlayerID);
            else
              this.MyShipInfo.RequestShipControl(PLNetworkManager.Instance.LocalPlayerID);
          }
        }
      } else if (this.MyShipInfo.GetCurrentShipControllerPlayerID() == PLNetworkManager.Instance.LocalPlayerID && (PLInput.Instance.GetButtonDown(PLInput.EInputActionName.activate_station) && !PLNetworkManager.Instance.IsTyping || shipInfo != null && shipInfo.StartupSwitchBoard != null && !shipInfo.StartupSwitchBoard.GetLateStatus(0))) {
        // Reached when the local player is pilot and either presses activate while not typing or
        // the switchboard status 0 has gone off; -1 asks to release the helm.
        if (!PhotonNetwork.isMasterClient)
          this.MyShipInfo.photonView.RPC("RequestShipControl", PhotonTargets.MasterClient, -1);
        else
          this.MyShipInfo.RequestShipControl(-1);
      }
    }
  }
}
