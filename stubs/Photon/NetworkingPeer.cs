// Stand-in for PUN's NetworkingPeer: the client's connection, lobby, room and PhotonView state, in one process.
// It works against the one-process cloud (PhotonStandIn.LocalCloud); operations answer a frame or more later, as PUN's do.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using ExitGames.Client.Photon;
using PhotonStandIn;
using UnityEngine;
using Object = UnityEngine.Object;

public class NetworkingPeer : PhotonPeer
{
    // PUN's error codes of failed joins.
    private const short GameDoesNotExist = 32758, GameClosed = 32764, GameFull = 32765, GameIdAlreadyExists = 32766;

    internal ClientState State = ClientState.PeerCreated;
    internal bool insideLobby;
    internal Room CurrentRoom;
    internal readonly PhotonPlayer LocalPlayer = new PhotonPlayer(true, -1);
    internal readonly Dictionary<int, PhotonView> photonViewList = new Dictionary<int, PhotonView>();
    private int lastUsedViewSubId, lastUsedViewSubIdStatic;

    // [PunRPC] methods and OnPhotonSerializeView per component type, found once.
    private static readonly Dictionary<Type, List<MethodInfo>> rpcMethods = new Dictionary<Type, List<MethodInfo>>();
    private static readonly Dictionary<Type, MethodInfo> serializeMethods = new Dictionary<Type, MethodInfo>();

    // Filled by a name server's region list; the stand-in has none, so it stays null.
    public List<Region> AvailableRegions { get; internal set; }

    internal bool OnMasterServer => State == ClientState.ConnectedToMaster || State == ClientState.JoinedLobby;

    // The stand-in serves every application and version alike, so there is nothing to keep.
    public void SetApp(string appId, string gameVersion)
    {
    }

    internal void ResetState()
    {
        State = ClientState.PeerCreated;
        insideLobby = false;
        CurrentRoom = null;
        LocalPlayer.ID = -1;
        LocalPlayer.Verified = false;
        photonViewList.Clear();
        lastUsedViewSubId = lastUsedViewSubIdStatic = 0;
    }

    // ---- connection, lobby and rooms ----

    internal bool Connect()
    {
        if (State != ClientState.PeerCreated && State != ClientState.Disconnected)
        {
            Debug.LogWarning("ConnectToRegion() failed. Can only connect while in state 'Disconnected'. Current state: " + State);
            return false;
        }
        State = ClientState.ConnectingToMasterserver;
        // Unlike PUN, connecting here can't fail and needs no network: the queued step always
        // reaches the master server, so the connection-failure callbacks
        // (OnFailedToConnectToPhoton, OnConnectionFail) are never sent.
        PhotonHandler.Enqueue(() =>
        {
            if (State != ClientState.ConnectingToMasterserver) return;
            State = ClientState.ConnectedToMaster;
            PhotonHandler.SendMonoMessage("OnConnectedToPhoton");
            OpJoinLobby(); // PUN joins the default lobby by itself (autoJoinLobby)
        });
        return true;
    }

    internal bool OpJoinLobby()
    {
        if (!OnMasterServer) return false;
        PhotonHandler.Enqueue(() =>
        {
            if (!OnMasterServer) return;
            insideLobby = true;
            State = ClientState.JoinedLobby;
            PhotonHandler.SendMonoMessage("OnJoinedLobby");
        });
        return true;
    }

    internal RoomInfo[] GetRoomList()
    {
        // The list is built from the cloud's rooms on every call, so a new or closed room shows at
        // once. In PUN the list comes from the room-list updates the server sends to the lobby.
        var list = new List<RoomInfo>();
        if (insideLobby)
            foreach (Room room in LocalCloud.rooms)
                if (room.isOpen && room.isVisible) list.Add(room.ToLobbyListing());
        return list.ToArray();
    }

