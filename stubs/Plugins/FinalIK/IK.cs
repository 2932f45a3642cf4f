// Stand-in for FinalIK's RootMotion.FinalIK.IK: base of the IK components, each owning one solver.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public abstract class IK : MonoBehaviour
    {
        public abstract IKSolver GetIKSolver();
    }
}
