/*
 * Lava that rises along OffsetVector from its start position while moving. Its state is synced
 * over Photon and copied into persistent encounter data each frame, and a pickup, when set,
 * decides whether it moves.
 */
using System;
using UnityEngine;

public class PLRuinsLava : PLMonoBehaviour
{
	public bool Moving
	{
		get
		{
			return this.m_Moving;
		}
		set
		{
			this.m_Moving = value;
		}
	}

	public float Offset
	{
		get
		{
			return this.m_Offset;
		}
		set
		{
			this.m_Offset = value;
		}
	}

	protected override void Start()
	{
		base.Start();
		this.startingPosition = base.transform.position;
	}

	protected override void Update()
	{
		base.Update();
		if (this.TriggerPickupObject != null)
		{
			this.Moving = this.TriggerPickupObject.PickedUp;
		}
		if (this.MyPEI != null)
		{
			this.MyPEI.MyPersistantData.MiscPersistantData["RuinsLavaOffset"] = this.Offset.ToString();
			this.MyPEI.MyPersistantData.MiscPersistantData["RuinsLavaMoving"] = this.Moving.ToString();
		}
		if (this.Moving)
		{
			// At 0.004 per second, Offset takes 250 seconds to go from 0 to 1, and it is clamped
			// to that range below.
			this.Offset += Time.deltaTime * 0.004f;
			foreach (PLPawn plpawn in PLGameStatic.Instance.AllPawns)
			{
				if (plpawn != null && plpawn.CurrentShip == null && plpawn.MyInterior != null)
				{
					// The shake weight runs from 1.3 at the lava down to 0.3 at 100 units or more,
					// since a squared distance of 10000 times 0.0001 is 1.
					float num = 0.3f + Mathf.Clamp01(1f - Vector3.SqrMagnitude(plpawn.transform.position - base.transform.position) * 0.0001f);
					plpawn.CameraShake += UnityEngine.Random.Range(12f, 26f) * Time.deltaTime * num;
				}
			}
		}
		this.Offset = Mathf.Clamp01(this.Offset);
		base.transform.position = this.startingPosition + this.OffsetVector * this.Offset;
	}

	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			// Reads must follow this order: Moving, then Offset.
			stream.SendNext(this.Moving);
			stream.SendNext(this.Offset);
			return;
		}
		this.Moving = (bool)stream.ReceiveNext();
		this.Offset = (float)stream.ReceiveNext();
	}

	[HideInInspector]
	public PLPersistantEncounterInstance MyPEI;

	public PLPickupObject TriggerPickupObject;

	public Vector3 OffsetVector;

	private Vector3 startingPosition;

	private bool m_Moving;

	private float m_Offset;
}
