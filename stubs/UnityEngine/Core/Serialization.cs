// Part of the UnityEngine stand-in's runtime: Unity's serializer rules, for the empty values of new components and the field copies of Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.StandIn
{
    internal static class Serialization
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        /// <summary>
        /// Nesting stops at 7 levels here. Unity's serializer allows 10 levels.
        /// </summary>
        const int MaxDepth = 7;

        static readonly Assembly s_Engine = typeof(Object).Assembly;
        static readonly HashSet<Type> s_CoreBases = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform)
        };
        static readonly Dictionary<Type, FieldInfo[]> s_Serialized = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> s_Native = new Dictionary<Type, FieldInfo[]>();

        // Script fields as Unity serializes them: public or [SerializeField], not static, readonly or [NonSerialized], of a serializable type.
        static FieldInfo[] SerializedFields(Type type)
        {
            if (!s_Serialized.TryGetValue(type, out FieldInfo[] fields))
            {
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    if (t.Assembly == s_Engine && typeof(Object).IsAssignableFrom(t)) continue;
                    foreach (FieldInfo f in t.GetFields(Declared))
                    {
                        if (f.IsInitOnly || f.IsNotSerialized) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                        if (IsSerializable(f.FieldType)) list.Add(f);
                    }
                }
                fields = list.ToArray();
                s_Serialized[type] = fields;
            }
            return fields;
        }

        // Fields of the engine's own (native) components, which Unity copies whole: every instance field of those stand-in classes.
        static FieldInfo[] NativeFields(Type type)
        {
            if (!s_Native.TryGetValue(type, out FieldInfo[] fields))
            {
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    if (t.Assembly != s_Engine || s_CoreBases.Contains(t)) continue;
                    foreach (FieldInfo f in t.GetFields(Declared))
                        if (!f.IsInitOnly && !f.IsNotSerialized) list.Add(f);
                }
                fields = list.ToArray();
                s_Native[type] = fields;
            }
            return fields;
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            if (IsList(t)) return IsElement(t.GetGenericArguments()[0]);
            if (t.IsValueType && t.Assembly == s_Engine) return true;
            return IsSerializableRecord(t);
        }

        static bool IsElement(Type t) => !t.IsArray && !IsList(t) && IsSerializable(t);

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        // A [Serializable] class or struct of the game or a stand-in (not the .NET library's own types).
        static bool IsSerializableRecord(Type t) =>
            (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !t.IsInterface && !t.IsGenericType
            && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly
            && !(t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal);

        static object Create(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        // What Unity's serializer leaves in a null string, array, List or [Serializable] class field.
        static object EmptyValue(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (IsList(t)) return Activator.CreateInstance(t);
            if (depth >= MaxDepth) return null;
            object o = Create(t);
            FillEmpty(o, depth + 1);
            return o;
        }

        internal static void FillEmpty(object obj) => FillEmpty(obj, 0);

        static void FillEmpty(object obj, int depth)
        {
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                Type t = f.FieldType;
                if (t.IsValueType || typeof(Object).IsAssignableFrom(t)) continue;
                object value = f.GetValue(obj);
                if (value == null) f.SetValue(obj, EmptyValue(t, depth));
                else if (!t.IsArray && !IsList(t) && t != typeof(string) && depth < MaxDepth) FillEmpty(value, depth + 1);
            }
        }

        // Copies a component's serialized state to its clone; references to objects of the cloned hierarchy go to their clones.
        internal static void CopyComponent(Component source, Component clone, Dictionary<Object, Object> map)
        {
            CopyFields(source, clone, map, 0);
            foreach (FieldInfo f in NativeFields(source.GetType()))
            {
                object v = f.GetValue(source);
                Type t = f.FieldType;
                if (v == null || t.IsValueType || t == typeof(string)) f.SetValue(clone, v);
                else if (v is Object o) f.SetValue(clone, Remap(o, map));
                else if (v is Array a)
                {
                    Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) copy.SetValue(a.GetValue(i) is Object e ? Remap(e, map) : a.GetValue(i), i);
                    f.SetValue(clone, copy);
                }
                else if (IsList(t))
                {
                    var copy = (IList)Activator.CreateInstance(t);
                    foreach (object e in (IList)v) copy.Add(e is Object eo ? Remap(eo, map) : e);
                    f.SetValue(clone, copy);
                }
                // Any other reference (a dictionary, a delegate ...) keeps the clone's own initial value.
            }
        }

        static Object Remap(Object o, Dictionary<Object, Object> map) => map.TryGetValue(o, out Object mapped) ? mapped : o;

        static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map, depth));
        }

        static object CopyValue(object v, Type t, Dictionary<Object, Object> map, int depth)
        {
            if (typeof(Object).IsAssignableFrom(t)) return v is Object o ? Remap(o, map) : v;
            if (t == typeof(string)) return v ?? "";
            if (t.IsPrimitive || t.IsEnum) return v;
            if (t.IsArray)
            {
                Type e = t.GetElementType();
                var a = v as Array;
                Array copy = Array.CreateInstance(e, a?.Length ?? 0);
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), e, map, depth + 1), i);
                return copy;
            }
            if (IsList(t))
            {
                Type e = t.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(t);
                if (v != null)
                    foreach (object item in (IList)v) copy.Add(CopyValue(item, e, map, depth + 1));
                return copy;
            }
            if (t.IsValueType)
            {
                // v is a boxed copy already; only its own collections and references need copying.
                if (t.Assembly != s_Engine) CopyFields(v, v, map, depth + 1);
                return v;
            }
            // A [Serializable] class is stored inline by its declared type, as Unity does.
            if (depth >= MaxDepth) return null;
            object clone = Create(t);
            if (v != null) CopyFields(v, clone, map, depth + 1);
            else FillEmpty(clone, depth + 1);
            return clone;
        }
    }
}
