// Stand-in for the Edelweiss decal system's DecalsMesh and SkinnedDecalsMesh: the decals geometry being built.
// The projectors are kept; no geometry is made, since nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Edelweiss.DecalSystem
{
    public abstract class GenericDecalsMesh<TProjector> where TProjector : DecalProjector
    {
        private readonly List<TProjector> projectors = new List<TProjector>();

        public void AddProjector(TProjector projector)
        {
            projectors.Add(projector);
        }

        public void RemoveProjector(TProjector projector)
        {
            projectors.Remove(projector);
        }

        public void ClearAll()
        {
            projectors.Clear();
        }

        // Pushes the active projector's vertices off the surface by its mesh offset; there are no vertices.
        public void OffsetActiveProjectorVertices()
        {
        }
    }

    public class DecalsMesh : GenericDecalsMesh<DecalProjector>
    {
        public DecalsMesh(DS_Decals decals)
        {
        }

        // Starts over for the given decals object.
        public void Initialize(DS_Decals decals)
        {
            ClearAll();
        }

        // Adds the part of a terrain or mesh under the active projector; no geometry is made.
        public void Add(Terrain terrain, Matrix4x4 worldToTerrainMatrix)
        {
        }

        public void Add(Mesh mesh, Matrix4x4 worldToMeshMatrix, Matrix4x4 meshToWorldMatrix)
        {
        }
    }

    public class SkinnedDecalsMesh : GenericDecalsMesh<SkinnedDecalProjector>
    {
        public SkinnedDecalsMesh(DS_SkinnedDecals decals)
        {
        }

        // Starts over for the given decals object.
        public void Initialize(DS_SkinnedDecals decals)
        {
            ClearAll();
        }

        // Adds the part of a skinned mesh under the active projector; no geometry is made.
        public void Add(Mesh mesh, Transform[] bones, SkinQuality skinQuality, Matrix4x4 worldToMeshMatrix, Matrix4x4 meshToWorldMatrix)
        {
        }
    }
}
