// Stand-in for FinalIK's RootMotion.FinalIK.IKSolverFullBodyBiped: the full-body solver with one effector per limb end.
using System;
using UnityEngine;

namespace RootMotion.FinalIK
{
    [Serializable]
    public class IKSolverFullBodyBiped : IKSolver
    {
        [SerializeField]
        private IKEffector m_LeftHandEffector = new IKEffector();

        [SerializeField]
        private IKEffector m_RightHandEffector = new IKEffector();

        public IKEffector leftHandEffector => m_LeftHandEffector;

        public IKEffector rightHandEffector => m_RightHandEffector;

        // Called before the solver reads the pose; no solve runs, so it is never called.
        public UpdateDelegate OnPreRead;
    }
}
