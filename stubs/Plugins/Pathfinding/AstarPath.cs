// Stand-in for the A* Pathfinding Project's AstarPath: the scene's pathfinding core, holding the graphs and running queued work items.
using System;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    // A work item runs between path searches: init once, then update until it reports done.
    public struct AstarWorkItem
    {
        public Action init;
        public Func<bool, bool> update;

        public AstarWorkItem(Action init, Func<bool, bool> update)
        {
            this.init = init;
            this.update = update;
        }
    }

    public static AstarPath active;

    public AstarData astarData = new AstarData();

    private readonly List<AstarWorkItem> workItems = new List<AstarWorkItem>();
    private bool workItemStarted;

    public NavGraph[] graphs => astarData.graphs;

    private void Awake()
    {
        active = this;
    }

    private void OnDestroy()
    {
        if (active == this) active = null;
    }

    // Queued items run from the next Update on, in order.
    public void AddWorkItem(AstarWorkItem item)
    {
        workItems.Add(item);
    }

    private void Update()
    {
        while (workItems.Count > 0)
        {
            AstarWorkItem item = workItems[0];
            if (!workItemStarted)
            {
                item.init?.Invoke();
                workItemStarted = true;
            }
            if (item.update != null && !item.update(false)) return;
            workItems.RemoveAt(0);
            workItemStarted = false;
        }
    }

    // Nearest node over the graphs the constraint's graph mask allows; an empty NNInfo when none answers.
    public NNInfo GetNearest(Vector3 position, NNConstraint constraint, GraphNode hint = null)
    {
        NavGraph[] all = astarData.graphs;
        for (int i = 0; i < all.Length; i++)
        {
            if (all[i] == null || (constraint.graphMask & (1 << i)) == 0) continue;
            NNInfo info = all[i].GetNearest(position, constraint);
            if (info.node != null) return info;
        }
        return default(NNInfo);
    }
}
