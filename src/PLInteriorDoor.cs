/*
 * Links interiors through doors; each enabled door registers itself in a static list.
 * OnLocalPlayerEnter plays the door sound and queues a loading request. When that request runs,
 * LoadingScreenExecute sets the player's CurrentInterior: this door's interior for an entrance,
 * none otherwise. It then sends an RPC to all clients to teleport to the target door's sub-hub, if
 * it has one. Finally it moves the pawn to the target door and aligns its look rotations.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLInteriorDoor : MonoBehaviour
{
	public PLTeleportationLocationInstance OptionalTLI;

	public PLInteriorDoor TargetDoor;

	public PLInterior MyInterior;

	public bool IsEntrance;

	public string VisibleName;

	[HideInInspector]
	public PLInterior ParentInterior;

	public string RequiredItem = string.Empty;

	[Header("Leave blank for default")]
	public string DoorSFX = string.Empty;

	/// <summary>
	/// OnEnable adds each door once and OnDisable removes it, so the list holds only enabled doors.
	/// </summary>
	public static List<PLInteriorDoor> AllInteriorDoors = new List<PLInteriorDoor>();

	private void Start()
	{
		// GetComponentInParent also checks this object, so a PLInterior on the door itself wins.
		this.ParentInterior = base.GetComponentInParent<PLInterior>();
	}

	private void OnEnable()
	{
		if (!PLInteriorDoor.AllInteriorDoors.Contains(this))
		{
			PLInteriorDoor.AllInteriorDoors.Add(this);
		}
	}

	private void OnDisable()
	{
		if (PLInteriorDoor.AllInteriorDoors.Contains(this))
		{
			PLInteriorDoor.AllInteriorDoors.Remove(this);
		}
	}

	/// <summary>
	/// Runs through the loading request built in OnLocalPlayerEnter, which passes 0 for both data
	/// values.
	/// </summary>
	public void LoadingScreenExecute(int data0, int data1)
	{
		if (PLNetworkManager.Instance.LocalPlayer != null)
		{
			if (this.IsEntrance)
			{
				PLNetworkManager.Instance.LocalPlayer.CurrentInterior = this.MyInterior;
			}
			else
			{
				PLNetworkManager.Instance.LocalPlayer.CurrentInterior = null;
			}
			if (this.TargetDoor != null && this.TargetDoor.OptionalTLI != null)
			{
				// Sends the target's sub-hub ID and 0 as the RPC arguments.
				PLNetworkManager.Instance.LocalPlayer.photonView.RPC("NetworkTeleportToSubHub", PhotonTargets.All, new object[]
				{
					this.TargetDoor.OptionalTLI.SubHubID,
					0
				});
			}
			if (PLNetworkManager.Instance.LocalPlayer.GetPawn() != null && this.TargetDoor != null)
			{
				PLNetworkManager.Instance.LocalPlayer.GetPawn().transform.position = this.TargetDoor.transform.position;
				// The horizontal look takes the door's yaw and the vertical look the negated
				// pitch. For example, a door with yaw 90 sets RotationX to 90.
				PLNetworkManager.Instance.LocalPlayer.GetPawn().HorizontalMouseLook.transform.rotation = this.TargetDoor.transform.rotation;
				foreach (PLMouseLook plmouseLook in PLNetworkManager.Instance.LocalPlayer.GetPawn().MyMouseLooks)
				{
					if (plmouseLook != null)
					{
						if (!plmouseLook.IsVerticalMouseLook)
						{
							plmouseLook.RotationX = this.TargetDoor.transform.rotation.eulerAngles.y;
						}
						else
						{
							plmouseLook.RotationY = -this.TargetDoor.transform.rotation.eulerAngles.x;
						}
					}
				}
			}
		}
	}

	public void OnLocalPlayerEnter()
	{
		// Door entry is ignored while the loader has not finished loading.
		if (PLNetworkManager.Instance.LocalPlayer != null && PLLoader.Instance.IsLoaded)
		{
			// An empty DoorSFX falls back to the generic station door event.
			if (this.DoorSFX != string.Empty)
			{
				PLMusic.PostEvent(this.DoorSFX, PLNetworkManager.Instance.MyLocalPawn.gameObject);
			}
			else
			{
				PLMusic.PostEvent("play_sx_planet_generic_station_door_enter", PLNetworkManager.Instance.MyLocalPawn.gameObject);
			}
			PLLoader.Instance.LoadThis(new PLLoadRequest(new CustomRequestExecuteFuntion(this.LoadingScreenExecute), 0, 0));
		}
	}
}
