// Part of the UnityEngine stand-in's runtime: the scene's objects, their lifecycle (Awake, OnEnable, Start, OnDisable, OnDestroy), Destroy, level loads and the frame loop.
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    internal static class Runtime
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<GameObject> s_Assets = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<(Object obj, double time)> s_DestroyQueue = new List<(Object, double)>();
        static readonly HashSet<Object> s_Destroying = new HashSet<Object>(ReferenceEqualityComparer.Instance);
        static readonly List<AsyncOperation> s_LoadOperations = new List<AsyncOperation>();
        static int s_PendingLevel = -1;
        static string s_PendingLevelName;

        internal static int s_LoadedLevel;
        internal static string s_LoadedLevelName = "";
        internal static bool s_QuitRequested;
        internal static bool s_QuitSent;

        internal static void Register(GameObject go) => (go.m_IsAsset ? s_Assets : s_Objects).Add(go);

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && !go.m_IsAsset) yield return go;
        }

        // A scene object registered as a resource becomes an asset: out of the scene and the loop.
        internal static void MakeAsset(GameObject go)
        {
            if (!go.m_IsAsset)
            {
                go.m_IsAsset = true;
                s_Objects.Remove(go);
                s_Assets.Add(go);
                foreach (Component c in go.m_Components)
                {
                    if (!(c is MonoBehaviour mb)) continue;
                    mb.m_Registered = mb.m_EnabledCalled = false;
                    s_Behaviours.Remove(mb);
                    Coroutines.StopAll(mb);
                    Invokes.Cancel(mb, null);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children) MakeAsset(child.m_GameObject);
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.m_Components.ToArray())
                    if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        // Messages go only to behaviours of scene objects (not of assets such as registered prefabs).
        internal static void AddBehaviour(MonoBehaviour mb, bool activate = true)
        {
            if (mb.m_GameObject.m_IsAsset) return;
            mb.m_Registered = true;
            s_Behaviours.Add(mb);
            if (activate) RefreshBehaviour(mb);
        }

        // Awake the first time the object is active; OnEnable/OnDisable when "active and enabled" changes.
        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            GameObject go = mb.m_GameObject;
            if (!mb.m_Registered || mb.m_Destroyed || go.m_Destroying || s_Destroying.Contains(mb)) return;
            if (!mb.m_Awoken && go.activeInHierarchy)
            {
                mb.m_Awoken = true;
                Messages.Call(mb, Messages.Info(mb).Awake);
                if (mb.m_Destroyed) return;
            }
            bool active = go.activeInHierarchy;
            bool on = active && mb.m_Enabled;
            if (on && !mb.m_EnabledCalled)
            {
                mb.m_EnabledCalled = true;
                Messages.Call(mb, Messages.Info(mb).OnEnable);
            }
            else if (!on && mb.m_EnabledCalled)
            {
                mb.m_EnabledCalled = false;
                Messages.Call(mb, Messages.Info(mb).OnDisable);
            }
            // Deactivating the GameObject stops its coroutines; disabling the behaviour does not.
            if (!active) Coroutines.StopAll(mb);
        }

        internal static void RefreshActivation(GameObject go)
        {
            if (go.m_IsAsset || go.m_Destroyed || go.m_Destroying) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb) RefreshBehaviour(mb);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                RefreshActivation(child.m_GameObject);
        }

        internal static void ScheduleDestroy(Object obj, float t) => s_DestroyQueue.Add((obj, Time.s_Time + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed || !s_Destroying.Add(obj)) return;
            try
            {
                switch (obj)
                {
                    case GameObject go:
                        DestroyGameObject(go);
                        break;
                    case Transform t:
                        Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                        break;
                    case Component c:
                        DestroyComponent(c);
                        break;
                    default:
                        obj.m_Destroyed = true;
                        break;
                }
            }
            finally
            {
                s_Destroying.Remove(obj);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.m_EnabledCalled)
                {
                    mb.m_EnabledCalled = false;
                    Messages.Call(mb, Messages.Info(mb).OnDisable);
                }
                if (mb.m_Awoken) Messages.Call(mb, Messages.Info(mb).OnDestroy);
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb, null);
            }
            c.m_GameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        // OnDisable for the whole hierarchy, then OnDestroy, then the objects are gone (== null).
        static void DestroyGameObject(GameObject root)
        {
            var objects = new List<GameObject>();
            CollectTree(root, objects);
            foreach (GameObject go in objects) go.m_Destroying = true;
            foreach (GameObject go in objects)
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_EnabledCalled)
                    {
                        mb.m_EnabledCalled = false;
                        Messages.Call(mb, Messages.Info(mb).OnDisable);
                    }
            foreach (GameObject go in objects)
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_Awoken && s_Destroying.Add(mb))
                    {
                        Messages.Call(mb, Messages.Info(mb).OnDestroy);
                        s_Destroying.Remove(mb);
                    }
            Transform parent = root.m_Transform.m_Parent;
            if (parent != null)
            {
                parent.m_Children.Remove(root.m_Transform);
                root.m_Transform.m_Parent = null;
            }
            foreach (GameObject go in objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                    if (c is MonoBehaviour mb)
                    {
                        Coroutines.StopAll(mb);
                        Invokes.Cancel(mb, null);
                    }
                }
            }
        }

        static void CollectTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) CollectTree(child.m_GameObject, list);
        }

        static void ProcessDestroys()
        {
            for (int pass = 0; pass < 16; pass++)
            {
                var due = s_DestroyQueue.FindAll(e => e.time <= Time.s_Time);
                if (due.Count == 0) return;
                s_DestroyQueue.RemoveAll(e => e.time <= Time.s_Time);
                foreach ((Object obj, double _) in due) DestroyNow(obj);
            }
        }

        // The load itself happens at the start of the next frame, as in Unity.
        internal static AsyncOperation RequestLoad(int index, string name)
        {
            string[] names = Engine.SceneNames ?? Array.Empty<string>();
            if (name != null) index = Array.IndexOf(names, name);
            if (index < 0 || index >= names.Length)
            {
                Debug.LogError("Scene '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            s_PendingLevel = index;
            s_PendingLevelName = names[index];
            var op = new AsyncOperation();
            s_LoadOperations.Add(op);
            return op;
        }

        // Every root object not kept by DontDestroyOnLoad goes; the host's SceneBuilder makes the new scene; then OnLevelWasLoaded.
        static void LoadPendingLevel()
        {
            int index = s_PendingLevel;
            s_PendingLevel = -1;
            foreach (GameObject go in SceneObjects())
                if (go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad) DestroyNow(go);
            s_LoadedLevel = index;
            s_LoadedLevelName = s_PendingLevelName;
            Engine.SceneBuilder?.Invoke(index, s_PendingLevelName);
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb && mb.m_GameObject.activeInHierarchy) Messages.Call(mb, Messages.Info(mb).OnLevelWasLoaded, index);
            foreach (AsyncOperation op in s_LoadOperations) op.m_IsDone = true;
            s_LoadOperations.Clear();
        }

        static bool Running(MonoBehaviour mb) => mb.m_EnabledCalled && !mb.m_Destroyed;

        // Start, once, before a behaviour's first FixedUpdate or Update (also for behaviours that Start itself creates).
        static void RunStarts()
        {
            for (int pass = 0; pass < 16; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (mb.m_Started || !Running(mb)) continue;
                    mb.m_Started = true;
                    any = true;
                    Messages.Call(mb, Messages.Info(mb).Start);
                }
                if (!any) return;
            }
        }

        static void Broadcast(Func<ScriptInfo, System.Reflection.MethodInfo> message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Started && Running(mb)) Messages.Call(mb, message(Messages.Info(mb)));
        }

        internal static void RunFrame()
        {
            if (s_PendingLevel >= 0) LoadPendingLevel();

            // Each frame advances every clock by the host's Engine.FrameDelta, with no cap;
            // realtime is included. In Unity, realtimeSinceStartup follows the wall clock, and
            // deltaTime is capped by Time.maximumDeltaTime.
            float dt = Engine.FrameDelta;
            Time.s_FrameCount++;
            Time.s_UnscaledDeltaTime = dt;
            Time.s_UnscaledTime += dt;
            Time.s_Realtime += dt;
            Time.s_DeltaTime = dt * Time.timeScale;
            Time.s_Time += Time.s_DeltaTime;

            RunStarts();
            while (Time.fixedDeltaTime > 0f && Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 1e-6)
            {
                Time.s_FixedTime += Time.fixedDeltaTime;
                Time.s_InFixedStep = true;
                try
                {
                    Broadcast(i => i.FixedUpdate);
                    Coroutines.RunPhase(Wait.FixedUpdate);
                }
                finally
                {
                    Time.s_InFixedStep = false;
                }
            }
            RunStarts();
            Broadcast(i => i.Update);
            Invokes.Run();
            Coroutines.RunUpdatePhase();
            Broadcast(i => i.LateUpdate);
            // Cameras draw after LateUpdate: a script on an enabled camera then gets OnPostRender.
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Started && Running(mb) && Messages.Info(mb).OnPostRender != null && mb.GetComponent<Camera>()?.enabled == true)
                    Messages.Call(mb, Messages.Info(mb).OnPostRender);
            // OnGUI runs once a frame here, for a Repaint event only. In Unity it also runs for
            // Layout and for each input event, so several times a frame.
            Event.current = new Event { type = EventType.Repaint };
            Broadcast(i => i.OnGUI);
            Event.current = null;
            Coroutines.RunPhase(Wait.EndOfFrame);
            ProcessDestroys();

            if (s_QuitRequested && !s_QuitSent)
            {
                s_QuitSent = true;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                    if (mb && mb.m_GameObject.activeInHierarchy) Messages.Call(mb, Messages.Info(mb).OnApplicationQuit);
            }
            Input.EndFrame();
            s_Objects.RemoveAll(go => go.m_Destroyed);
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
        }

        internal static void Reset()
        {
            foreach (GameObject go in SceneObjects())
                if (go.m_Transform.m_Parent == null) DestroyNow(go);
            foreach (GameObject go in s_Assets)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            s_Objects.Clear();
            s_Assets.Clear();
            s_Behaviours.Clear();
            s_DestroyQueue.Clear();
            s_LoadOperations.Clear();
            s_PendingLevel = -1;
            s_PendingLevelName = null;
            s_LoadedLevel = 0;
            s_LoadedLevelName = "";
            s_QuitRequested = s_QuitSent = false;
            Coroutines.Reset();
            Invokes.Reset();
        }
    }
}
