/*
 * Drives a single pull lever that asks the master client to cloak the ship. Each frame, Update
 * checks whether the local pawn is close to the lever and pointing at it. A debounced click flips
 * the requested position, and only a downward pull sends the activation request. The lever springs
 * back by itself after a second, and the animation and sound play whenever the requested position
 * ShouldBeUp differs from the shown position IsUp.
 */
using UnityEngine;
using UnityEngine.XR;

public class PLCloakingSystemLever : MonoBehaviour
{
    public PLShipInfo MyShipInfo;
    public Animation MyAnimation;
    public BoxCollider BoxCollider;
    /// <summary>
    /// Time of the last accepted click; it drives both the 0.25 s debounce and the one-second
    /// spring-back below.
    /// </summary>
    private float LastSwitchPulledTime;
    private bool ShouldBeUp = true;
    private bool IsUp = true;
    public string AnimationName;

    private void Start()
    {
    }

    private void Update()
    {
        if (PLNetworkManager.Instance.MyLocalPawn != null && PLNetworkManager.Instance.MyLocalPawn.PawnCamera != null && this.MyShipInfo != null )
        {
            float num = Vector3.SqrMagnitude(PLNetworkManager.Instance.MyLocalPawn.transform.position - base.transform.position);
            // The squared distance is compared with 5 × 5, so the lever only responds within 5
            // units and only while the tab menu and starmap are closed.
            if (num < 5f * 5f && !PLTabMenu.Instance.TabMenuActive && !PLStarmap.Instance.IsActive )
            {
                RaycastHit raycastHit = default(RaycastHit);
                Ray ray;
                if (XRSettings.enabled)
                {
                    ray = new Ray(PLTabMenu.Instance.vrInputModule.rayTransform.position, PLTabMenu.Instance.vrInputModule.rayTransform.forward);
                }
                else
                {
                    ray = PLCameraSystem.GetACamera().ScreenPointToRay(Input.mousePosition);
                }
                if (this.BoxCollider.Raycast(ray, out raycastHit, 8f))
                {
                    OVRGazePointer.instance.SetPosition(raycastHit.point, raycastHit.normal);
                    OVRGazePointer.instance.RequestShow();
                    if (PLInput.Instance.GetButtonUp(PLInput.EInputActionName.click) && Time.time - this.LastSwitchPulledTime > 0.25f)
                    {
                        this.LastSwitchPulledTime = Time.time;
                        ShouldBeUp = !ShouldBeUp;
                        // The request goes out only on the pull down, while the ship is not
                        // already cloaked and more than 2 s after the last local activation stamp;
                        // a second click that flips the lever back up sends nothing.
                        if ( ! ShouldBeUp && !MyShipInfo.GetIsCloakingSystemActive() && Time.time - MyShipInfo.LastCloakingSystemActivated_LocalTime > 2f)
                        {
                            this.MyShipInfo.photonView.RPC("ActivateCloakingSystem", PhotonTargets.MasterClient);
                            this.MyShipInfo.LastCloakingSystemActivated_LocalTime = Time.time;
                        }
               
                    }
                }
            }
        }
        // Spring-back: one second after the last click, a lowered lever is asked to rise again.
        if (Time.time - this.LastSwitchPulledTime > 1f && IsUp == false)
        {

            ShouldBeUp = true;
        }
        if (ShouldBeUp == false)
        {

            if (IsUp == true)
            {
                PLMusic.PostEvent("play_ship_generic_internal_lever_pull", base.gameObject);


                IsUp = false;
                // The pull down plays the clip forward from its start; the rise below plays the
                // same clip backwards from its end.
                GetComponent<Animation>()[AnimationName].speed = 1f;
                GetComponent<Animation>()[AnimationName].time = 0f;
                this.MyAnimation.Play(AnimationName);
            }
        }
        else if (IsUp == false)
        {
            PLMusic.PostEvent("play_ship_generic_internal_lever_pull", base.gameObject);

            IsUp = true;
            GetComponent<Animation>()[AnimationName].speed = -1f;
            GetComponent<Animation>()[AnimationName].time = GetComponent<Animation>()[AnimationName].length;
            GetComponent<Animation>().Play(AnimationName);
        }

    }
}
