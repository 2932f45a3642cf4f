// Stand-in for PUN's PhotonPlayer: a player in a room (the local one or another), with the game's Verified flag.
public class PhotonPlayer
{
    // Actor number in the current room; -1 outside a room.
    internal int ID;

    public readonly bool isLocal;

    // The game's own flag: the master client sets it once a client has given the room's password.
    public bool Verified;

    internal PhotonPlayer(bool isLocal, int actorID)
    {
        this.isLocal = isLocal;
        ID = actorID;
    }

    public bool isMasterClient => PhotonNetwork.room != null && PhotonNetwork.room.masterClientId == ID;

    public override string ToString() => "#" + ID.ToString("00") + (isLocal ? " (local)" : "");
}
