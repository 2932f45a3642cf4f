/*
 * Moves an elevator between floor positions stored relative to its parent, carries nearby pawns
 * and opens only the door at its floor. The Photon view owner derives the current floor and moving
 * state and sends them, with the target floor, through OnPhotonSerializeView. Every client runs
 * the same delayed, smoothed motion, sounds and door updates from that shared state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLElevator : PLMonoBehaviour
{
	/// <summary>
	/// Positions in the parent's local space; the index into this array is the floor number used by
	/// TargetFloor and CurrentFloor.
	/// </summary>
	public Vector3[] FloorList;

	/// <summary>
	/// Matched to floors by index: Doors[i] opens only when the elevator rests at floor i.
	/// </summary>
	public PLDoor[] Doors;

	public int TargetFloor;

	public int CurrentFloor;

	public bool isMoving;

	public float ElevatorSpeed;

	public float ElevatorFloorDelay;

	/// <summary>
	/// Seconds spent moving so far; motion starts only after it passes ElevatorFloorDelay, and it
	/// resets while still.
	/// </summary>
	private float FloorDelayCounter;

	private Vector3 CurrentVelocity;

	/// <summary>
	/// Pawns given this transform as AltBase, so they can be released when they leave.
	/// </summary>
	private List<PLPawn> PawnsOnboard = new List<PLPawn>();

	private bool MovingSoundPlaying;

	/// <summary>
	/// Limits the moving sound to one start or stop per second.
	/// </summary>
	private float LastChangedMovingSoundTime;

	private void Start()
	{
		PLDoor[] doors = Doors;
		foreach (PLDoor pLDoor in doors)
		{
			if (pLDoor != null)
			{
				pLDoor.Automatic = false;
				pLDoor.Manual_IsOpen = false;
			}
		}
	}

	public void OnDrawGizmosSelected()
	{
		if (FloorList != null)
		{
			Gizmos.color = Color.white;
			int num = 0;
			Vector3[] floorList = FloorList;
			foreach (Vector3 localPos in floorList)
			{
				Gizmos.DrawIcon(base.transform.parent.TransformPoint(localPos), num.ToString());
				Gizmos.DrawWireSphere(base.transform.parent.TransformPoint(localPos), 1f);
				num++;
			}
		}
	}

	private void Update()
	{
		if (base.photonView.isMine)
		{
			// Nearest floor by squared distance: with floors at local heights 0 and 10 and the
			// elevator at 4, the values are 16 and 36, so CurrentFloor becomes 0.
			float num = float.MaxValue;
			int num2 = 0;
			int num3 = 0;
			Vector3[] floorList = FloorList;
			foreach (Vector3 localPos in floorList)
			{
				float num4 = Vector3.SqrMagnitude(base.transform.parent.TransformPoint(localPos) - base.transform.position);
				if (num4 < num)
				{
					num = num4;
					num2 = num3;
				}
				num3++;
			}
			CurrentFloor = num2;
			// The squared threshold 0.01 counts the elevator as arrived within 0.1 units of the
			// target.
			if (Vector3.SqrMagnitude(base.transform.position - base.transform.parent.TransformPoint(FloorList[TargetFloor])) > 0.01f)
			{
				isMoving = true;
			}
			else
			{
				isMoving = false;
			}
		}
		if (Time.time - LastChangedMovingSoundTime > 1f)
		{
			if (isMoving)
			{
				if (!MovingSoundPlaying)
				{
					LastChangedMovingSoundTime = Time.time;
					MovingSoundPlaying = true;
					PLMusic.PostEvent("play_sx_planet_generic_elevator_large", base.gameObject);
				}
			}
			else if (MovingSoundPlaying)
			{
				LastChangedMovingSoundTime = Time.time;
				MovingSoundPlaying = false;
				PLMusic.PostEvent("stop_sx_planet_generic_elevator_large", base.gameObject);
			}
		}
		// Boarding radius: pawns inside it get AltBase set, pawns outside lose it.
		float num5 = 3f;
		if (PLNetworkManager.Instance.CurrentGame != null)
		{
			foreach (PLPawn allPawn in PLGameStatic.Instance.AllPawns)
			{
				if (!(allPawn != null))
				{
					continue;
				}
				if (!PawnsOnboard.Contains(allPawn))
				{
					if (Vector3.SqrMagnitude(allPawn.transform.position - base.transform.position) < num5 * num5)
					{
						allPawn.AltBase = base.transform;
						PawnsOnboard.Add(allPawn);
					}
				}
				else if (Vector3.SqrMagnitude(allPawn.transform.position - base.transform.position) > num5 * num5)
				{
					allPawn.AltBase = null;
					PawnsOnboard.Remove(allPawn);
				}
			}
		}
		if (isMoving)
		{
			FloorDelayCounter += Time.deltaTime;
		}
		else
		{
			FloorDelayCounter = 0f;
		}
		if (isMoving && FloorDelayCounter > ElevatorFloorDelay)
		{
			Vector3 position = base.transform.position;
			// Caps the velocity carried into SmoothDamp at ElevatorSpeed before each step.
			CurrentVelocity = CurrentVelocity.normalized * Mathf.Clamp(CurrentVelocity.magnitude, 0f, ElevatorSpeed);
			base.transform.position = Vector3.SmoothDamp(base.transform.position, base.transform.parent.TransformPoint(FloorList[TargetFloor]), ref CurrentVelocity, 1.5f);
			Vector3 offset = base.transform.position - position;
			foreach (PLPawn allPawn2 in PLGameStatic.Instance.AllPawns)
			{
				if (allPawn2 != null && allPawn2.AltBase == base.transform)
				{
					Vector3 vector = allPawn2.transform.position - base.transform.position;
					// A rider is crushed when the squared speed exceeds 0.5, it lies in the
					// direction of travel and it sits below the elevator's origin.
					if (CurrentVelocity.sqrMagnitude > 0.5f && Vector3.Dot(vector.normalized, offset.normalized) > 0.5f && Vector3.Dot(vector.normalized, Vector3.up) < -0.2f)
					{
						allPawn2.Health = 0f;
					}
					else if (allPawn2.MyCharacterController != null && allPawn2.MyCharacterController.isGrounded)
					{
						// Grounded riders get the same movement as the elevator this frame.
						allPawn2.transform.position += offset;
					}
				}
			}
		}
		// Doors stay closed during the floor delay too, since isMoving is already true.
		for (int j = 0; j < Doors.Length; j++)
		{
			if (j == CurrentFloor)
			{
				Doors[j].Manual_IsOpen = !isMoving;
			}
			else
			{
				Doors[j].Manual_IsOpen = false;
			}
		}
	}

	private void StaticUpdate()
	{
	}

	/// <summary>
	/// Appends the current position, converted to parent-local space, by copying into an array one
	/// longer.
	/// </summary>
	public void AddCurrentLocationToFloorList()
	{
		if (FloorList == null)
		{
			FloorList = new Vector3[1];
			FloorList[0] = base.transform.parent.InverseTransformPoint(base.transform.position);
			return;
		}
		Vector3[] array = new Vector3[FloorList.Length + 1];
		int num2 = 0;
		Vector3[] floorList = FloorList;
		foreach (Vector3 vector in floorList)
		{
			array[num2] = FloorList[num2];
			num2++;
		}
		array[FloorList.Length] = base.transform.parent.InverseTransformPoint(base.transform.position);
		FloorList = array;
	}

	[PunRPC]
	private void MasterClient_RequestFloor(int inFloor)
	{
		// Ignored on non-master clients, while moving, or for an index outside FloorList.
		if (PhotonNetwork.isMasterClient && !isMoving && IsValidFloor(inFloor))
		{
			TargetFloor = inFloor;
		}
	}

	private bool IsValidFloor(int floor)
	{
		return FloorList != null && floor >= 0 && floor < FloorList.Length;
	}

	public virtual void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			stream.SendNext(TargetFloor);
			stream.SendNext(CurrentFloor);
			stream.SendNext(isMoving);
		}
		else
		{
			// Reads follow the write order; a wrong type ends reading, leaving later fields
			// unchanged.
			try
			{
				int receivedTargetFloor = (int)stream.ReceiveNext();
				// Dropping an out-of-range target keeps FloorList indexing in bounds.
				if (IsValidFloor(receivedTargetFloor))
				{
					TargetFloor = receivedTargetFloor;
				}
				CurrentFloor = (int)stream.ReceiveNext();
				isMoving = (bool)stream.ReceiveNext();
			}
			catch (InvalidCastException)
			{
			}
		}
	}
}
