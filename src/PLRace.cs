/*
 * Defines a looping race track whose points are stored divided by TrackScale and returned
 * multiplied by it, so changing TrackScale rescales the whole track. Start places three ring
 * objects per point, facing toward the next and previous points. The gizmos draw each point and
 * the closed loop back to point 0. Update marks the race in progress once the player ship has been
 * out of warp for over 2 seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PLRace : MonoBehaviour
{
	public void AddCurrentLocationToLocations()
	{
		// Stored unscaled, so GetLocation reproduces this position at the current scale.
		this.Locations.Add(base.transform.position / this.TrackScale);
	}

	public Vector3 GetLocation(int index)
	{
		// Out-of-range indices yield the origin instead of throwing.
		if (index < 0 || index >= this.Locations.Count)
		{
			return Vector3.zero;
		}
		return this.Locations[index] * this.TrackScale;
	}

	private void Start()
	{
		// num is the next index and num2 the previous, both wrapping. For 4 points, index 0 pairs
		// with 1 and 3, and index 3 pairs with 0 and 2.
		int num = 1;
		int num2 = this.Locations.Count - 1;
		for (int i = 0; i < this.Locations.Count; i++)
		{
			Vector3 location = this.GetLocation(i);
			// With a single point, num starts at 1 and fails this check, so no rings spawn.
			if (num < this.Locations.Count && num2 < this.Locations.Count)
			{
				Vector3 location2 = this.GetLocation(num);
				Vector3 location3 = this.GetLocation(num2);
				Quaternion quaternion = Quaternion.LookRotation((location2 - location).normalized);
				// One 0.8-scale ring sits 150 units ahead toward the next point and another sits
				// 150 units back along the incoming direction. A full-size ring at the point faces
				// halfway between the two headings.
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.RingVisualObject, location + (quaternion * Vector3.forward).normalized * 150f, quaternion, base.transform);
				gameObject.SetActive(true);
				gameObject.transform.localScale *= 0.8f;
				Quaternion quaternion2 = Quaternion.LookRotation((location - location3).normalized);
				gameObject = UnityEngine.Object.Instantiate<GameObject>(this.RingVisualObject, location + (quaternion2 * Vector3.forward).normalized * -150f, quaternion2, base.transform);
				gameObject.SetActive(true);
				gameObject.transform.localScale *= 0.8f;
				Quaternion rotation = Quaternion.Lerp(quaternion2, quaternion, 0.5f);
				gameObject = UnityEngine.Object.Instantiate<GameObject>(this.RingVisualObject, location, rotation, base.transform);
				gameObject.SetActive(true);
			}
			num++;
			num2++;
			if (num >= this.Locations.Count)
			{
				num = 0;
			}
			if (num2 >= this.Locations.Count)
			{
				num2 = 0;
			}
		}
	}

	public void Update()
	{
		if (!this.InProgress && PLEncounterManager.Instance.PlayerShip != null && !PLEncounterManager.Instance.PlayerShip.InWarp && PLEncounterManager.Instance.PlayerShip.MyShipControl != null && PLEncounterManager.Instance.PlayerShip.MyShipControl.TimeSinceWarp > 2f)
		{
			this.InProgress = true;
		}
	}

	public void OnDrawGizmos()
	{
		if (this.Locations != null)
		{
			Gizmos.color = Color.white;
			int num = 0;
			foreach (Vector3 vector in this.Locations)
			{
				Gizmos.DrawIcon(vector * this.TrackScale, num.ToString());
				Gizmos.DrawWireSphere(vector * this.TrackScale, 50f);
				Gizmos.DrawWireSphere(vector * this.TrackScale, 13f);
				num++;
			}
			int i = 1;
			for (int j = 0; j < this.Locations.Count; j++)
			{
				// The last segment joins the final point back to point 0.
				Gizmos.DrawLine(this.GetLocation(j), this.GetLocation(i));
				i++;
				if (i >= this.Locations.Count)
				{
					i = 0;
				}
			}
		}
	}

	public GameObject RingVisualObject;

	[HideInInspector]
	public List<Vector3> Locations = new List<Vector3>();

	public float TrackScale = 1f;

	public bool InProgress;
}
