// Stand-in for FinalIK's RootMotion.FinalIK.IKSolverAim: the solver that turns a bone chain to aim at a target.
using System;
using UnityEngine;

namespace RootMotion.FinalIK
{
    [Serializable]
    public class IKSolverAim : IKSolver
    {
        public Transform target;
    }
}
