/*
 * Gates every child light of a station, including lights on inactive children, on one shared
 * powered flag. Start records each light's initial enabled state, and Update keeps a light on only
 * if it started on and the station is powered. Photon serialization sends the flag from the
 * writing side and stores it directly on readers.
 */
using System;
using UnityEngine;

public class PLPoweredStation : PLMonoBehaviour
{
	protected override void Start()
	{
		base.Start();
		this.Lights = base.GetComponentsInChildren<Light>(true);
		this.Lights_Status = new bool[this.Lights.Length];
		for (int i = 0; i < this.Lights.Length; i++)
		{
			this.Lights_Status[i] = this.Lights[i].enabled;
		}
	}

	public bool IsPowered
	{
		get
		{
			return this.m_IsPowered;
		}
		set
		{
			// Writes from non-master clients are silently dropped; their value arrives through
			// OnPhotonSerializeView instead.
			if (PhotonNetwork.isMasterClient)
			{
				this.m_IsPowered = value;
			}
		}
	}

	protected override void Update()
	{
		base.Update();
		for (int i = 0; i < this.Lights.Length; i++)
		{
			this.Lights[i].enabled = (this.Lights_Status[i] && this.IsPowered);
		}
	}

	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			stream.SendNext(this.IsPowered);
		}
		else
		{
			try
			{
				// Stores the received value directly so non-master clients follow the master.
				this.m_IsPowered = (bool)stream.ReceiveNext();
			}
			catch (InvalidCastException)
			{
			}
		}
	}

	private Light[] Lights;

	private bool[] Lights_Status;

	private bool m_IsPowered = true;
}
