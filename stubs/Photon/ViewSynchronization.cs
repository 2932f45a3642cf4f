// Stand-in for PUN's ViewSynchronization: whether a PhotonView's observed components are serialized (values as in PUN).
public enum ViewSynchronization
{
    Off = 0,
    Unreliable = 2
}
