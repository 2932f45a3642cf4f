// Stand-in for Photon's cloud (the server side of PUN): the rooms of this one process, a record of what was sent, test hooks.
// The record holds the local player's RPCs and raised events; the hooks add other players and their rooms, and deliver
// what their clients send. Nothing leaves the process.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

namespace PhotonStandIn
{
    // One RPC call as the server saw it, with the players it reached (the local player among them when it ran here).
    public sealed class SentRpc
    {
        public int viewID;
        public string methodName;
        public object[] parameters;
        public PhotonTargets? target;      // set for calls to PhotonTargets
        public PhotonPlayer targetPlayer;  // set for calls to one player
        public bool encrypt;
        public PhotonPlayer sender;
        public PhotonPlayer[] receivers;
        public bool replayed;              // a buffered RPC delivered again to a player who joined
    }

    // One OpRaiseEvent call, with the players it reached (never the sender).
    public sealed class RaisedEvent
    {
        public byte eventCode;
        public object content;
        public bool reliable;
        public PhotonPlayer sender;
        public PhotonPlayer[] receivers;
    }

    public static class LocalCloud
    {
        internal static readonly List<Room> rooms = new List<Room>();
        private static readonly List<SentRpc> rpcs = new List<SentRpc>();
        private static readonly List<RaisedEvent> events = new List<RaisedEvent>();

        // Everything sent since start (or the last ClearRecord), oldest first.
        public static IReadOnlyList<SentRpc> Rpcs => rpcs;
        public static IReadOnlyList<RaisedEvent> Events => events;

        public static void ClearRecord()
        {
            rpcs.Clear();
            events.Clear();
        }

        // For tests, with UnityEngine.StandIn.Engine.Reset: back to the state at start (disconnected, online, no rooms,
        // no views, no registered custom types, nothing queued or recorded).
        public static void Reset()
        {
            rooms.Clear();
            ClearRecord();
            PhotonHandler.ClearQueue();
            PhotonPeer.CustomTypes.Clear();
            PhotonNetwork.ResetState();
        }

        // A room made by another player, who is its master client; it is listed in the lobby if open and visible.
        // Returns that player.
        public static PhotonPlayer OpenRemoteRoom(string roomName, RoomOptions options)
        {
            var room = new Room(roomName, options);
            AddPlayer(room, new PhotonPlayer(false, 0));
            room.masterClientId = room.players[0].ID;
            rooms.Add(room);
            return room.players[0];
        }

        // Another player joins the local player's room: buffered RPCs are replayed to it, and the game hears
        // OnPhotonPlayerConnected a frame or more later.
        public static PhotonPlayer JoinRemotePlayer()
        {
            Room room = PhotonNetwork.room;
            var player = new PhotonPlayer(false, 0);
            AddPlayer(room, player);
            foreach (SentRpc rpc in room.bufferedRpcs.ToArray())
                Record(Replay(rpc, player));
            PhotonHandler.Enqueue(() => PhotonHandler.SendMonoMessage("OnPhotonPlayerConnected", player));
            return player;
        }

        // Another player leaves the local player's room; if it was the master client, the player with the lowest
        // actor number takes over and the game hears OnMasterClientSwitched.
        public static void LeaveRemotePlayer(PhotonPlayer player)
        {
            PhotonPlayer newMaster = RemovePlayer(PhotonNetwork.room, player);
            PhotonHandler.Enqueue(() =>
            {
                PhotonHandler.SendMonoMessage("OnPhotonPlayerDisconnected", player);
                if (newMaster != null) PhotonHandler.SendMonoMessage("OnMasterClientSwitched", newMaster);
            });
        }

        // Another player's PhotonNetwork.Instantiate, as it arrives at the local player's room: the prefab with views of
        // that player, and OnPhotonInstantiate with that player as sender.
        public static GameObject RemoteInstantiate(PhotonPlayer player, string prefabName, Vector3 position, Quaternion rotation, object[] data) =>
            PhotonNetwork.networkingPeer.Instantiate(prefabName, position, rotation, data, false, player);

        // Another player's custom event, as it arrives here: PhotonNetwork.OnEventCall hears it from that player.
        public static void RemoteRaiseEvent(PhotonPlayer sender, byte eventCode, object content) =>
            PhotonNetwork.OnEventCall?.Invoke(eventCode, content, sender.ID);

        // Another player's RPC on a view, as it arrives here: the view's method runs with that player as sender.
        public static void RemoteRpc(PhotonPlayer sender, PhotonView view, string methodName, params object[] parameters) =>
            PhotonNetwork.networkingPeer.ExecuteRpc(view, methodName, parameters, sender);

        internal static Room FindRoom(string roomName) => rooms.Find(r => r.name == roomName);

        internal static void AddPlayer(Room room, PhotonPlayer player)
        {
            player.ID = ++room.lastActorNr;
            room.players.Add(player);
        }

        // Takes a player out of a room with the RPCs it buffered there; an empty room closes. Returns the new master
        // client when the master left, else null.
        internal static PhotonPlayer RemovePlayer(Room room, PhotonPlayer player)
        {
            room.players.Remove(player);
            room.bufferedRpcs.RemoveAll(r => r.sender == player);
            if (room.players.Count == 0)
            {
                rooms.Remove(room);
                return null;
            }
            if (room.masterClientId != player.ID) return null;
            PhotonPlayer newMaster = room.players[0];
            foreach (PhotonPlayer p in room.players)
                if (p.ID < newMaster.ID) newMaster = p;
            room.masterClientId = newMaster.ID;
            return newMaster;
        }

        internal static SentRpc Replay(SentRpc rpc, PhotonPlayer joiner) => new SentRpc
        {
            viewID = rpc.viewID, methodName = rpc.methodName, parameters = rpc.parameters, target = rpc.target,
            targetPlayer = rpc.targetPlayer, encrypt = rpc.encrypt, sender = rpc.sender,
            receivers = new[] { joiner }, replayed = true
        };

        internal static void Record(SentRpc rpc) => rpcs.Add(rpc);

        internal static void Record(RaisedEvent raised) => events.Add(raised);

        // Photon serializes what it sends, so later changes by the sender don't reach the record.
        internal static object Snapshot(object content)
        {
            if (content is Hashtable table)
            {
                var copy = new Hashtable(table.Count);
                foreach (KeyValuePair<object, object> entry in table) copy.Add(entry.Key, entry.Value);
                return copy;
            }
            if (content is object[] array) return array.Clone();
            return content;
        }
    }
}
