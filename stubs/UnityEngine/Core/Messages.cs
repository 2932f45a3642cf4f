// Part of the UnityEngine stand-in's runtime: finds message methods by name (private ones and base classes' too) and calls them as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.StandIn
{
    internal sealed class ScriptInfo
    {
        public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnPostRender, OnGUI, OnDisable, OnDestroy, OnLevelWasLoaded, OnApplicationQuit;
    }

    internal static class Messages
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, ScriptInfo> s_Scripts = new Dictionary<Type, ScriptInfo>();
        static readonly Dictionary<(Type, string), MethodInfo[]> s_ByName = new Dictionary<(Type, string), MethodInfo[]>();

        internal static ScriptInfo Info(MonoBehaviour mb)
        {
            Type t = mb.GetType();
            if (!s_Scripts.TryGetValue(t, out ScriptInfo info))
            {
                info = new ScriptInfo
                {
                    Awake = Find(t, "Awake", 0),
                    OnEnable = Find(t, "OnEnable", 0),
                    Start = Find(t, "Start", 0),
                    FixedUpdate = Find(t, "FixedUpdate", 0),
                    Update = Find(t, "Update", 0),
                    LateUpdate = Find(t, "LateUpdate", 0),
                    OnPostRender = Find(t, "OnPostRender", 0),
                    OnGUI = Find(t, "OnGUI", 0),
                    OnDisable = Find(t, "OnDisable", 0),
                    OnDestroy = Find(t, "OnDestroy", 0),
                    OnLevelWasLoaded = Find(t, "OnLevelWasLoaded", 1),
                    OnApplicationQuit = Find(t, "OnApplicationQuit", 0),
                };
                s_Scripts[t] = info;
            }
            return info;
        }

        static MethodInfo Find(Type t, string name, int parameterCount)
        {
            foreach (MethodInfo m in ByName(t, name))
                if (m.GetParameters().Length == parameterCount) return m;
            return null;
        }

        // Methods with that name and 0 or 1 parameter, the most derived class first.
        static MethodInfo[] ByName(Type type, string name)
        {
            if (!s_ByName.TryGetValue((type, name), out MethodInfo[] methods))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(Declared))
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
                methods = list.ToArray();
                s_ByName[(type, name)] = methods;
            }
            return methods;
        }

        // Calls a message; an exception is logged and the caller goes on, as in Unity. A message that returns IEnumerator runs as a coroutine.
        internal static void Call(MonoBehaviour mb, MethodInfo method, params object[] args)
        {
            if (method == null) return;
            object result;
            try
            {
                result = method.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return;
            }
            if (result is IEnumerator routine && mb) Coroutines.Start(mb, routine, null);
        }

        static MethodInfo Pick(Type type, string name, object value, out object[] args)
        {
            MethodInfo[] methods = ByName(type, name);
            args = null;
            if (value != null)
                foreach (MethodInfo m in methods)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value))
                    {
                        args = new[] { value };
                        return m;
                    }
                }
            foreach (MethodInfo m in methods)
                if (m.GetParameters().Length == 0)
                {
                    args = Array.Empty<object>();
                    return m;
                }
            if (value == null)
                foreach (MethodInfo m in methods)
                {
                    Type p = m.GetParameters()[0].ParameterType;
                    args = new[] { p.IsValueType ? Activator.CreateInstance(p) : null };
                    return m;
                }
            return null;
        }

        // SendMessage: every MonoBehaviour of an active GameObject, disabled ones included.
        internal static bool Send(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy) return false;
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !mb) continue;
                MethodInfo m = Pick(mb.GetType(), name, value, out object[] args);
                if (m == null) continue;
                received = true;
                Call(mb, m, args);
            }
            return received;
        }

        // For StartCoroutine(name) and Invoke(name): the exceptions of the call itself are logged.
        internal static object InvokeByName(MonoBehaviour mb, string name, object value, out bool found)
        {
            MethodInfo m = Pick(mb.GetType(), name, value, out object[] args);
            found = m != null;
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }
    }
}
