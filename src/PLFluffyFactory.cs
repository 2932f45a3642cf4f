/*
 * Lists a factory as a sensor object in the current encounter and hands out a one-time item over
 * the network. Start builds three fixed sensor readouts. Update adds the sensor object once to the
 * encounter and reapplies its name, EM signature and strings every frame. The RPC adds a biscuit
 * bomb to the player ship only if it is a Fluffy ship, the server flag allows it and a slot is
 * empty.
 */
using UnityEngine;

public class PLFluffyFactory : PLMonoBehaviour
{
	public PLRepairDepot MyRepairDepot;

	public PLSensorObject MySensorObject;

	private PLSensorObjectString[] SensorStrings;

	private void Start()
	{
		base.Start();
		// Sync is set to unreliable even though the serialize callback writes nothing.
		base.photonView.synchronization = ViewSynchronization.Unreliable;
		SensorStrings = new PLSensorObjectString[3];
		SensorStrings[0] = new PLSensorObjectString("is broadcasting on a trading/commerce channel.", 1f);
		SensorStrings[1] = new PLSensorObjectString("does not appear to be hostile.", 0f);
		SensorStrings[2] = new PLSensorObjectString("is equipped with powerful laser-based components.", 2f);
	}

	private void Update()
	{
		if (PLEncounterManager.Instance.GetCPEI() != null && MySensorObject != null)
		{
			// This runs every frame, so the Contains check keeps the sensor object from being
			// listed twice.
			if (!PLEncounterManager.Instance.GetCPEI().MySensorObjects.Contains(MySensorObject))
			{
				PLEncounterManager.Instance.GetCPEI().MySensorObjects.Add(MySensorObject);
			}
			MySensorObject.ManualName = "Fluffy Завод";
			MySensorObject.ManualEMSignature = 1f;
			MySensorObject.ManualSensorStrings = SensorStrings;
		}
	}

	[PunRPC]
	private void GiveBiscuitBombToPlayerShip()
	{
		PLFluffyShipInfo pLFluffyShipInfo = PLEncounterManager.Instance.PlayerShip as PLFluffyShipInfo;
		if (pLFluffyShipInfo != null && PLServer.Instance != null && PLServer.Instance.BiscuitBombAvailable && PLHailTarget_FBFactory.DoesPlayerShipHaveBBSlotEmpty())
		{
			// The flag is cleared before adding, so at most one bomb is given until something sets
			// the flag again.
			PLServer.Instance.BiscuitBombAvailable = false;
			pLFluffyShipInfo.MyStats.AddShipComponent(new PLBiscuitBombComponent(BiscuitBombType.NORMAL, 0), -1, ESlotType.E_COMP_NONE);
		}
	}

	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
	}
}
