// Stand-in for FinalIK's RootMotion.FinalIK.IKSolver: base of the IK solvers; the weights and targets are kept, and only
// the aim solver turns a bone (the others leave the bones in their animated pose).
using System;

namespace RootMotion.FinalIK
{
    [Serializable]
    public abstract class IKSolver
    {
        public delegate void UpdateDelegate();

        // How much the solver pulls towards its target, 0 to 1.
        public float IKPositionWeight = 1f;

        // Called after each solve in FinalIK; never called here.
        public UpdateDelegate OnPostUpdate;

        // Solves once.
        public void Update()
        {
            OnUpdate();
        }

        protected virtual void OnUpdate()
        {
        }
    }
}
