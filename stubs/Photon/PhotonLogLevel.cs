// Stand-in for PUN's PhotonLogLevel: how much PUN logs.
public enum PhotonLogLevel
{
    ErrorsOnly = 0,
    Full = 2
}
