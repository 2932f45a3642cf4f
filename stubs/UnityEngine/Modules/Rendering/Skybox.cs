// Stand-in for Unity's UnityEngine.Skybox: the skybox material kept as state; draws nothing.
namespace UnityEngine
{
    public sealed class Skybox : Behaviour
    {
        public Material material { get; set; }
    }
}
