/*
 * Each frame, switches the camera to main-menu mode if it is not already in it, clearing console
 * and ship-log text on the switch, and blanks the bottom info line.
 */
using UnityEngine;

public class PLMainMenuCamera : MonoBehaviour
{
    private void Update()
    {
		if (PLCameraSystem.Instance != null && PLCameraSystem.Instance.GetModeString() != "MainMenu")
		{
			PLCameraSystem.Instance.ChangeCameraMode(new PLCameraMode_MainMenu(this));
			PLNetworkManager.Instance.ConsoleText.Clear();
			PLNetworkManager.Instance.ShipLogText.Clear();
        }
        PLGlobal.Instance.SetBottomInfo(string.Empty, string.Empty);
    }
}
