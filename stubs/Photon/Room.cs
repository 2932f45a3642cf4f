// Stand-in for PUN's Room: a room the local player is in, which is also the room as the one-process cloud holds it.
// As the latter it keeps its players, master client, lobby listing and buffered RPCs.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class Room : RoomInfo
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal readonly List<PhotonStandIn.SentRpc> bufferedRpcs = new List<PhotonStandIn.SentRpc>();
    internal int masterClientId;
    internal int lastActorNr;
    internal bool isOpen;
    internal bool isVisible;
    internal string[] propertiesListedInLobby;

    internal Room(string roomName, RoomOptions options) : base(roomName, options.maxPlayers, new Hashtable())
    {
        isOpen = options.isOpen;
        isVisible = options.isVisible;
        propertiesListedInLobby = options.customRoomPropertiesForLobby ?? new string[0];
        if (options.customRoomProperties != null) MergeStringKeys(options.customRoomProperties);
    }

    public int playerCount => players.Count;

    public bool isLocalClientInside => players.Contains(PhotonNetwork.player);

    // Room properties have string keys: other keys are left out, and a null value removes its key.
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        MergeStringKeys(propertiesToSet);
    }

    private void MergeStringKeys(Hashtable properties)
    {
        foreach (KeyValuePair<object, object> entry in properties)
        {
            if (!(entry.Key is string)) continue;
            if (entry.Value == null) customPropertiesField.Remove(entry.Key);
            else customPropertiesField[entry.Key] = entry.Value;
        }
    }

    internal PhotonPlayer Find(int actorNr) => players.Find(p => p.ID == actorNr);

    // The room as the lobby lists it: only the properties named for the lobby.
    internal RoomInfo ToLobbyListing()
    {
        var listed = new Hashtable();
        foreach (string key in propertiesListedInLobby)
            if (customPropertiesField.ContainsKey(key)) listed[key] = customPropertiesField[key];
        return new RoomInfo(nameField, maxPlayersField, listed);
    }
}
