// Stand-in for Unity's UnityEngine.GameObject: a named, tagged, layered holder of components in the scene.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_DontDestroyOnLoad;
        internal bool m_Destroying;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.Exists(components, t => typeof(RectTransform).IsAssignableFrom(t));
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            m_IsAsset = Engine.BuildingAssets;
            Runtime.Register(this);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        // A GameObject without components yet, for Instantiate.
        internal GameObject(Transform transform, string name, bool isAsset)
        {
            this.name = name;
            m_Transform = transform;
            transform.m_GameObject = this;
            m_Components.Add(transform);
            m_IsAsset = isAsset;
            Runtime.Register(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is kept here; Unity throws when a tag that is not defined in the Tag Manager
        /// is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any value is kept here; Unity logs an error for layers outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Runtime.RefreshActivation(this);
        }

        // A GameObject named after the shape, with a mesh filter, a renderer and the shape's collider (no mesh data).
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            // Capsule and Cylinder get a MeshCollider in this stub, where Unity gives both a
            // CapsuleCollider.
            Type collider = type == PrimitiveType.Cube ? typeof(BoxCollider)
                : type == PrimitiveType.Sphere ? typeof(SphereCollider)
                : typeof(MeshCollider);
            return new GameObject(type.ToString(), typeof(MeshFilter), typeof(MeshRenderer), collider);
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform))
                    ReplaceTransform(new RectTransform());
                return m_Transform;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            Serialization.FillEmpty(c);
            m_Components.Add(c);
            if (c is MonoBehaviour mb) Runtime.AddBehaviour(mb);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        void ReplaceTransform(Transform nt)
        {
            Transform old = m_Transform;
            nt.m_GameObject = this;
            nt.m_LocalPosition = old.m_LocalPosition;
            nt.m_LocalRotation = old.m_LocalRotation;
            nt.m_LocalScale = old.m_LocalScale;
            nt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = nt;
            foreach (Transform child in old.m_Children)
            {
                child.m_Parent = nt;
                nt.m_Children.Add(child);
            }
            old.m_Children.Clear();
            old.m_Destroyed = true;
            m_Components[0] = nt;
            m_Transform = nt;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in m_Components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public Component GetComponentInChildren(Type type)
        {
            var list = new List<Component>();
            if (activeInHierarchy) Collect(this, false, list);
            return list.Find(type.IsInstanceOfType);
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(this, includeInactive, list);
            return list.ToArray();
        }

        // This object and its children, depth first; inactive children are left out unless asked for.
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            foreach (Component c in go.m_Components)
                if (c is T t) list.Add(t);
            foreach (Transform child in go.m_Transform.m_Children)
                if (includeInactive || child.m_GameObject.m_ActiveSelf) Collect(child.m_GameObject, includeInactive, list);
        }

        // Only active GameObjects are searched, as in Unity.
        public T GetComponentInParent<T>()
        {
            T[] all = GetComponentsInParent<T>(false);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var list = new List<T>();
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
                if (includeInactive || t.m_GameObject.activeInHierarchy)
                    list.AddRange(t.m_GameObject.GetComponents<T>());
            return list.ToArray();
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (!Broadcast(this, methodName, parameter) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        static bool Broadcast(GameObject go, string methodName, object parameter)
        {
            bool received = Messages.Send(go, methodName, parameter);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                received |= Broadcast(child.m_GameObject, methodName, parameter);
            return received;
        }

        // Active GameObjects only; a name with '/' is a path from a root object.
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in Runtime.SceneObjects())
            {
                if (go.name != parts[0] || !go.activeInHierarchy) continue;
                if (parts.Length == 1) return go;
                if (go.m_Transform.m_Parent != null) continue;
                Transform t = go.m_Transform.Find(parts[1]);
                if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// A tag that is not defined finds nothing in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in Runtime.SceneObjects())
                if (go.tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }
    }
}
