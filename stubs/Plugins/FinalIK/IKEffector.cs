// Stand-in for FinalIK's RootMotion.FinalIK.IKEffector: a limb end's goal (target and weights) in the full-body solver.
using System;
using UnityEngine;

namespace RootMotion.FinalIK
{
    [Serializable]
    public class IKEffector
    {
        public Transform target;

        public float positionWeight;

        public float rotationWeight;

        // World-space offset added to the solved position.
        public Vector3 positionOffset;
    }
}
