/*
 * Models something ship sensors can pick up and keeps one cached detection record per observing
 * ship. MasterClientCanDetect refreshes a ship's record at most once a second: an object within a
 * scaled squared distance is detected outright, and beyond that each of four signature and
 * detection pairs goes through GetDetectionSignal, with any pair that reaches the threshold
 * marking it detected. Update re-runs that check for every cached ship and stamps the last seen
 * position and time. Subclasses override location, name, cloaking, sensor text and the check
 * itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One line of sensor text paired with a priority value.
/// </summary>
[Serializable]
public class PLSensorObjectString
{
	public PLSensorObjectString(string inStr, float inPriority)
	{
		this.String = inStr;
		this.Priority = inPriority;
	}

	public string String;

	public float Priority;
}

/// <summary>
/// Detection state of this object as seen by one ship. The check and detection times start at
/// float.MinValue, so the first once-a-second check always runs and nothing counts as seen before
/// it.
/// </summary>
public class PLSensorObjectCacheData
{
	public PLShipInfoBase Ship;

	public bool IsDetected;

	public float LastDetectedCheckTime = float.MinValue;

	public Vector3 LastDetectedPosition = Vector3.zero;

	public float LastDetectedTime = float.MinValue;
}

public class PLSensorObject : PLMonoBehaviour
{
	public bool HasBeenScannedForShipComponents
	{
		get
		{
			return this.m_HasBeenScannedForShipComponents;
		}
		set
		{
			this.m_HasBeenScannedForShipComponents = value;
		}
	}

	public bool HasBeenScannedForLifeforms
	{
		get
		{
			return this.m_HasBeenScannedForLifeforms;
		}
		set
		{
			this.m_HasBeenScannedForLifeforms = value;
		}
	}

	/// <summary>
	/// Returns a new list holding the manual strings, so overrides can append entries without
	/// touching the ManualSensorStrings array.
	/// </summary>
	public virtual List<PLSensorObjectString> GetAutoSensorStrings(PLShipInfoBase inScanningShip)
	{
		List<PLSensorObjectString> list = new List<PLSensorObjectString>();
		PLSensorObjectString[] manualSensorStrings = this.ManualSensorStrings;
		for (int i = 0; i < manualSensorStrings.Length; i++)
		{
			PLSensorObjectString item = manualSensorStrings[i];
			list.Add(item);
		}
		return list;
	}

	public virtual bool IsPlanet()
	{
		return false;
	}

	public virtual bool HasLocation()
	{
		return true;
	}

	/// <summary>
	/// Linear search by ship reference that skips null entries. When nothing matches and
	/// createIfNotExists is true, an undetected record is appended, so each distinct ship ever
	/// queried adds one entry that is never removed here.
	/// </summary>
	public PLSensorObjectCacheData IsDetectedBy_CachedInfo(PLShipInfoBase inShip, bool createIfNotExists = true)
	{
		foreach (PLSensorObjectCacheData plsensorObjectCacheData in this.m_CachedSensorData)
		{
			if (plsensorObjectCacheData != null && plsensorObjectCacheData.Ship == inShip)
			{
				return plsensorObjectCacheData;
			}
		}
		if (createIfNotExists)
		{
			PLSensorObjectCacheData plsensorObjectCacheData2 = new PLSensorObjectCacheData();
			plsensorObjectCacheData2.Ship = inShip;
			plsensorObjectCacheData2.IsDetected = false;
			this.m_CachedSensorData.Add(plsensorObjectCacheData2);
			return plsensorObjectCacheData2;
		}
		return null;
	}

	/// <summary>
	/// Returns the live cache list rather than a copy, so callers that change it change the cache.
	/// </summary>
	public List<PLSensorObjectCacheData> GetCachedSensorData()
	{
		return this.m_CachedSensorData;
	}

	/// <summary>
	/// The return value of MasterClientCanDetect is ignored; the call is made only to refresh the
	/// record. Because the record for that ship is already in the list, the lookup finds it and the
	/// list is not modified during the foreach.
	/// </summary>
	public virtual void Update()
	{
		// EM signature is reset to the manual value every frame, and subclasses that compute it
		// must set it again after this runs.
		this.EMSignature = this.ManualEMSignature;
		foreach (PLSensorObjectCacheData plsensorObjectCacheData in this.m_CachedSensorData)
		{
			if (plsensorObjectCacheData != null && plsensorObjectCacheData.Ship != null)
			{
				this.MasterClientCanDetect(plsensorObjectCacheData.Ship);
				if (plsensorObjectCacheData.IsDetected)
				{
					plsensorObjectCacheData.LastDetectedPosition = this.GetPosition();
					plsensorObjectCacheData.LastDetectedTime = Time.time;
				}
			}
		}
	}

	public virtual string GetName()
	{
		return this.ManualName;
	}

	public virtual Vector3 GetPosition()
	{
		return base.transform.position;
	}

	public bool IsDetectedBy(PLShipInfoBase inShip)
	{
		return this.MasterClientCanDetect(inShip);
	}

	public float EMSignature
	{
		get
		{
			return this.m_EMSignature;
		}
		set
		{
			this.m_EMSignature = value;
		}
	}

	public float QTSignature
	{
		get
		{
			return this.m_QTSignature;
		}
		set
		{
			this.m_QTSignature = value;
		}
	}

	public float RASignature
	{
		get
		{
			return this.m_RASignature;
		}
		set
		{
			this.m_RASignature = value;
		}
	}

	public float LFSignature
	{
		get
		{
			return this.m_LFSignature;
		}
		set
		{
			this.m_LFSignature = value;
		}
	}

	/// <summary>
	/// The result is OR-ed in, so a record already marked detected by an earlier signature stays
	/// detected.
	/// </summary>
	private void InternalDetectionSignatureIsDetected(ref PLSensorObjectCacheData socd, float sqDist, float signature, float detection, PLShipInfoBase detectorShip)
	{
		float detectionSignal = this.GetDetectionSignal(sqDist, signature, detection, detectorShip, this);
		socd.IsDetected |= (detectionSignal >= 0.32f);
	}

	/// <summary>
	/// Product of five factors: scaled signature, scaled detection, encounter EM multiplier, dish
	/// aim and distance. For example, signature 4 and detection 4 become 3 and 3, a squared
	/// distance of 2,000,000 gives 0.5, and with multiplier 1 and aim 1 the signal is 4.5, well
	/// above the 0.32 threshold.
	/// </summary>
	public float GetDetectionSignal(float sqDist, float signature, float detection, PLShipInfoBase detectorShip, PLSensorObject target)
	{
		float num = Mathf.Clamp(signature * 0.75f, 0.05f, 100f);
		float num2 = Mathf.Clamp(detection * 0.75f, 0.05f, 100f);
		// A cloaked target has its signature factor zeroed, so the whole product is zero.
		if (target.GetIsCloaked())
		{
			num = 0f;
		}
		float num3 = 0f;
		// With no current encounter, no player ship, or the player ship in warp, the multiplier
		// stays 0 and nothing is detected by signal.
		if (PLEncounterManager.Instance.GetCPEI() != null && PLEncounterManager.Instance.PlayerShip != null && !PLEncounterManager.Instance.PlayerShip.InWarp)
		{
			num3 = PLEncounterManager.Instance.GetCPEI().GetEMSensorMultiplier();
		}
		float num4 = 1f;
		if (detectorShip != null && !detectorShip.IsShipInfoBase)
		{
			PLShipInfo plshipInfo = detectorShip as PLShipInfo;
			PLSensorObjectShip plsensorObjectShip = target as PLSensorObjectShip;
			if (plshipInfo != null)
			{
				// Beyond a squared distance of 300, the aim factor is the cosine between the
				// sensor dish's forward direction and the direction to the target, clamped to 0.2
				// to 1. It gains 1 more when the dish is locked on this ship, so it reaches at
				// most 2 before any probe bonus.
				if (sqDist > 300f)
				{
					num4 = Vector3.Dot((plshipInfo.SensorDishRotation * Vector3.forward).normalized, (target.GetPosition() - detectorShip.MySensorObjectShip.GetPosition()).normalized);
					num4 = Mathf.Clamp(num4, 0.2f, 1f);
					if (plsensorObjectShip != null && plsensorObjectShip.MyShipInfo != null && plshipInfo.SensorDishTargetShipID == plsensorObjectShip.MyShipInfo.ShipID)
					{
						num4 += 1f;
					}
				}
				// Each launched probe nearer the target than the current distance replaces it, so
				// the distance factor uses the closest probe. Each probe within squared distance
				// 14400, which is 120 units, adds 0.1 to the aim factor.
				foreach (PLProbeInstance plprobeInstance in plshipInfo.GetLaunchedProbes())
				{
					if (plprobeInstance != null)
					{
						float sqrMagnitude = (plprobeInstance.transform.position - target.GetPosition()).sqrMagnitude;
						if (sqrMagnitude < sqDist)
						{
							sqDist = sqrMagnitude;
						}
						if (sqrMagnitude < 14400f)
						{
							num4 += 0.1f;
						}
					}
				}
			}
		}
		// Squared distances up to 800,000 give the cap of 1.25, and those above 50,000,000 give
		// the floor of 0.02.
		float num5 = Mathf.Clamp(1000000f / sqDist, 0.02f, 1.25f);
		return num * num2 * num5 * num3 * num4;
	}

	public virtual bool GetIsCloaked()
	{
		return false;
	}

	/// <summary>
	/// The re-evaluation is throttled per ship to once a second, and calls in between return the
	/// cached flag. When the observer is missing, has no exterior, is warping or cannot be
	/// detected, the record keeps its old flag, but the final expression still rejects those cases.
	/// </summary>
	public virtual bool MasterClientCanDetect(PLShipInfoBase inShip)
	{
		PLSensorObjectCacheData plsensorObjectCacheData = this.IsDetectedBy_CachedInfo(inShip, true);
		if (Time.time - plsensorObjectCacheData.LastDetectedCheckTime > 1f)
		{
			plsensorObjectCacheData.LastDetectedCheckTime = Time.time;
			if (inShip != null && inShip.Exterior != null && !inShip.InWarp && inShip.MyStats != null && inShip.MyStats.CanBeDetected)
			{
				float num = 0f;
				if (this.HasLocation())
				{
					// The squared distance is multiplied by 5, so an object is detected outright
					// only when it is closer than about 134 units (5 × 134² ≈ 90,000). An object
					// without a location keeps 0 here and is always treated as in range.
					num = (this.GetPosition() - inShip.Exterior.transform.position).sqrMagnitude * 5f;
				}
				if (num < 90000f)
				{
					plsensorObjectCacheData.IsDetected = true;
				}
				else
				{
					// The flag is cleared first so that detection beyond range depends only on the
					// four signal checks of this pass.
					plsensorObjectCacheData.IsDetected = false;
					this.InternalDetectionSignatureIsDetected(ref plsensorObjectCacheData, num, this.EMSignature, inShip.MyStats.EMDetection, inShip);
					this.InternalDetectionSignatureIsDetected(ref plsensorObjectCacheData, num, this.QTSignature, inShip.MyStats.QTDetection, inShip);
					this.InternalDetectionSignatureIsDetected(ref plsensorObjectCacheData, num, this.RASignature, inShip.MyStats.RADetection, inShip);
					this.InternalDetectionSignatureIsDetected(ref plsensorObjectCacheData, num, this.LFSignature, inShip.MyStats.LFDetection, inShip);
				}
			}
		}
		// Even a cached true is returned as false while either the observer or the player ship is
		// in warp.
		return plsensorObjectCacheData.IsDetected && inShip != null && !inShip.InWarp && inShip.MyStats != null && inShip.MyStats.CanBeDetected && PLEncounterManager.Instance.PlayerShip != null && !PLEncounterManager.Instance.PlayerShip.InWarp;
	}

	public string ManualName;

	public PLSensorObjectString[] ManualSensorStrings;

	public float ManualEMSignature;

	public float ManualQTSignature;

	public const float Sig_MinDetect = 0.5f;

	public const float Sig_MinDetectPower = 3f;

	public const float Sig_MinDetectComponents = 10f;

	public const float Sig_MinDetectWeakness = 18f;

	private bool m_HasBeenScannedForLifeforms;

	private bool m_HasBeenScannedForShipComponents;

	private float m_EMSignature;

	private float m_QTSignature;

	private float m_RASignature;

	private float m_LFSignature;

	public bool AllowsComponentEditing;

	private List<PLSensorObjectCacheData> m_CachedSensorData = new List<PLSensorObjectCacheData>();
}
