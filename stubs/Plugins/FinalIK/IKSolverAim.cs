// Stand-in for FinalIK's RootMotion.FinalIK.IKSolverAim: the solver that turns a bone chain to aim at a target; here
// the chain is its aim transform alone, turned so its forward points at the target, by the solver's weight.
using System;
using UnityEngine;

namespace RootMotion.FinalIK
{
    [Serializable]
    public class IKSolverAim : IKSolver
    {
        public Transform target;

        // The bone whose forward aims at the target.
        public Transform transform;

        protected override void OnUpdate()
        {
            if (transform != null && target != null && target.position != transform.position)
            {
                Quaternion aimed = Quaternion.LookRotation(target.position - transform.position);
                transform.rotation = Quaternion.Slerp(transform.rotation, aimed, IKPositionWeight);
            }
        }
    }
}
