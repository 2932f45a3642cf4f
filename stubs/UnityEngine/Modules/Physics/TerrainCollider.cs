// Stand-in for Unity's UnityEngine.TerrainCollider: a collider handle for a Terrain; no collisions are simulated.
namespace UnityEngine
{
    public class TerrainCollider : Collider
    {
    }
}