    internal bool OpCreateGame(string roomName, RoomOptions options)
    {
        options = options ?? new RoomOptions();
        if (PhotonNetwork.offlineMode)
        {
            if (CurrentRoom != null)
            {
                Debug.LogError("CreateRoom failed. In offline mode you can't create a room, you're already in one.");
                return false;
            }
            EnterOfflineRoom(roomName, options, true);
            return true;
        }
        if (!OnMasterServer)
        {
            Debug.LogError("CreateRoom failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
            return false;
        }
        ClientState before = State;
        State = ClientState.Joining;
        PhotonHandler.Enqueue(() =>
        {
            if (State != ClientState.Joining) return;
            if (LocalCloud.FindRoom(roomName) != null)
            {
                State = before;
                PhotonHandler.SendMonoMessage("OnPhotonCreateRoomFailed", GameIdAlreadyExists, "A game with the specified id already exist.");
                return;
            }
            var room = new Room(roomName, options);
            LocalCloud.rooms.Add(room);
            EnterRoom(room, true);
        });
        return true;
    }

    internal bool OpJoinRoom(string roomName)
    {
        if (PhotonNetwork.offlineMode)
        {
            if (CurrentRoom != null)
            {
                Debug.LogError("JoinRoom failed. In offline mode you can't join a room, you're already in one.");
                return false;
            }
            EnterOfflineRoom(roomName, new RoomOptions(), false);
            return true;
        }
        if (!OnMasterServer)
        {
            Debug.LogError("JoinRoom failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
            return false;
        }
        ClientState before = State;
        State = ClientState.Joining;
        PhotonHandler.Enqueue(() =>
        {
            if (State != ClientState.Joining) return;
            Room room = LocalCloud.FindRoom(roomName);
            short failure = room == null ? GameDoesNotExist
                : !room.isOpen ? GameClosed
                : room.maxPlayers > 0 && room.playerCount >= room.maxPlayers ? GameFull
                : (short)0;
            if (failure != 0)
            {
                State = before;
                PhotonHandler.SendMonoMessage("OnPhotonJoinRoomFailed", failure, failure == GameDoesNotExist ? "Game does not exist" : failure == GameClosed ? "Game closed" : "Game full");
                return;
            }
            EnterRoom(room, false);
        });
        return true;
    }

    private void EnterRoom(Room room, bool created)
    {
        LocalCloud.AddPlayer(room, LocalPlayer);
        if (created) room.masterClientId = LocalPlayer.ID;
        CurrentRoom = room;
        insideLobby = false;
        State = ClientState.Joined;
        if (created) PhotonHandler.SendMonoMessage("OnCreatedRoom");
        PhotonHandler.SendMonoMessage("OnJoinedRoom");
        // Buffered RPCs of the room arrive after the join, for the views that exist here.
        foreach (SentRpc rpc in room.bufferedRpcs.ToArray())
        {
            LocalCloud.Record(LocalCloud.Replay(rpc, LocalPlayer));
            PhotonView view = GetPhotonView(rpc.viewID);
            if (view != null) ExecuteRpc(view, rpc.methodName, rpc.parameters, rpc.sender);
            else Debug.LogWarning("Received RPC \"" + rpc.methodName + "\" for viewID " + rpc.viewID + " but this PhotonView does not exist!");
        }
    }

    // An offline room is held by no server: it is never listed and nobody else joins it.
    private void EnterOfflineRoom(string roomName, RoomOptions options, bool created)
    {
        PhotonHandler.Enqueue(() =>
        {
            if (!PhotonNetwork.offlineMode || CurrentRoom != null) return;
            var room = new Room(roomName, options);
            LocalCloud.AddPlayer(room, LocalPlayer);
            room.masterClientId = LocalPlayer.ID;
            CurrentRoom = room;
            if (created) PhotonHandler.SendMonoMessage("OnCreatedRoom");
            PhotonHandler.SendMonoMessage("OnJoinedRoom");
        });
    }

    internal bool OpLeave()
    {
        if (CurrentRoom == null || (!PhotonNetwork.offlineMode && State != ClientState.Joined))
        {
            Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one. State: " + PhotonNetwork.connectionStateDetailed);
            return false;
        }
        if (!PhotonNetwork.offlineMode) State = ClientState.Leaving;
        PhotonHandler.Enqueue(() =>
        {
            if (CurrentRoom == null) return;
            LeaveRoomOnServer();
            LeftRoomCleanup();
            if (PhotonNetwork.offlineMode) return;
            State = ClientState.ConnectedToMaster;
            OpJoinLobby(); // back on the master server, PUN rejoins the lobby
        });
        return true;
    }

    public override void Disconnect()
    {
        if (State == ClientState.PeerCreated || State == ClientState.Disconnected)
        {
            Debug.LogWarning("Can't execute Disconnect() while not connected. Nothing changed. State: " + State);
            return;
        }
        State = ClientState.Disconnecting;
        PhotonHandler.Enqueue(() =>
        {
            if (State != ClientState.Disconnecting) return;
            if (CurrentRoom != null)
            {
                LeaveRoomOnServer();
                LeftRoomCleanup();
            }
            insideLobby = false;
            State = ClientState.Disconnected;
            PhotonHandler.SendMonoMessage("OnDisconnectedFromPhoton");
        });
    }

    // Leaving offline mode by disconnecting: the offline room is dropped and the game hears OnDisconnectedFromPhoton.
    internal void DisconnectOffline()
    {
        CurrentRoom = null;
        LocalPlayer.ID = -1;
        State = ClientState.Disconnecting;
        PhotonHandler.Enqueue(() =>
        {
            if (State != ClientState.Disconnecting) return;
            State = ClientState.Disconnected;
            PhotonHandler.SendMonoMessage("OnDisconnectedFromPhoton");
        });
    }

    private void LeaveRoomOnServer()
    {
        if (!PhotonNetwork.offlineMode) LocalCloud.RemovePlayer(CurrentRoom, LocalPlayer);
    }

    // As PUN after leaving a room: the networked objects of the room are destroyed here, then OnLeftRoom.
    private void LeftRoomCleanup()
    {
        CurrentRoom = null;
        LocalPlayer.ID = -1;
        var instantiated = new HashSet<GameObject>();
        foreach (PhotonView view in photonViewList.Values)
            if (view != null && view.instantiationId > 0) instantiated.Add(view.gameObject);
        foreach (GameObject go in instantiated) RemoveInstantiatedGO(go, true);
        lastUsedViewSubId = lastUsedViewSubIdStatic = 0;
        PhotonHandler.SendMonoMessage("OnLeftRoom");
    }

    internal bool CloseConnection(PhotonPlayer kickPlayer)
    {
        if (!PhotonNetwork.isMasterClient)
        {
            Debug.LogError("CloseConnection: Only the masterclient can kick another player.");
            return false;
        }
        if (kickPlayer == null)
        {
            Debug.LogError("CloseConnection: No such player connected!");
            return false;
        }
        // The kicked client disconnects itself; the master client does not obey its own kick.
        if (!kickPlayer.isLocal && CurrentRoom != null && CurrentRoom.players.Contains(kickPlayer))
            LocalCloud.LeaveRemotePlayer(kickPlayer);
        return true;
    }

    // Custom events go to the other players of the room (PUN's default receivers), never back to the sender.
    public bool OpRaiseEvent(byte eventCode, object customEventContent, bool sendReliable, object raiseEventOptions)
    {
        // raiseEventOptions is ignored here, unlike PUN, where its receivers, caching and
        // interest-group settings decide who gets the event. The event is only recorded for the
        // other players of the room, and no client runs it.
        if (CurrentRoom == null || PhotonNetwork.offlineMode) return false;
        LocalCloud.Record(new RaisedEvent
        {
            eventCode = eventCode, content = LocalCloud.Snapshot(customEventContent), reliable = sendReliable,
            sender = LocalPlayer, receivers = CurrentRoom.players.FindAll(p => p != LocalPlayer).ToArray()
        });
        return true;
    }

    // ---- PhotonViews ----

    internal PhotonView GetPhotonView(int viewID)
    {
        photonViewList.TryGetValue(viewID, out PhotonView view);
        return view;
    }

    internal void RegisterView(PhotonView view)
    {
        if (view.viewID == 0) return;
        PhotonView old = GetPhotonView(view.viewID);
        if (old != null && old != view)
            Debug.LogError("PhotonView ID duplicate found: " + view.viewID + ". New: " + view.gameObject.name + " old: " + old.gameObject.name + ".");
        photonViewList[view.viewID] = view;
    }

    internal void UnregisterView(PhotonView view)
    {
        if (photonViewList.TryGetValue(view.viewID, out PhotonView listed) && ReferenceEquals(listed, view))
            photonViewList.Remove(view.viewID);
    }

    // PUN's view IDs: owner actor number * 1000 + a sub ID 1..999 not in use; scene objects have owner 0.
    private int AllocateViewID(int ownerId)
    {
        ref int lastSubId = ref ownerId == 0 ? ref lastUsedViewSubIdStatic : ref lastUsedViewSubId;
        for (int i = 1; i < PhotonView.MaxViewIds; i++)
        {
            lastSubId = (lastSubId + 1) % PhotonView.MaxViewIds;
            if (lastSubId == 0) continue;
            int viewID = lastSubId + ownerId * PhotonView.MaxViewIds;
            if (GetPhotonView(viewID) == null) return viewID;
        }
        throw new Exception("AllocateViewID() failed. User " + ownerId + " is out of subIds, as all viewIDs are used.");
    }

    // The sender is the player whose PhotonNetwork.Instantiate this is: the local player, or another player whose
    // message arrives here (LocalCloud.RemoteInstantiate).
    internal GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, object[] data, bool sceneObject, PhotonPlayer sender)
    {
        if (CurrentRoom == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current connectionStateDetailed: " + PhotonNetwork.connectionStateDetailed);
            return null;
        }
        if (sceneObject && !PhotonNetwork.isMasterClient)
        {
            Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client is not the MasterClient in this room.");
            return null;
        }
        var prefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
            return null;
        }
        int viewCount = prefab.GetComponentsInChildren<PhotonView>(true).Length;
        if (viewCount == 0)
        {
            Debug.LogError("PhotonNetwork.Instantiate() can only instantiate objects with a PhotonView component. This prefab does not have one: " + prefabName);
            return null;
        }
        int ownerId = sceneObject ? 0 : sender.ID;
        var viewIDs = new int[viewCount];
        for (int i = 0; i < viewCount; i++) viewIDs[i] = AllocateViewID(ownerId);

        // As PUN does, the prefab's views hold the new view and instantiation IDs while it is cloned (so each clone
        // wakes with its own), then are cleared; the data, which is not serialized, goes to the woken views by their IDs.
        PhotonView[] prefabViews = prefab.GetComponentsInChildren<PhotonView>(true);
        for (int i = 0; i < viewCount; i++) prefabViews[i].SetPrefabViewID(viewIDs[i], viewIDs[0]);
        var go = Object.Instantiate(prefab, position, rotation);
        for (int i = 0; i < viewCount; i++) prefabViews[i].SetPrefabViewID(0, 0);
        foreach (int viewID in viewIDs)
            if (GetPhotonView(viewID) is PhotonView view) view.instantiationData = data;
        go.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo(sender, ServerTimeInMilliSeconds, null), SendMessageOptions.DontRequireReceiver);
        return go;
    }

    // PhotonNetwork.Destroy: only objects made by PhotonNetwork.Instantiate, by their owner or the master client.
    // Outside a room (localOnly) the object is just destroyed here.
    internal void RemoveInstantiatedGO(GameObject go, bool localOnly)
    {
        if (go == null)
        {
            Debug.LogError("Failed to 'network-remove' GameObject because it's null.");
            return;
        }
        PhotonView[] views = go.GetComponentsInChildren<PhotonView>(true);
        if (views.Length == 0)
        {
            Debug.LogError("Failed to 'network-remove' GameObject because has no PhotonView components: " + go);
            return;
        }
        if (!localOnly)
        {
            if (!views[0].isMine)
            {
                Debug.LogError("Failed to 'network-remove' GameObject. Client is neither owner nor masterClient taking over for owner who left: " + views[0]);
                return;
            }
            if (views[0].instantiationId < 1)
            {
                Debug.LogError("Failed to 'network-remove' GameObject because it is missing a valid InstantiationId on view: " + views[0] + ". Not Destroying GameObject or PhotonViews!");
                return;
            }
        }
        foreach (PhotonView view in views)
        {
            if (!localOnly) CurrentRoom.bufferedRpcs.RemoveAll(r => r.viewID == view.viewID);
            UnregisterView(view);
        }
        Object.Destroy(go);
    }

    // ---- RPCs ----

    internal void RPC(PhotonView view, string methodName, PhotonTargets? target, PhotonPlayer targetPlayer, bool encrypt, object[] parameters)
    {
        if (!PhotonNetwork.connected)
        {
            Debug.LogError("Cannot send messages when not connected. Either connect to Photon OR use offline mode!");
            return;
        }
        if (CurrentRoom == null)
        {
            Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
            return;
        }
        if (view.viewID < 1)
        {
            Debug.LogError("Illegal view ID:" + view.viewID + " method: " + methodName + " GO:" + view.gameObject.name);
            return;
        }
        parameters = parameters ?? new object[0];
        List<PhotonPlayer> players = CurrentRoom.players;
        List<PhotonPlayer> receivers;
        if (target == null) receivers = players.FindAll(p => p == targetPlayer);
        else if (target == PhotonTargets.Others) receivers = players.FindAll(p => p != LocalPlayer);
        else if (target == PhotonTargets.MasterClient) receivers = players.FindAll(p => p.ID == CurrentRoom.masterClientId);
        else receivers = new List<PhotonPlayer>(players);

        var rpc = new SentRpc
        {
            viewID = view.viewID, methodName = methodName, parameters = (object[])LocalCloud.Snapshot(parameters),
            target = target, targetPlayer = targetPlayer, encrypt = encrypt, sender = LocalPlayer, receivers = receivers.ToArray()
        };
        LocalCloud.Record(rpc);
        // Only AllBuffered is kept here for players who join later. PUN also buffers
        // OthersBuffered and AllBufferedViaServer. The encrypt flag is only stored in the record,
        // whereas PUN encrypts the message.
        if (target == PhotonTargets.AllBuffered) CurrentRoom.bufferedRpcs.Add(rpc);
        // When the local player is a receiver, the method runs here at once for every target,
        // AllViaServer included. In PUN, a ViaServer call runs locally only when the server sends
        // it back, a round trip later.
        if (receivers.Contains(LocalPlayer)) ExecuteRpc(view, methodName, parameters, LocalPlayer);
    }

    // Calls the [PunRPC] method of that name on each MonoBehaviour of the view's GameObject whose parameters fit the
    // arguments, adding a PhotonMessageInfo when the method takes one last.
    internal void ExecuteRpc(PhotonView view, string methodName, object[] parameters, PhotonPlayer sender)
    {
        int found = 0, called = 0;
        foreach (MonoBehaviour behaviour in view.GetComponents<MonoBehaviour>())
        {
            foreach (MethodInfo method in RpcMethods(behaviour.GetType()))
            {
                if (method.Name != methodName) continue;
                found++;
                object[] args = FitArguments(method.GetParameters(), parameters, () => new PhotonMessageInfo(sender, ServerTimeInMilliSeconds, view));
                if (args == null) continue;
                called++;
                Invoke(method, behaviour, args);
                break;
            }
        }
        if (called > 0) return;
        var types = new List<string>();
        foreach (object p in parameters) types.Add(p == null ? "null" : p.GetType().Name);
        if (found == 0)
            Debug.LogError("PhotonView with ID " + view.viewID + " has no method \"" + methodName + "\" marked with the [PunRPC](C#) or @PunRPC(JS) property! Args: " + string.Join(", ", types));
        else
            Debug.LogError("PhotonView with ID " + view.viewID + " has no method \"" + methodName + "\" that takes " + parameters.Length + " argument(s): " + string.Join(", ", types));
    }

    // The arguments for the method, or null when they don't fit: a null fits any parameter, and an enum parameter
    // takes its underlying type, as in PUN.
    private static object[] FitArguments(ParameterInfo[] declared, object[] parameters, Func<PhotonMessageInfo> info)
    {
        bool withInfo = declared.Length == parameters.Length + 1 && declared[declared.Length - 1].ParameterType == typeof(PhotonMessageInfo);
        if (declared.Length != parameters.Length && !withInfo) return null;
        var args = new object[declared.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            Type type = declared[i].ParameterType;
            object value = parameters[i];
            if (value != null && !type.IsInstanceOfType(value))
            {
                if (!type.IsEnum || Enum.GetUnderlyingType(type) != value.GetType()) return null;
                value = Enum.ToObject(type, value);
            }
            args[i] = value;
        }
        if (withInfo) args[declared.Length - 1] = info();
        return args;
    }

    private static List<MethodInfo> RpcMethods(Type type)
    {
        if (rpcMethods.TryGetValue(type, out List<MethodInfo> list)) return list;
        list = new List<MethodInfo>();
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        foreach (MethodInfo method in type.GetMethods(flags))
            if (method.IsDefined(typeof(PunRPC), true)) list.Add(method);
        // Private methods of base classes, which GetMethods leaves out.
        for (Type t = type.BaseType; t != null; t = t.BaseType)
            foreach (MethodInfo method in t.GetMethods(flags | BindingFlags.DeclaredOnly))
                if (method.IsPrivate && method.IsDefined(typeof(PunRPC), true)) list.Add(method);
        rpcMethods[type] = list;
        return list;
    }

    private static void Invoke(MethodInfo method, object target, object[] args)
    {
        try
        {
            method.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
    }

    // ---- OnPhotonSerializeView ----

    // Each view of this client that synchronizes gets OnPhotonSerializeView on its observed components with a writing
    // stream. What they write would go to the other players' copies of the view; none exist in this process.
    internal void RunViewUpdate()
    {
        if (CurrentRoom == null) return;
        foreach (PhotonView view in new List<PhotonView>(photonViewList.Values))
        {
            if (view == null || view.synchronization == ViewSynchronization.Off || !view.isMine || !view.gameObject.activeInHierarchy) continue;
            var stream = new PhotonStream(true, null);
            var info = new PhotonMessageInfo(LocalPlayer, ServerTimeInMilliSeconds, view);
            foreach (Component component in view.ObservedComponents)
            {
                if (component == null) continue;
                MethodInfo method = SerializeMethodOf(component.GetType());
                if (method != null) Invoke(method, component, new object[] { stream, info });
            }
        }
    }

    private static MethodInfo SerializeMethodOf(Type type)
    {
        if (serializeMethods.TryGetValue(type, out MethodInfo method)) return method;
        var signature = new[] { typeof(PhotonStream), typeof(PhotonMessageInfo) };
        for (Type t = type; t != null && method == null; t = t.BaseType)
            method = t.GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, signature, null);
        serializeMethods[type] = method;
        return method;
    }
}
