// Stand-in for the Edelweiss decal system's DS_SkinnedDecals: the object that shows decals on skinned meshes. Nothing is drawn.
using Edelweiss.DecalSystem;
using UnityEngine;

public class DS_SkinnedDecals : MonoBehaviour
{
    // The texture atlas regions the projectors pick from by index.
    public Rect[] CurrentUvRectangles = new Rect[0];

    // Rebuilds the shown meshes from the decals mesh; nothing is drawn.
    public void UpdateDecalsMeshes(SkinnedDecalsMesh decalsMesh)
    {
    }
}
