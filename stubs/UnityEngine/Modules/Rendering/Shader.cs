// Stand-in for Unity's UnityEngine.Shader: a named handle (one instance per name); compiles and renders nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();

        public static int globalMaximumLOD { get; set; } = int.MaxValue;

        // No shader files exist here, so every name resolves; the same name gives the same Shader.
        public static Shader Find(string name)
        {
            Shader s;
            if (!byName.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                byName[name] = s;
            }
            return s;
        }
    }
}
