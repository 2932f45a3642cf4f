// Stand-in for PUN's ClientState: the detailed client state shown by PhotonNetwork.connectionStateDetailed.
public enum ClientState
{
    PeerCreated,
    ConnectingToMasterserver,
    ConnectedToMaster,
    JoinedLobby,
    Joining,
    Joined,
    Leaving,
    Disconnecting,
    Disconnected
}
