// Stand-in for FinalIK's RootMotion.FinalIK.LookAtIK: the look-at IK component.
namespace RootMotion.FinalIK
{
    public class LookAtIK : IK
    {
        public IKSolverLookAt solver = new IKSolverLookAt();

        public override IKSolver GetIKSolver()
        {
            return solver;
        }
    }
}
