/*
 * Drives a door that opens while any combat target is near, or while a manual flag is set, and
 * closes about half a second after detection stops. Each Update refreshes LastDetectTime from
 * proximity or the manual flag, then opens or closes by comparing that time with Time.time. Open
 * and Close play one animation forward or backward and post a sound chosen from the ship type or
 * station flags. Every door adds itself to the static AllDoors on Start and removes itself on
 * OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLDoor : MonoBehaviour
{
	public static List<PLDoor> AllDoors = new List<PLDoor>();

	public bool Manual_IsOpen;

	private bool IsOpen;

	private float LastDetectTime;

	public AudioClip DoorOpen;

	public AudioClip DoorClose;

	[HideInInspector]
	public BoxCollider boxCollider;

	public bool Automatic = true;

	public string DoorOpenAnimationName = "open";

	public float AnimOpenSpeed = 1f;

	public float AnimCloseSpeed = 1f;

	public float OpenRange = 2.5f;

	public PLShipInfo MyShipInfo;

	public PLInterior MyInterior;

	[Tooltip("Metallic in sound, used in Cryostation")]
	[Header("Door SFX Type")]
	public bool CryoStationDoorSFX;

	[Tooltip("Heavy mechanical door found in the Estate")]
	public bool TheEstateDoorSFX;

	public Animation MyAnim;

	/// <summary>
	/// Time on the open animation counts up from the closed pose, so under 0.3 seconds means the
	/// door is still at or near closed.
	/// </summary>
	public bool ShouldBlockBolts()
	{
		return MyAnim[DoorOpenAnimationName].time < 0.3f;
	}

	private void Start()
	{
		IsOpen = false;
		// Puts the open animation at its end before MyAnim is assigned, and Stop then halts it.
		GetComponent<Animation>()[DoorOpenAnimationName].time = GetComponent<Animation>()[DoorOpenAnimationName].length;
		boxCollider = GetComponentInChildren<BoxCollider>();
		MyInterior = GetComponentInParent<PLInterior>();
		MyAnim = GetComponent<Animation>();
		MyAnim.Stop();
		AllDoors.Add(this);
	}

	private void OnDestroy()
	{
		AllDoors.Remove(this);
	}

	private void Update()
	{
		// A detection within the last 0.5 seconds keeps the door open; Open does nothing if it is
		// already open.
		if (Time.time - LastDetectTime < 0.5f)
		{
			Open();
		}
		else if (Time.time - LastDetectTime > 2f && MyAnim[DoorOpenAnimationName].time != 0f)
		{
			MyAnim[DoorOpenAnimationName].time = 0f;
		}
		else
		{
			Close();
		}
		if (boxCollider != null)
		{
			// The collider is solid while closed; while open it is disabled and marked as a
			// trigger.
			boxCollider.enabled = !IsOpen;
			boxCollider.isTrigger = IsOpen;
		}
		if (Automatic && PLNetworkManager.Instance.CurrentGame != null)
		{
			foreach (PLCombatTarget allCombatTarget in PLGameStatic.Instance.AllCombatTargets)
			{
				// Squared distances avoid a square root; with OpenRange 2.5 a target closer than
				// 6.25 squared units counts as detected.
				if (allCombatTarget != null && Vector3.SqrMagnitude(allCombatTarget.transform.position - base.transform.position) < OpenRange * OpenRange)
				{
					LastDetectTime = Time.time;
				}
			}
		}
		// A manual door stays open while Manual_IsOpen is true and closes about 0.5 seconds after
		// it is cleared.
		if (!Automatic && Manual_IsOpen)
		{
			LastDetectTime = Time.time;
		}
	}

	private void Open()
	{
		if (!IsOpen)
		{
			MyAnim[DoorOpenAnimationName].speed = AnimOpenSpeed;
			MyAnim[DoorOpenAnimationName].time = 0f;
			MyAnim.Play(DoorOpenAnimationName);
			IsOpen = true;
			// Sound plays only when the viewed pawn's CurrentShip equals MyShipInfo, so a door
			// with no ship needs a pawn whose CurrentShip is also null.
			if (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.CurrentShip == MyShipInfo)
			{
				if (MyShipInfo != null)
				{
					switch (MyShipInfo.ShipTypeID)
					{
					// Ship types not listed share the Intrepid sound through the default case.
					case EShipType.E_INTREPID:
					default:
						PLMusic.PostEvent("play_ship_intrepid_internal_door_open", base.gameObject);
						break;
					case EShipType.E_WDCRUISER:
						PLMusic.PostEvent("play_ship_cruiser_internal_door_vertical_open", base.gameObject);
						break;
					case EShipType.E_CARRIER:
						PLMusic.PostEvent("play_ship_cruiser_internal_door_horizontal_open", base.gameObject);
						break;
					case EShipType.E_STARGAZER:
						PLMusic.PostEvent("play_ship_stargazer_interior_door_open", base.gameObject);
						break;
					}
				}
				else if (CryoStationDoorSFX)
				{
					PLMusic.PostEvent("play_sx_station_cryostation_door_open", base.gameObject);
				}
				else if (TheEstateDoorSFX)
				{
					PLMusic.PostEvent("play_sx_station_estate_door_open", base.gameObject);
				}
				else
				{
					PLMusic.PostEvent("play_ship_intrepid_internal_door_open", base.gameObject);
				}
			}
		}
	}

	private void Close()
	{
		if (IsOpen)
		{
			// A negative speed starting from the last frame plays the open animation backward to
			// the closed pose.
			MyAnim[DoorOpenAnimationName].speed = 0f - AnimCloseSpeed;
			MyAnim[DoorOpenAnimationName].time = MyAnim[DoorOpenAnimationName].length;
			MyAnim.Play(DoorOpenAnimationName);
			IsOpen = false;
			if (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.CurrentShip == MyShipInfo)
			{
				if (MyShipInfo != null)
				{
					switch (MyShipInfo.ShipTypeID)
					{
					case EShipType.E_INTREPID:
					default:
						PLMusic.PostEvent("play_ship_intrepid_internal_door_close", base.gameObject);
						break;
					case EShipType.E_WDCRUISER:
						PLMusic.PostEvent("play_ship_cruiser_internal_door_vertical_close", base.gameObject);
						break;
					case EShipType.E_CARRIER:
						PLMusic.PostEvent("play_ship_cruiser_internal_door_horizontal_close", base.gameObject);
						break;
					case EShipType.E_STARGAZER:
						PLMusic.PostEvent("play_ship_stargazer_interior_door_close", base.gameObject);
						break;
					}
				}
				else if (CryoStationDoorSFX)
				{
					PLMusic.PostEvent("play_sx_station_cryostation_door_close", base.gameObject);
				}
				else if (TheEstateDoorSFX)
				{
					PLMusic.PostEvent("play_sx_station_estate_door_close", base.gameObject);
				}
				else
				{
					PLMusic.PostEvent("play_ship_intrepid_internal_door_close", base.gameObject);
				}
			}
		}
	}
}
