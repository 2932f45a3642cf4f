// Stand-in for Unity's UnityEngine.Application: a player (not the editor) that is playing; levels load through the stand-in's loop.
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        // Every log line (Debug.Log*, and exceptions that the loop catches) goes through this event.
        public static event LogCallback logMessageReceived;

        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string version => Engine.Version;
        public static string dataPath => Directory.GetCurrentDirectory();
        public static string persistentDataPath => Directory.GetCurrentDirectory();
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        public static int loadedLevel => Runtime.s_LoadedLevel;
        public static string loadedLevelName => Runtime.s_LoadedLevelName;

        // The load happens at the start of the next frame, as in Unity.
        public static void LoadLevel(int index) => Runtime.RequestLoad(index, null);
        public static void LoadLevel(string name) => Runtime.RequestLoad(-1, name);
        public static AsyncOperation LoadLevelAsync(int index) => Runtime.RequestLoad(index, null);
        public static AsyncOperation LoadLevelAsync(string levelName) => Runtime.RequestLoad(-1, levelName);

        public static void Quit() => Runtime.s_QuitRequested = true;
    }
}
