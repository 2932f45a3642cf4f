// Stand-in for ExitGames.Client.Photon.PhotonPeer: the client peer's settings and statistics; it opens no socket.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class PhotonPeer
    {
        // Custom types registered for serialization, by type: their code and converters.
        internal static readonly Dictionary<Type, (byte code, SerializeMethod serialize, DeserializeMethod deserialize)> CustomTypes =
            new Dictionary<Type, (byte, SerializeMethod, DeserializeMethod)>();

        // Settings the game tunes; kept as plain state.
        public byte QuickResendAttempts { get; set; }
        public int DisconnectTimeout { get; set; } = 10000;
        public int SentCountAllowance { get; set; } = 5;
        public bool TrafficStatsEnabled { get; set; }

        // Statistics: nothing travels over a network, so they stay zero.
        public TrafficStatsGameLevel TrafficStatsGameLevel { get; } = new TrafficStatsGameLevel();
        public TrafficStats TrafficStatsOutgoing { get; } = new TrafficStats();
        public int ResentReliableCommands => 0;
        public int QueuedIncomingCommands => 0;
        public int QueuedOutgoingCommands => 0;
        public int PacketLossByCrc => 0;
        public int RoundTripTime => 0;

        // The stand-in is its own server: its clock starts at this machine's tick count and runs with the engine's
        // clock, so that server time and game time agree however fast the frames run. An engine restart (a new
        // program start) doesn't turn it back.
        static int s_ServerTimeBase = Environment.TickCount;
        static float s_LastRealtime;

        public int ServerTimeInMilliSeconds
        {
            get
            {
                float now = UnityEngine.Time.realtimeSinceStartup;
                if (now < s_LastRealtime)
                    s_ServerTimeBase += (int)(s_LastRealtime * 1000f);
                s_LastRealtime = now;
                return s_ServerTimeBase + (int)(now * 1000f);
            }
        }

        // False when the type or the code is already registered, as in Photon.
        public static bool RegisterType(Type customType, byte code, SerializeMethod serializeMethod, DeserializeMethod constructor)
        {
            if (CustomTypes.ContainsKey(customType)) return false;
            foreach (var entry in CustomTypes.Values)
                if (entry.code == code) return false;
            CustomTypes[customType] = (code, serializeMethod, constructor);
            return true;
        }

        // There is no background thread to stop.
        public void StopThread()
        {
        }

        public virtual void Disconnect()
        {
        }
    }
}
