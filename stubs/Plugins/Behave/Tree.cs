// Stand-in for the Behave runtime's Behave.Runtime.Tree: a behaviour tree instance, ticked by its owner until it stops running.
using System;

namespace Behave.Runtime
{
    // The tree's structure lives in the generated library that builds it: the library passes the
    // delegate that walks the structure for one tick (calling the blueprint's actions with this
    // tree as sender) and, if its actions keep state, the delegate that resets them.
    public class Tree
    {
        private readonly Func<Tree, BehaveResult> tick;
        private readonly Action<Tree> reset;

        public Tree(Func<Tree, BehaveResult> tick, Action<Tree> reset = null)
        {
            this.tick = tick;
            this.reset = reset;
        }

        public BehaveResult Tick()
        {
            return tick(this);
        }

        // Returns the tree to its start, so the next tick begins from the root.
        public void Reset()
        {
            reset?.Invoke(this);
        }
    }
}
