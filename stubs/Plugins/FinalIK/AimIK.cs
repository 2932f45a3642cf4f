// Stand-in for FinalIK's RootMotion.FinalIK.AimIK: the aiming IK component.
namespace RootMotion.FinalIK
{
    public class AimIK : IK
    {
        public IKSolverAim solver = new IKSolverAim();

        public override IKSolver GetIKSolver()
        {
            return solver;
        }
    }
}
