// Stand-in for the Edelweiss decal system's DS_Decals: the object that shows a set of decals meshes. Nothing is drawn.
using Edelweiss.DecalSystem;
using UnityEngine;

public class DS_Decals : MonoBehaviour
{
    // The texture atlas regions the projectors pick from by index.
    public Rect[] CurrentUvRectangles = new Rect[0];

    public Transform CachedTransform => transform;

    // Rebuilds the shown meshes from the decals mesh; nothing is drawn.
    public void UpdateDecalsMeshes(DecalsMesh decalsMesh)
    {
    }
}
