// Stand-in for Unity's UnityEngine.ProceduralMaterial: keeps procedural inputs as state; generates no textures.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ProceduralMaterial : Material
    {
        private readonly Dictionary<string, float> proceduralFloats = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> proceduralColors = new Dictionary<string, Color>();

        public ProceduralMaterial(Material source) : base(source) { }

        // Instantiate of a procedural material: a copy with its own property tables and inputs.
        internal override Object CloneAsset()
        {
            ProceduralMaterial copy = new ProceduralMaterial(this);
            foreach (var kv in proceduralFloats) copy.proceduralFloats[kv.Key] = kv.Value;
            foreach (var kv in proceduralColors) copy.proceduralColors[kv.Key] = kv.Value;
            return copy;
        }

        // An input exists once it holds a value (set by the game or the host).
        public bool HasProceduralProperty(string inputName)
        {
            return proceduralFloats.ContainsKey(inputName) || proceduralColors.ContainsKey(inputName);
        }

        public float GetProceduralFloat(string inputName)
        {
            float f;
            return proceduralFloats.TryGetValue(inputName, out f) ? f : 0f;
        }

        public void SetProceduralFloat(string inputName, float value) { proceduralFloats[inputName] = value; }

        public Color GetProceduralColor(string inputName)
        {
            Color c;
            return proceduralColors.TryGetValue(inputName, out c) ? c : default(Color);
        }

        public void SetProceduralColor(string inputName, Color value) { proceduralColors[inputName] = value; }

        // No textures are generated.
        public void RebuildTextures() { }
    }
}
