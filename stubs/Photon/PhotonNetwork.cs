// Stand-in for PUN's PhotonNetwork: the static face of the networking plug-in, served in one process.
// The cloud is the one-process stand-in (PhotonStandIn.LocalCloud): no server is named and no socket is opened.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class PhotonNetwork
{
    private static bool isOfflineMode;
    private static int sendInterval = 50, sendIntervalOnSerialize = 100;

    public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();

    // ---- settings the game tunes; kept as plain state ----

    public static int sendRate
    {
        get => 1000 / sendInterval;
        set
        {
            sendInterval = 1000 / value;
            if (value < sendRateOnSerialize) sendRateOnSerialize = value;
        }
    }

    public static int sendRateOnSerialize
    {
        get => 1000 / sendIntervalOnSerialize;
        set => sendIntervalOnSerialize = 1000 / value;
    }

    public static int MaxResendsBeforeDisconnect { get; set; } = 5;
    public static bool CrcCheckEnabled { get; set; }
    public static PhotonLogLevel logLevel { get; set; } = PhotonLogLevel.ErrorsOnly;

    // False holds back the stand-in's answers and callbacks (see PhotonHandler).
    public static bool isMessageQueueRunning { get; set; } = true;

    // ---- state ----

    internal static void ResetState()
    {
        isOfflineMode = false;
        isMessageQueueRunning = true;
        networkingPeer.ResetState();
    }

    // Offline mode runs a room of the local player alone, as the master client, through the same calls.
    public static bool offlineMode
    {
        get => isOfflineMode;
        set
        {
            if (value == isOfflineMode) return;
            if (value && connected)
            {
                Debug.LogError("Can't start OFFLINE mode while connected!");
                return;
            }
            if (networkingPeer.State == ClientState.ConnectingToMasterserver) networkingPeer.State = ClientState.Disconnected;
            isOfflineMode = value;
            networkingPeer.LocalPlayer.ID = -1;
            if (value) PhotonHandler.Enqueue(() => PhotonHandler.SendMonoMessage("OnConnectedToMaster"));
            else networkingPeer.CurrentRoom = null;
        }
    }

    public static bool connected
    {
        get
        {
            if (offlineMode) return true;
            ClientState state = networkingPeer.State;
            return state != ClientState.PeerCreated && state != ClientState.Disconnected && state != ClientState.Disconnecting
                && state != ClientState.ConnectingToMasterserver;
        }
    }

    public static bool connecting => !offlineMode && networkingPeer.State == ClientState.ConnectingToMasterserver;

    public static bool connectedAndReady
    {
        get
        {
            if (offlineMode) return true;
            ClientState state = networkingPeer.State;
            return state == ClientState.ConnectedToMaster || state == ClientState.JoinedLobby || state == ClientState.Joined;
        }
    }

    public static ConnectionState connectionState
    {
        get
        {
            if (offlineMode) return ConnectionState.Connected;
            switch (networkingPeer.State)
            {
                case ClientState.PeerCreated:
                case ClientState.Disconnected:
                    return ConnectionState.Disconnected;
                case ClientState.ConnectingToMasterserver:
                    return ConnectionState.Connecting;
                case ClientState.Disconnecting:
                    return ConnectionState.Disconnecting;
                default:
                    return ConnectionState.Connected;
            }
        }
    }

    public static ClientState connectionStateDetailed
    {
        get
        {
            if (offlineMode) return room != null ? ClientState.Joined : ClientState.ConnectedToMaster;
            return networkingPeer.State;
        }
    }

    public static bool insideLobby => networkingPeer.insideLobby;

    public static Room room => networkingPeer.CurrentRoom;

    public static bool inRoom => room != null;

    public static PhotonPlayer player => networkingPeer.LocalPlayer;

    public static bool isMasterClient => offlineMode || (room != null && room.masterClientId == player.ID);

    public static bool isNonMasterClientInRoom => !isMasterClient && room != null;

    public static int GetPing() => networkingPeer.RoundTripTime;

    // ---- connection, lobby and rooms: each answers a frame or more later through the callbacks ----

    // Reaches the master server of the stand-in and, as PUN does by default, its lobby: OnConnectedToPhoton, then OnJoinedLobby.
    public static bool ConnectToRegion(CloudRegionCode region, string gameVersion)
    {
        if (offlineMode)
        {
            Debug.LogWarning("ConnectToRegion() disabled the offline mode. No longer offline.");
            offlineMode = false;
        }
        return networkingPeer.Connect();
    }

    public static void Disconnect()
    {
        if (offlineMode)
        {
            offlineMode = false;
            networkingPeer.DisconnectOffline();
            return;
        }
        networkingPeer.Disconnect();
    }

    public static bool JoinLobby() => networkingPeer.OpJoinLobby();

    // The rooms listed in the lobby (open and visible ones); empty outside the lobby.
    public static RoomInfo[] GetRoomList() => networkingPeer.GetRoomList();

    // OnCreatedRoom and OnJoinedRoom, the local player being the master client; or OnPhotonCreateRoomFailed.
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby) =>
        networkingPeer.OpCreateGame(roomName, roomOptions);

    // OnJoinedRoom, or OnPhotonJoinRoomFailed when the room does not exist, is closed or is full.
    public static bool JoinRoom(string roomName) => networkingPeer.OpJoinRoom(roomName);

    // OnLeftRoom (the room's networked objects are destroyed first), then back in the lobby.
    public static bool LeaveRoom() => networkingPeer.OpLeave();

    public static bool CloseConnection(PhotonPlayer kickPlayer) => networkingPeer.CloseConnection(kickPlayer);

    // Holds the message queue while the level loads; the game turns it on again.
    public static void LoadLevel(int levelNumber)
    {
        isMessageQueueRunning = false;
        SceneManager.LoadScene(levelNumber);
    }

    // ---- custom events ----

    // Receives the custom events other players raise (NetworkingPeer.OpRaiseEvent): code, content and sender's ID.
    public delegate void EventCallback(byte eventCode, object content, int senderId);

    public static EventCallback OnEventCall;

    // ---- networked objects ----

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group) =>
        Instantiate(prefabName, position, rotation, group, null);

    // Loads the prefab from Resources, gives each of its PhotonViews a fresh viewID of the local player and the data,
    // and sends OnPhotonInstantiate to the new object.
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data) =>
        networkingPeer.Instantiate(prefabName, position, rotation, data, false, player);

    // As Instantiate, for the master client, with scene view IDs: the object belongs to the room, not to a player.
    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data) =>
        networkingPeer.Instantiate(prefabName, position, rotation, data, true, player);

    public static void Destroy(GameObject targetGo) => networkingPeer.RemoveInstantiatedGO(targetGo, !inRoom);

    public static void Destroy(PhotonView targetView)
    {
        if (targetView != null) networkingPeer.RemoveInstantiatedGO(targetView.gameObject, !inRoom);
        else Debug.LogError("Destroy(targetPhotonView) failed, cause targetPhotonView is null.");
    }
}
