// Part of the UnityEngine stand-in's runtime: Object.Instantiate (a GameObject with its children and components, or a copy of an asset).
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, (Vector3 position, Quaternion rotation)? placement)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.m_GameObject;
            if (source == null)
            {
                Object copy = original.CloneAsset();
                copy.AssignNewInstanceID();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component source, Component clone)>();
            GameObject root = CloneTree(source, null, map, pairs);
            root.name = source.name + "(Clone)";
            foreach ((Component s, Component c) in pairs) Serialization.CopyComponent(s, c, map);

            // The clone keeps the original's world position and rotation unless it is placed or parented; Awake sees the final placement.
            Transform rt = root.m_Transform, st = source.m_Transform;
            if (!placement.HasValue && (parent == null || worldSpace) && st.m_Parent != null)
            {
                rt.localPosition = st.position;
                rt.localRotation = st.rotation;
            }
            if (parent != null)
            {
                if (placement.HasValue || worldSpace) rt.SetParent(parent, true);
                else
                {
                    rt.m_Parent = parent;
                    parent.m_Children.Add(rt);
                }
            }
            if (placement.HasValue)
            {
                rt.position = placement.Value.position;
                rt.rotation = placement.Value.rotation;
            }

            foreach ((Component _, Component c) in pairs)
                if (c is MonoBehaviour mb) Runtime.AddBehaviour(mb, false);
            Runtime.RefreshActivation(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            Transform st = source.m_Transform;
            Transform t;
            if (st is RectTransform srcRect)
            {
                var rect = new RectTransform();
                rect.CopyLayoutFrom(srcRect);
                t = rect;
            }
            else t = new Transform();
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            var go = new GameObject(t, source.name, Engine.BuildingAssets)
            {
                tag = source.tag,
                layer = source.layer,
                m_ActiveSelf = source.m_ActiveSelf
            };
            map[source] = go;
            map[st] = t;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            foreach (Component sc in source.m_Components)
            {
                if (sc is Transform) continue;
                var c = (Component)Activator.CreateInstance(sc.GetType(), true);
                c.m_GameObject = go;
                if (sc is Behaviour sb) ((Behaviour)c).m_Enabled = sb.m_Enabled;
                go.m_Components.Add(c);
                map[sc] = c;
                pairs.Add((sc, c));
            }
            foreach (Transform child in st.m_Children)
                CloneTree(child.m_GameObject, t, map, pairs);
            return go;
        }
    }
}
