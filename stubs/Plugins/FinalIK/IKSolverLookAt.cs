// Stand-in for FinalIK's RootMotion.FinalIK.IKSolverLookAt: the solver that turns the head and spine to look at a target.
using System;
using UnityEngine;

namespace RootMotion.FinalIK
{
    [Serializable]
    public class IKSolverLookAt : IKSolver
    {
        public Transform target;

        // Share of the look done by the head, 0 to 1.
        public float headWeight = 1f;
    }
}
