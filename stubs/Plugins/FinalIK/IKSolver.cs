// Stand-in for FinalIK's RootMotion.FinalIK.IKSolver: base of the IK solvers; nothing is solved, the weights and targets are kept.
// The bones keep their animated pose.
using System;

namespace RootMotion.FinalIK
{
    [Serializable]
    public abstract class IKSolver
    {
        public delegate void UpdateDelegate();

        // How much the solver pulls towards its target, 0 to 1.
        public float IKPositionWeight = 1f;

        // Called after each solve; no solve runs, so it is never called.
        public UpdateDelegate OnPostUpdate;

        // Solves once; there is no IK to apply.
        public void Update()
        {
        }
    }
}
