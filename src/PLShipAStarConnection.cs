/*
 * Loads a ship's pathfinding graphs once on the master client, keeps them alive each frame, and
 * moves them along with the ship. Start assumes the graphs sit at SavedLoc, seeding NavmeshLoc and
 * the old matrix from it.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLShipAStarConnection : MonoBehaviour
{
	[HideInInspector]
	public Vector3 SavedLoc = Vector3.zero;

	public AstarPath Pathfinder;

	private float Lifetime;

	public PLShipInfo ShipInfo;

	public string DataPath;

	private bool HasBeenSetup;

	private Matrix4x4 oldMat;

	private Matrix4x4 newMat;

	private Vector3 NavmeshLoc;

	private List<uint> navGraphIDs = new List<uint>();

	[HideInInspector]
	public int lateAutoSetupCounter = -1;

	private void Start()
	{
		NavmeshLoc = SavedLoc;
		oldMat = Matrix4x4.TRS(SavedLoc, Quaternion.identity, Vector3.one);
		PLPathfinder.GetInstance();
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
			HasBeenSetup = true;
			Load();
		}
		// On any move, each graph's bounds centre shifts by the offset and nodes relocate between
		// translation-only matrices, so rotation is not followed; moving from (0,0,0) to (10,0,0)
		// shifts the centre 10 along x.
		if (HasBeenSetup && base.transform.position != NavmeshLoc)
		{
			newMat = Matrix4x4.TRS(base.transform.position, Quaternion.identity, Vector3.one);
			foreach (uint navGraphID2 in navGraphIDs)
			{
				Pathfinding.RecastGraph graph = PLPathfinder.GetInstance().GetPGEFromID(navGraphID2).Graph;
				graph.forcedBoundsCenter += base.transform.position - NavmeshLoc;
				graph.RelocateNodes(oldMat, newMat);
			}
			NavmeshLoc = base.transform.position;
			oldMat = newMat;
		}
	}

	public void Load()
	{
		string relativeFilePath = DataPath.Substring(17, DataPath.Length - 23);
		PLPathfinder.GetInstance().LoadGraph(relativeFilePath, ref navGraphIDs, ShipInfo.MyTLI, -1);
	}
}
