// Stand-in for FinalIK's RootMotion.FinalIK.FullBodyBipedIK: the full-body biped IK component and its bone references.
namespace RootMotion.FinalIK
{
    public class FullBodyBipedIK : IK
    {
        public BipedReferences references = new BipedReferences();

        public IKSolverFullBodyBiped solver = new IKSolverFullBodyBiped();

        public override IKSolver GetIKSolver()
        {
            return solver;
        }
    }
}
