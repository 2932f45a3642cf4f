/*
 * Wandering drone. On the master client, each frame casts a ray up to 25 units in a random
 * direction and nudges the heading along the hit surface's normal, or along the ray if nothing is
 * hit. Other clients push the drone toward the last synced position. On all clients, the heading
 * eases toward forward motion plus a small height correction toward TargetHeight, drives the
 * rigidbody and slowly turns the drone to face it.
 */
using System;
using UnityEngine;

public class PLHubDrone : MonoBehaviour
{
	public PLHubDrone() {}

	private void Start()
	{
		this.AmbientSFX = base.gameObject.AddComponent<PLAmbientSFXControl>();
		this.AmbientSFX.Event = "sx_npc_robot_globe_graygreen";
	}

	private void Update()
	{
		if (PhotonNetwork.isMasterClient)
		{
			Ray ray = new Ray(base.transform.position, UnityEngine.Random.onUnitSphere.normalized);
			var raycastHit = new RaycastHit();
			if (Physics.Raycast(ray, out raycastHit, 25f, -2147482624))
			{
				this.Heading += raycastHit.normal * Time.deltaTime * 3f;
			}
			else
			{
				this.Heading += ray.direction * Time.deltaTime * 3f;
			}
		}
		else
		{
			Vector3 normalized = (this.ClientTargetPos - base.transform.position).normalized;
			float pull = Mathf.Clamp01((this.ClientTargetPos - base.transform.position).magnitude);
			// Pull grows with squared distance up to 1 unit: at 0.5 away the force is 0.5·0.5·2 =
			// 0.5, and from 1 unit on it stays at 2.
			this.MyRigidbody.AddForce(normalized * pull * pull * 2f);
		}
		this.Heading = Vector3.Lerp(this.Heading, base.transform.forward * 0.35f + new Vector3(0f, Mathf.Clamp(this.TargetHeight - base.transform.position.y, -0.1f, 0.1f), 0f), Time.deltaTime);
		this.MyRigidbody.AddForce(this.Heading);
		base.transform.rotation = Quaternion.Lerp(base.transform.rotation, PLGlobal.SafeLookRotation(this.Heading), Time.deltaTime * 0.2f);
	}

	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		try
		{
			if (stream.isWriting)
			{
				stream.SendNext(base.transform.position);
				stream.SendNext(this.Heading);
			}
			else
			{
				Vector3 receivedPosition = (Vector3)stream.ReceiveNext();
				// Snaps only when more than about 2.83 units off (squared distance 8); smaller
				// errors are left to the force pull in Update.
				if (Vector3.SqrMagnitude(base.transform.position - receivedPosition) > 8f)
				{
					base.transform.position = receivedPosition;
				}
				this.ClientTargetPos = receivedPosition;
				this.Heading = (Vector3)stream.ReceiveNext();
			}
		}
		catch (InvalidCastException)
		{
		}
	}

	public float TargetHeight = 20f;

	public Rigidbody MyRigidbody;

	private Vector3 Heading;

	private Vector3 ClientTargetPos;

	private PLAmbientSFXControl AmbientSFX;
}
