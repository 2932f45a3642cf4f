/*
 * Loads recast navigation graphs for one object and keeps them aligned with its transform. Start
 * seeds the last applied pose from SavedLoc, SavedRot and SavedScale. Three seconds after start,
 * the master client loads graphs from a path cut out of DataPath. Each frame, Update marks the
 * graphs as used so the pathfinder does not drop them. When the transform's pose differs from the
 * last applied one, Update moves the graph nodes from the old pose matrix to the new one, and the
 * new pose becomes the baseline.
 */
using System.Collections.Generic;
using Pathfinding;
using Pathfinding.Serialization;
using Pathfinding.Util;
using UnityEngine;

public class PLCustomAStarConnection : MonoBehaviour
{
	public AstarPath Pathfinder;

	public GameObject CustomRoot;

	public PLTeleportationLocationInstance TLI;

	private List<uint> navGraphIDs = new List<uint>();

	public string DataPath;

	public Vector3 SavedLoc;

	public Quaternion SavedRot;

	public Vector3 SavedScale;

	private float Lifetime;

	private bool HasBeenSetup;

	private Matrix4x4 oldMat;

	private Matrix4x4 newMat;

	private Vector3 NavmeshLoc;

	private Quaternion NavmeshRot;

	private Vector3 NavmeshScale;

	public Vector3 AppliedOffset;

	[HideInInspector]
	public int lateAutoSetupCounter = -1;

	private void Start()
	{
		NavmeshLoc = SavedLoc;
		NavmeshScale = SavedScale;
		NavmeshRot = SavedRot;
		// Built in the same translation * scale * rotation order as newMat, so RelocateNodes maps
		// between two matrices of the same form.
		oldMat = Matrix4x4.TRS(SavedLoc, Quaternion.identity, Vector3.one) * Matrix4x4.TRS(Vector3.zero, Quaternion.identity, SavedScale) * Matrix4x4.TRS(Vector3.zero, SavedRot, Vector3.one);
		// Creates the shared pathfinder from its resource on first call, so it exists before Load
		// needs it.
		PLPathfinder.GetInstance();
	}

	private void Update()
	{
		Lifetime += Time.deltaTime;
		foreach (uint navGraphID in navGraphIDs)
		{
			// Refreshes the graph's last used frame; PLPathfinder removes graphs left unused for
			// more than 60 frames.
			PLPathfinder.GetInstance().KeepGraphOfID(navGraphID);
		}
		// Only the master client loads, so on other clients navGraphIDs stays empty and the loops
		// below do nothing.
		if (Lifetime > 3f && !HasBeenSetup && PhotonNetwork.isMasterClient)
		{
			HasBeenSetup = true;
			Load();
		}
		// Any change of position, rotation or lossy scale from the last applied values relocates
		// the graph.
		if (HasBeenSetup && (base.transform.position != NavmeshLoc || base.transform.rotation != NavmeshRot || base.transform.lossyScale != NavmeshScale))
		{
			newMat = Matrix4x4.TRS(base.transform.position, Quaternion.identity, Vector3.one) * Matrix4x4.TRS(Vector3.zero, Quaternion.identity, base.transform.lossyScale) * Matrix4x4.TRS(Vector3.zero, base.transform.rotation, Vector3.one);
			foreach (uint navGraphID in navGraphIDs)
			{
				RecastGraph graph = PLPathfinder.GetInstance().GetPGEFromID(navGraphID).Graph;
				// Only the translation is applied to the bounds center: moving from (0,0,0) to
				// (5,0,0) shifts forcedBoundsCenter by (5,0,0), while rotation and scale changes
				// leave it in place.
				AppliedOffset = base.transform.position - NavmeshLoc;
				graph.forcedBoundsCenter += AppliedOffset;
				graph.RelocateNodes(oldMat, newMat);
			}
			NavmeshLoc = base.transform.position;
			NavmeshScale = base.transform.lossyScale;
			NavmeshRot = base.transform.rotation;
			oldMat = newMat;
		}
	}

	public void Load()
	{
		// Drops the first 17 and the last 6 characters, so DataPath must be at least 23 characters
		// long or Substring throws; the new graph IDs are appended to navGraphIDs.
		string targetPath = DataPath.Substring(17, DataPath.Length - 23);
		PLPathfinder.GetInstance().LoadGraph(targetPath, ref navGraphIDs, TLI);
	}
}
