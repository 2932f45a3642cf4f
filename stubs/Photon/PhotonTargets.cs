// Stand-in for PUN's PhotonTargets: who receives an RPC (values as in PUN).
public enum PhotonTargets
{
    All = 0,
    Others = 1,
    MasterClient = 2,
    AllBuffered = 3
}
