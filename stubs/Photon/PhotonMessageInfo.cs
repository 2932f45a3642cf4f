// Stand-in for PUN's PhotonMessageInfo: who sent an RPC, instantiation or serialization, when, and for which view.
public class PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly PhotonView photonView;
    private readonly int timeInt;

    internal PhotonMessageInfo(PhotonPlayer player, int timestamp, PhotonView view)
    {
        sender = player;
        timeInt = timestamp;
        photonView = view;
    }

    // Server time of sending, in seconds.
    public double timestamp => (uint)timeInt / 1000.0;
}
