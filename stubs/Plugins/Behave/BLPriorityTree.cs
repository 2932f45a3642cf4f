// Stand-in for the Behave runtime's priority selector, from which the generated AI libraries in src build their trees.
using System;
using System.Collections.Generic;
using Behave.Runtime;
using Tree = Behave.Runtime.Tree;

/// <summary>
/// Tree shape shared by the generated AI libraries (BLCrewAILibrary, BLPilotAI): the root is a
/// priority selector. Each tick it asks the agent's SelectTopPriority which of its priorities is on
/// top and runs that priority's actions in sequence: an action's Init when it starts, its Tick on
/// every tick, and its Reset when it ends or another priority takes over.
/// </summary>
public class BLPriorityTree
{
    /// <summary>
    /// One action of a priority; Init and Reset are optional.
    /// </summary>
    public class Step
    {
        public Func<Tree, BehaveResult> Init;

        public Func<Tree, BehaveResult> Tick;

        public Action<Tree> Reset;

        public Step(Func<Tree, BehaveResult> tick, Func<Tree, BehaveResult> init = null, Action<Tree> reset = null)
        {
            this.Tick = tick;
            this.Init = init;
            this.Reset = reset;
        }
    }

    private readonly Func<Tree, int[], int> selectTopPriority;

    private readonly List<int> priorityIDs = new List<int>();

    private readonly Dictionary<int, Step[]> priorities = new Dictionary<int, Step[]>();

    private bool hasActivePriority;

    private int activePriorityID;

    private int activeStepIndex;

    private bool activeStepStarted;

    public BLPriorityTree(Func<Tree, int[], int> selectTopPriority)
    {
        this.selectTopPriority = selectTopPriority;
    }

    /// <summary>
    /// Adds a priority; the order of adding is the order of the ids passed to SelectTopPriority.
    /// A priority with no steps succeeds at once (the agent just stays as it is).
    /// </summary>
    public void Add(int priorityID, params Step[] steps)
    {
        this.priorityIDs.Add(priorityID);
        this.priorities[priorityID] = steps;
    }

    public Tree Build()
    {
        return new Tree(this.Tick, this.Reset);
    }

    /// <summary>
    /// Running while the active step runs; Success when the priority's steps have all succeeded;
    /// Failure when one fails or the selected id is not a priority of this tree.
    /// </summary>
    private BehaveResult Tick(Tree sender)
    {
        int priorityID = this.selectTopPriority(sender, this.priorityIDs.ToArray());
        if (!this.hasActivePriority || priorityID != this.activePriorityID)
        {
            this.Reset(sender);
            this.hasActivePriority = true;
            this.activePriorityID = priorityID;
        }
        Step[] steps;
        if (!this.priorities.TryGetValue(priorityID, out steps))
        {
            this.hasActivePriority = false;
            return BehaveResult.Failure;
        }
        while (this.activeStepIndex < steps.Length)
        {
            Step step = steps[this.activeStepIndex];
            BehaveResult result = BehaveResult.Success;
            if (!this.activeStepStarted)
            {
                this.activeStepStarted = true;
                if (step.Init != null)
                {
                    result = step.Init(sender);
                }
            }
            // An Init that reports Running has started its action; its Tick runs from the next
            // tick on.
            if (result == BehaveResult.Success)
            {
                result = step.Tick(sender);
            }
            if (result == BehaveResult.Running)
            {
                return BehaveResult.Running;
            }
            this.activeStepStarted = false;
            if (step.Reset != null)
            {
                step.Reset(sender);
            }
            if (result == BehaveResult.Failure)
            {
                this.hasActivePriority = false;
                this.activeStepIndex = 0;
                return BehaveResult.Failure;
            }
            this.activeStepIndex++;
        }
        this.hasActivePriority = false;
        this.activeStepIndex = 0;
        return BehaveResult.Success;
    }

    /// <summary>
    /// Ends the running action, if any, so the next tick starts again from the root.
    /// </summary>
    private void Reset(Tree sender)
    {
        if (this.hasActivePriority && this.activeStepStarted)
        {
            Step[] steps;
            if (this.priorities.TryGetValue(this.activePriorityID, out steps) && steps[this.activeStepIndex].Reset != null)
            {
                steps[this.activeStepIndex].Reset(sender);
            }
        }
        this.hasActivePriority = false;
        this.activeStepIndex = 0;
        this.activeStepStarted = false;
    }
}
