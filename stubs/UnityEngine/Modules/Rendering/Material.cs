// Stand-in for Unity's UnityEngine.Material: a property bag (colours, floats, vectors, textures, keywords by name); renders nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        private readonly Dictionary<string, Vector4[]> vectorArrays = new Dictionary<string, Vector4[]>();
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();
        private readonly Dictionary<string, Vector2> textureScales = new Dictionary<string, Vector2>();
        private readonly HashSet<string> keywords = new HashSet<string>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        // Copies shader, name, every property value and the enabled keywords of the source.
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
            foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
            foreach (var kv in source.vectors) vectors[kv.Key] = kv.Value;
            foreach (var kv in source.vectorArrays) vectorArrays[kv.Key] = (Vector4[])kv.Value.Clone();
            foreach (var kv in source.textures) textures[kv.Key] = kv.Value;
            foreach (var kv in source.textureOffsets) textureOffsets[kv.Key] = kv.Value;
            foreach (var kv in source.textureScales) textureScales[kv.Key] = kv.Value;
            keywords.UnionWith(source.keywords);
        }

        public Shader shader { get; set; }

        // Instantiate of a material: a copy with its own property tables.
        internal override Object CloneAsset()
        {
            return new Material(this);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { Texture t; return textures.TryGetValue("_MainTex", out t) ? t : null; }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { Vector2 v; return textureOffsets.TryGetValue("_MainTex", out v) ? v : new Vector2(0f, 0f); }
            set { SetTextureOffset("_MainTex", value); }
        }

        public Vector2 mainTextureScale
        {
            get { Vector2 v; return textureScales.TryGetValue("_MainTex", out v) ? v : new Vector2(1f, 1f); }
            set { SetTextureScale("_MainTex", value); }
        }

        public void SetColor(string name, Color value) { colors[name] = value; }

        // Unity answers an unknown colour property with (0,0,0,0).
        public Color GetColor(string name)
        {
            Color c;
            return colors.TryGetValue(name, out c) ? c : default(Color);
        }

        public void SetFloat(string name, float value) { floats[name] = value; }

        public float GetFloat(string name)
        {
            float f;
            return floats.TryGetValue(name, out f) ? f : 0f;
        }

        public void SetVector(string name, Vector4 value) { vectors[name] = value; }

        public void SetVectorArray(string name, Vector4[] values) { vectorArrays[name] = (Vector4[])values.Clone(); }

        public void SetTexture(string name, Texture value) { textures[name] = value; }

        public void SetTextureOffset(string name, Vector2 value) { textureOffsets[name] = value; }

        public void SetTextureScale(string name, Vector2 value) { textureScales[name] = value; }

        // No shader source exists here: a property counts as present once a value is held under its name
        // (set by the game or the host, or copied from the source material).
        public bool HasProperty(string name)
        {
            return colors.ContainsKey(name) || floats.ContainsKey(name) || vectors.ContainsKey(name)
                || vectorArrays.ContainsKey(name) || textures.ContainsKey(name);
        }

        public void EnableKeyword(string keyword) { keywords.Add(keyword); }

        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }

        public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }

        // Nothing is drawn; there is always a pass to "activate".
        public bool SetPass(int pass) { return true; }
    }
}
