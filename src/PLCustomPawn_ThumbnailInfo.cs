/*
 * Holds the state for one rendered thumbnail: meshes with per-mesh materials, offsets and bounds
 * flags, the target texture, and frame counters that start at int.MinValue.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class PLCustomPawn_ThumbnailInfo
{
    public Mesh[] Meshes;
    public Material[][] Materials;

    public Vector3[] MeshOffsets;

    public bool[] UseBounds;

    public int Size;

    public bool ReadyToShow;

    public bool ForceRedraw;

    public Rect TextureRect;

    public RenderTexture Texture;

    public int LastRequestedFrame = int.MinValue;

    public int LastRenderedFrame = int.MinValue;

    public int LastIsVisibleFrame = int.MinValue;
}
