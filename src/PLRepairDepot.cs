/*
 * Runs a repair station that lights up lasers when it repairs the nearby player ship. Start builds
 * one laser per anchor transform and prepares the sensor descriptions. Update registers the
 * depot's sensor object with the current encounter and picks the player ship as TargetShip when it
 * is within 50 units. GetAutoPurchaseInfo works out how much hull the crew can afford, and the
 * OnRepairTargetShip RPC plays the laser and sound effects sized by the repair amount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PLRepairDepot : PLMonoBehaviour
{
	public PLSensorObject MySensorObject;

	public GameObject RepairLaserPrefab;

	public Transform[] AllRepairLasersTransforms;

	public List<PLRepairLaser> AllRepairLasers;

	public bool ShipInDepot;

	public PLShipInfoBase TargetShip;

	public Transform[] RepairDepot_Entrances;

	private PLSensorObjectString[] SensorStrings;

	private void Start()
	{
		photonView.synchronization = ViewSynchronization.Unreliable;
		Transform[] allRepairLasersTransforms = AllRepairLasersTransforms;
		foreach (Transform parent in allRepairLasersTransforms)
		{
			// Each laser is parented to its anchor with a zero local pose and told which depot
			// owns it.
			GameObject gameObject = Object.Instantiate(RepairLaserPrefab, parent.position, Quaternion.identity);
			if (gameObject != null)
			{
				gameObject.transform.parent = parent;
				gameObject.transform.localPosition = Vector3.zero;
				gameObject.transform.localRotation = Quaternion.identity;
				PLRepairLaser component = gameObject.GetComponent<PLRepairLaser>();
				if (component != null)
				{
					component.MyDepot = this;
					AllRepairLasers.Add(component);
				}
			}
		}
		SensorStrings = new PLSensorObjectString[3];
		SensorStrings[0] = new PLSensorObjectString("is broadcasting on a trading/commerce channel.", 1f);
		SensorStrings[1] = new PLSensorObjectString("does not appear to be hostile.", 0f);
		SensorStrings[2] = new PLSensorObjectString("is equipped with powerful laser-based components.", 2f);
	}

	public static void GetAutoPurchaseInfo(PLShipInfoBase inShip, out int purchaseAmountHull, out int purchaseAmountCredits, int creditToHullPointRatio = 2)
	{
		// Example: hull 90.5 of 100 leaves 9.5, which rounds up to 10 and costs 20 credits at
		// ratio 2. If the crew has 15 credits, the purchase becomes 15 credits and 15 / 2 = 7 hull
		// points.
		float num = inShip.MyStats.HullMax - inShip.MyStats.HullCurrent;
		int num2 = Mathf.CeilToInt(num);
		purchaseAmountCredits = num2 * creditToHullPointRatio;
		purchaseAmountCredits = Mathf.Min(purchaseAmountCredits, PLServer.Instance.CurrentCrewCredits);
		purchaseAmountHull = purchaseAmountCredits / creditToHullPointRatio;
	}

	private void Update()
	{
		// TargetShip is cleared every frame, so it stays set only while the ship remains in range.
		TargetShip = null;
		float num = 50f;
		if (PLEncounterManager.Instance.GetCPEI() != null && MySensorObject != null)
		{
			// The Contains check stops the depot being added twice. Its name, signature and
			// strings are reapplied every frame.
			if (!PLEncounterManager.Instance.GetCPEI().MySensorObjects.Contains(MySensorObject))
			{
				PLEncounterManager.Instance.GetCPEI().MySensorObjects.Add(MySensorObject);
			}
			MySensorObject.ManualName = "Repair Depot";
			MySensorObject.ManualEMSignature = 1f;
			MySensorObject.ManualSensorStrings = SensorStrings;
		}
		PLShipInfoBase playerShip = PLEncounterManager.Instance.PlayerShip;
		if (playerShip != null)
		{
			float sqrMagnitude = (playerShip.Exterior.transform.position - base.transform.position).sqrMagnitude;
			// Squared distances are compared, so 50 units becomes a 2500 threshold.
			if (sqrMagnitude < num * num)
			{
				TargetShip = playerShip;
			}
		}
	}

	[PunRPC]
	public void OnRepairTargetShip(int inHullRepairAmt)
	{
		// Example: 100 hull points gives t = 0.3 and an intensity of 0.5 + 0.3 * 7.5 = 2.75.
		// Amounts of about 334 or more reach the maximum of 8.
		float num = Mathf.Lerp(0.5f, 8f, Mathf.Clamp01(inHullRepairAmt * 0.003f));
		foreach (PLRepairLaser allRepairLaser in AllRepairLasers)
		{
			if (allRepairLaser != null)
			{
				// Each laser gets its own ±20% variation, so the beams do not pulse in step.
				allRepairLaser.CurrentAlpha = num * Random.Range(0.8f, 1.2f);
				allRepairLaser.CurrentSize = 0.2f * num * Random.Range(0.8f, 1.2f);
				allRepairLaser.CurrentTime += Mathf.Round(num * Random.Range(0.8f, 1.2f));
				allRepairLaser.CurrentTrackingDelay = (0f - Time.deltaTime) * 5f * Random.Range(0.8f, 1.2f);
				allRepairLaser.CurrentLaserColor = new Color(0.1f, 5f, 0.1f, 1f);
			}
		}
		PLMusic.PostEvent("play_station_repair_active", base.gameObject);
		// Each call starts its own stop timer, so overlapping repairs stop the sound two seconds
		// after each call.
		StartCoroutine(DelayedStopSFX());
	}

	private IEnumerator DelayedStopSFX()
	{
		yield return new WaitForSeconds(2f);
		PLMusic.PostEvent("stop_station_repair_active", base.gameObject);
	}

	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
	}
}
