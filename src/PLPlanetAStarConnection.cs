/*
 * Keeps this object's pathfinding graphs alive every frame and, on the master client only, loads
 * them once after more than 3 seconds from the file named by DataPath.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLPlanetAStarConnection : MonoBehaviour
{
	[HideInInspector]
	public Vector3 SavedLoc = Vector3.zero;

	public AstarPath Pathfinder;

	private float Lifetime;

	public PLTeleportationLocationInstance TLI;

	public string DataPath;

	private bool HasBeenSetup;

	private List<uint> navGraphIDs = new List<uint>();

	[HideInInspector]
	public int lateAutoSetupCounter = -1;

	public int OptionalTerrainGraphID = -1;

	private void Start()
	{
		PLPathfinder.GetInstance();
	}

	public List<uint> NavGraphIDs()
	{
		return navGraphIDs;
	}

	private void Update()
	{
		Lifetime += Time.deltaTime;
		foreach (uint navGraphID in navGraphIDs)
		{
			PLPathfinder.GetInstance().KeepGraphOfID(navGraphID);
		}
		if (Lifetime > 3f && !HasBeenSetup && PhotonNetwork.isMasterClient)
		{
			// Set before Load, so a Load that throws is not retried.
			HasBeenSetup = true;
			Load();
		}
	}

	public void Load()
	{
		// Drops the first 17 and last 6 characters of DataPath; a path shorter than 23 characters
		// makes Substring throw.
		string relativeFilePath = DataPath.Substring(17, DataPath.Length - 23);
		PLPathfinder.GetInstance().LoadGraph(relativeFilePath, ref navGraphIDs, TLI, OptionalTerrainGraphID);
	}
}
