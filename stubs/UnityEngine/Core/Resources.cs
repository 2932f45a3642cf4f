// Stand-in for Unity's UnityEngine.Resources: assets by path, from the objects the host registers and the files of Engine.ResourcesFolder.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, List<Object>> s_Registered = new Dictionary<string, List<Object>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, TextAsset> s_Files = new Dictionary<string, TextAsset>();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        // A path nothing provides gives null, as in Unity.
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (s_Registered.TryGetValue(path, out List<Object> objects))
            {
                foreach (Object o in objects)
                {
                    Object match = Match(o, systemTypeInstance);
                    if (match != null) return match;
                }
            }
            // Every file found here becomes a TextAsset, whatever its extension. In Unity, an
            // image, sound or other non-text file imports as its own asset type, such as a
            // Texture2D or an AudioClip, not as a TextAsset.
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            string file = FindFile(path);
            return file != null ? FileAsset(file) : null;
        }

        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));

        public static T[] LoadAll<T>(string path) where T : Object => Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o);

        // Everything under the folder path, subfolders included.
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string prefix = path.Trim('/');
            var result = new List<Object>();
            foreach (KeyValuePair<string, List<Object>> entry in s_Registered)
            {
                if (prefix.Length > 0 && !entry.Key.Equals(prefix, StringComparison.OrdinalIgnoreCase)
                    && !entry.Key.StartsWith(prefix + "/", StringComparison.OrdinalIgnoreCase)) continue;
                foreach (Object o in entry.Value)
                {
                    Object match = Match(o, systemTypeInstance);
                    if (match != null) result.Add(match);
                }
            }
            string folder = Engine.ResourcesFolder;
            if (folder != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                string dir = Path.Combine(folder, prefix);
                if (Directory.Exists(dir))
                {
                    var files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
                    files.Sort(StringComparer.Ordinal);
                    foreach (string file in files)
                        if (!file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) result.Add(FileAsset(file));
                }
                else if (FindFile(prefix) is string file) result.Add(FileAsset(file));
            }
            return result.ToArray();
        }

        // A prefab also answers for a component type on its root, as in Unity.
        static Object Match(Object o, Type type)
        {
            if (o == null) return null;
            if (type.IsInstanceOfType(o)) return o;
            if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        static readonly string[] s_PreferredExtensions = { ".txt", ".xml", ".bytes", ".json", ".csv" };

        // The file named like the last part of the path, with any extension (the usual text ones first).
        static string FindFile(string path)
        {
            string folder = Engine.ResourcesFolder;
            if (folder == null || path.Length == 0) return null;
            string dir = Path.Combine(folder, Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            string best = null;
            int bestRank = int.MaxValue;
            foreach (string file in Directory.GetFiles(dir))
            {
                if (!Path.GetFileNameWithoutExtension(file).Equals(name, StringComparison.OrdinalIgnoreCase)) continue;
                string ext = Path.GetExtension(file).ToLowerInvariant();
                if (ext == ".meta") continue;
                int rank = Array.IndexOf(s_PreferredExtensions, ext);
                if (rank < 0) rank = s_PreferredExtensions.Length;
                if (rank < bestRank || (rank == bestRank && string.CompareOrdinal(file, best) < 0))
                {
                    best = file;
                    bestRank = rank;
                }
            }
            return best;
        }

        static TextAsset FileAsset(string file)
        {
            string full = Path.GetFullPath(file);
            if (!s_Files.TryGetValue(full, out TextAsset asset) || asset == null)
            {
                asset = new TextAsset(File.ReadAllBytes(full)) { name = Path.GetFileNameWithoutExtension(full) };
                s_Files[full] = asset;
            }
            return asset;
        }

        internal static void Reset()
        {
            s_Registered.Clear();
            s_Files.Clear();
        }
    }
}
