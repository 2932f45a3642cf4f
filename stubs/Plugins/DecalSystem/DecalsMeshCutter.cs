// Stand-in for the Edelweiss decal system's DecalsMeshCutter and SkinnedDecalsMeshCutter: clip decal geometry to the projector volume.
// There is no geometry to clip.
namespace Edelweiss.DecalSystem
{
    public class DecalsMeshCutter
    {
        public void CutDecalsPlanes(DecalsMesh decalsMesh)
        {
        }
    }

    public class SkinnedDecalsMeshCutter
    {
        public void CutDecalsPlanes(SkinnedDecalsMesh decalsMesh)
        {
        }
    }
}
