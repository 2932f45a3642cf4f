// Host-facing control of the UnityEngine stand-in (not a Unity API): the frame loop, scene building, registered assets and input state.
using System;
using UnityEngine;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        // Game time per frame (unscaled); Time.deltaTime is this times Time.timeScale.
        public static float FrameDelta { get; set; } = 1f / 60f;

        // Tests: UnityEngine.Random repeats its sequence from this seed, so that a run repeats (a start draws from an
        // unseeded source, as in Unity).
        public static void SeedRandom(int seed)
        {
            Random.Seed(seed);
        }

        // Set by Application.Quit; the frame that ends after it sends OnApplicationQuit, and Run stops there.
        public static bool QuitRequested => Runtime.s_QuitRequested;

        // Called by a level load (index, name) after every root object not kept by DontDestroyOnLoad is destroyed,
        // and before OnLevelWasLoaded(index) is sent to every MonoBehaviour.
        public static Action<int, string> SceneBuilder { get; set; }

        // The height of the floor under a character controller (negative infinity where there is none): the scene's
        // colliders, which the stand-ins don't hold, stand there (see CharacterController.Move).
        public static Func<CharacterController, float> Floor { get; set; }

        // The levels of the build, by index (Application.LoadLevel by name looks them up here).
        public static string[] SceneNames { get; set; } = Array.Empty<string>();

        // Folder of data files: Resources.Load("a/b") gives a TextAsset of a/b.* there.
        public static string ResourcesFolder { get; set; }

        // While true, new GameObjects are assets (prefabs): outside the scene, no messages, not found by Find.
        public static bool BuildingAssets { get; set; }

        public static string Version { get; set; } = "1.0";

        // Debug.Log* also write to the console (Application.logMessageReceived gets every line either way).
        public static bool LogToConsole { get; set; } = true;

        // One whole frame: pending level load, Start, FixedUpdate steps, Update, Invokes, coroutines, LateUpdate, OnGUI,
        // end-of-frame coroutines, Destroys.
        public static void RunFrame() => Runtime.RunFrame();

        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !Runtime.s_QuitSent; i++) RunFrame();
        }

        // An asset for Resources.Load(path); a GameObject becomes a prefab (taken out of the scene).
        public static void RegisterResource(string path, Object asset)
        {
            if (asset is GameObject go) Runtime.MakeAsset(go);
            if (!Resources.s_Registered.TryGetValue(path, out var list)) Resources.s_Registered[path] = list = new System.Collections.Generic.List<Object>();
            list.Add(asset);
        }

        // Held keys and mouse buttons; a change makes GetKeyDown/GetKeyUp true for the next frame.
        public static void SetKey(KeyCode key, bool held)
        {
            if (held && Input.s_Held.Add(key)) Input.s_Down.Add(key);
            else if (!held && Input.s_Held.Remove(key)) Input.s_Up.Add(key);
        }

        public static void SetMouseButton(int button, bool held) => SetKey(KeyCode.Mouse0 + button, held);

        public static Vector3 MousePosition
        {
            get => Input.s_MousePosition;
            set => Input.s_MousePosition = value;
        }

        // For the next frame only.
        public static Vector2 MouseScrollDelta
        {
            get => Input.s_MouseScrollDelta;
            set => Input.s_MouseScrollDelta = value;
        }

        // For the next frame only.
        public static string InputString
        {
            get => Input.s_InputString;
            set => Input.s_InputString = value ?? "";
        }

        // Sets up an input axis with its value; Input.GetAxis of an axis never set up throws, as in Unity.
        public static void SetAxis(string axisName, float value) => Input.s_Axes[axisName] = value;

        public static void SetResolutions(Resolution[] resolutions) => Screen.resolutions = resolutions;

        // For tests: destroys every object, resets time, input and loads, and clears every registration.
        public static void Reset()
        {
            Runtime.Reset();
            Resources.Reset();
            Time.Reset();
            Input.Reset();
            FrameDelta = 1f / 60f;
            SceneBuilder = null;
            Floor = null;
            SceneNames = Array.Empty<string>();
            ResourcesFolder = null;
            BuildingAssets = false;
        }
    }
}
