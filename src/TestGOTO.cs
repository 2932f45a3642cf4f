/*
 * Drives a CharacterController agent across an A* navmesh toward random reachable points. Update
 * sometimes picks a target from the points on nodes reachable from the nearest node and asks the
 * Seeker for a path. OnPathComplete installs the result asynchronously, and pathCalcInProgress
 * stops new targets from being picked while a request is pending. Each frame the agent steps
 * toward the current waypoint and moves to the next once close enough. OnDrawGizmos samples nearby
 * navmesh points with a clear line of sight and draws them.
 */
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class TestGOTO : MonoBehaviour
{
    public Vector3 TargetLoc;
    /// <summary>
    /// Last target sent to the Seeker. It starts at the zero vector, so the first request only goes
    /// out if the agent is more than 0.3 from the origin.
    /// </summary>
    public Vector3 cachedTargetLoc;

    private Seeker seeker;

    private CharacterController controller;

    public Path path;

    private int currentWaypoint;

    private bool pathCalcInProgress;

    public Vector3 Dir;

    public float speed = 100f;

    /// <summary>
    /// One frame in waitTime, on average, picks a new target. With 100, that is about every 100
    /// frames.
    /// </summary>
    public int waitTime = 100;

    public float nextWaypointDistance = 3f;

    /// <summary>
    /// Static, so the F7 toggle pauses or resumes path requests for every instance at once.
    /// </summary>
    private static bool Enabled = true;

    private List<Vector3> goodPointAroundMe_20 = new List<Vector3>();

    private List<Vector3> goodPointAroundMe_10 = new List<Vector3>();

    private List<Vector3> goodPointAroundMe_5 = new List<Vector3>();


    public void Start()
    {
        this.seeker = GetComponent<Seeker>();
        this.controller = GetComponent<CharacterController>();

        TargetLoc = transform.position;
        AttemptStartPath();
    }

    public void OnPathComplete(Path p)
    {
        if (!p.error)
        {
            path = p;
            currentWaypoint = 0;
        }

        pathCalcInProgress = false;
    }

    private void AttemptStartPath()
    {
        bool flag = AstarPath.active == null || AstarPath.active.graphs == null || AstarPath.active.graphs.Length == 0;
        // Paths are requested only when a graph exists and the target has moved more than 0.3
        // since the last request, so repeated calls don't flood the Seeker.
        if (!flag && Vector3.Distance(cachedTargetLoc, TargetLoc) > 0.3f)
        {
            cachedTargetLoc = TargetLoc;
            this.seeker.StartPath(transform.position, cachedTargetLoc, OnPathComplete);
            pathCalcInProgress = true;
        }
    }

    public void OnDrawGizmos()
    {
        GraphNode node = AstarPath.active.GetNearest(transform.position, NNConstraint.Default).node;

        if (node != null)
        {
            NavGraph graph = AstarPath.active.graphs[node.GraphIndex];
            var recastGraph = graph as RecastGraph;

            var hit = new GraphHitInfo();

            // The random offset is flattened onto the horizontal plane, so it lies at most 20
            // units away and can be shorter than 4.
            var vv = transform.position + Vector3.ProjectOnPlane(UnityEngine.Random.onUnitSphere * UnityEngine.Random.Range(4f, 20f), Vector3.up);
            var n = recastGraph.PointOnNavmesh(vv, NNConstraint.Default);
            if (n != null)
            {
                // The sample keeps its x and z, takes the navmesh height, and is accepted only if
                // it lies within 4 units vertically and the linecast hits nothing.
                vv = new Vector3(vv.x, ((Vector3)n.position).y, vv.z);
                var h = Mathf.Abs(vv.y - transform.position.y);

                if (h < 4f)
                {
                    if (!recastGraph.Linecast(this.transform.position, vv, node, out hit))
                    {
                        Debug.DrawLine(this.transform.position, vv, Color.yellow);
                        goodPointAroundMe_20.Add(vv);
                    }
                }
            }
        }

        Gizmos.color = Color.blue;
        foreach (var p in goodPointAroundMe_10)
        {
            Gizmos.DrawSphere(p, 0.2f);
        }
        Gizmos.color = Color.green;
        foreach (var p in goodPointAroundMe_5)
        {
            Gizmos.DrawSphere(p, 0.2f);
        }
        Gizmos.color = Color.red;
        foreach (var p in goodPointAroundMe_20)
        {
            Gizmos.DrawSphere(p, 0.2f);
        }

        Gizmos.color = Color.white;
        // One element is dropped per draw, so the red list stays at about ten recent samples.
        if (goodPointAroundMe_20.Count > 10)
        {
            goodPointAroundMe_20.RemoveAt(0);
        }

        if (goodPointAroundMe_10.Count > 20)
        {
            goodPointAroundMe_10.RemoveAt(0);
        }

        if (goodPointAroundMe_5.Count > 20)
        {
            goodPointAroundMe_5.RemoveAt(0);
        }
    }

    public void Update()
    {

        if (Input.GetKeyDown(KeyCode.F7) && PLNetworkManager.Instance.IsInternalBuild) Enabled = !Enabled;
        if (!pathCalcInProgress)
        {
            if (UnityEngine.Random.Range(0, waitTime) == 0)
            {
                GraphNode node = AstarPath.active.GetNearest(transform.position, NNConstraint.Default).node;
                if (node != null)
                {
                    // A limit of -1 collects the whole connected area around the nearest node.
                    List<GraphNode> reachableNodes = PathUtilities.GetReachableNodes(node, -1);
                    List<Vector3> pointsOnNodes = PathUtilities.GetPointsOnNodes(reachableNodes, reachableNodes.Count, 0f);
                    TargetLoc = pointsOnNodes[UnityEngine.Random.Range(0, pointsOnNodes.Count)];
                }
            }

            if (Enabled)
            {
                AttemptStartPath();
            }
        }

        if (path == null)
            return;

        if (currentWaypoint >= path.vectorPath.Count)
            return;

        var distanceToWaypoint = Vector3.Distance(transform.position, path.vectorPath[currentWaypoint]);

        if (distanceToWaypoint > 0.1f)
        {
            Dir = (path.vectorPath[currentWaypoint] - transform.position).normalized;
            // The step is capped at the remaining distance so it cannot overshoot. At speed 100
            // and a 0.02 s frame it is 2 units, but only 0.5 if the waypoint is 0.5 away.
            Dir *= Mathf.Clamp(this.speed * Time.deltaTime, 0, distanceToWaypoint);
            controller.Move(Dir);
            // Facing uses the horizontal part of the move and eases toward it by 4×deltaTime per
            // frame.
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(Vector3.ProjectOnPlane(Dir, Vector3.up)), Mathf.Clamp01((4f * Time.deltaTime)));
        }

        // Advancing happens within nextWaypointDistance (3 by default), well before the 0.1 stop
        // threshold, so the agent cuts corners between waypoints.
        if (Vector3.Distance(transform.position, path.vectorPath[currentWaypoint]) < this.nextWaypointDistance)
        {
            currentWaypoint++;
            return;
        }
    }
}
