/*
 * Renders custom pawn thumbnails into pooled RenderTextures, one thumbnail per frame, using a
 * dedicated camera. Callers get a PLCustomPawn_ThumbnailInfo from RequestThumbnail, which reuses
 * an existing entry when the meshes and materials match by reference. Each Update releases
 * textures of entries unseen for over 250 frames and gives textures to the rest. It then picks the
 * entry with the oldest LastRenderedFrame, favouring recently visible ones, and QueueRendering
 * draws its meshes into that texture. OnPostRender marks the entry ready once the camera has
 * rendered into its texture for more than one frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PLCustomPawn_ThumbnailRenderer : MonoBehaviour
{
	public Camera MyCamera;

	/// <summary>
	/// Textures move between these two pools; released textures go back to Available for reuse by
	/// GetRenderTexture.
	/// </summary>
	public List<RenderTexture> RenderTexturePool_InUse = new List<RenderTexture>();

	public List<RenderTexture> RenderTexturePool_Available = new List<RenderTexture>();
	
	private const int CustomPawnThumbnailLayer = 6;
	
	private int framesRendered = 0;
	
	private List<PLCustomPawn_ThumbnailInfo> MyThumbnailInfos = new List<PLCustomPawn_ThumbnailInfo>();

	private PLCustomPawn_ThumbnailInfo CurrentRenderingThumbnailInfo;

	private class ThumbnailTexture
	{
		public Texture2D Texture;
		
		public List<PLCustomPawn_ThumbnailInfo> MyThumbnails = new List<PLCustomPawn_ThumbnailInfo>();
	}


	private void Start()
	{
		// The camera sees only the thumbnail layer, which is the layer Graphics.DrawMesh uses
		// below.
		MyCamera.cullingMask = 1 << CustomPawnThumbnailLayer;
    }

	private void QueueRendering()
	{
		if (CurrentRenderingThumbnailInfo != null)
		{
			if (MyCamera.targetTexture != CurrentRenderingThumbnailInfo.Texture)
			{
				MyCamera.targetTexture = CurrentRenderingThumbnailInfo.Texture;
				this.framesRendered = 0; //this fixes the thumbnail showing a different mesh at first after the underlying mesh is changed
			}
			// A default Bounds starts at the origin with zero size, so encapsulating grows it from
			// the origin and the origin always stays inside.
			Bounds bounds = new Bounds();
			for (int i = 0; i < CurrentRenderingThumbnailInfo.Meshes.Length; i++)
			{
				if (CurrentRenderingThumbnailInfo.UseBounds[i])
				{
					bounds.Encapsulate(CurrentRenderingThumbnailInfo.Meshes[i].bounds);
				}
			}
			Vector3 offset = Vector3.forward - bounds.center;
			// Moves the combined center to one unit in front of the camera, pushed back by at
			// least the bounds' diagonal. For center (0,1,0) and size (0.6,2,0.4), the offset goes
			// from (0,−1,1) to z = 2.12.
			offset.z = Mathf.Max(offset.z, bounds.size.magnitude);
			for (int i = 0; i < CurrentRenderingThumbnailInfo.Meshes.Length; i++)
			{
				for (int j = 0; j < CurrentRenderingThumbnailInfo.Materials[i].Length; j++)
				{
					if (CurrentRenderingThumbnailInfo.Materials[i][j].shader.name == "Custom/CustomLightingShader" || CurrentRenderingThumbnailInfo.Materials[i][j].shader.name == "Custom/CustomLighting_Face")
                    {
						// Switches the two custom lighting shaders to their unlit variant on the
						// material itself, so the change persists on that material after the
						// thumbnail is drawn.
						if (!CurrentRenderingThumbnailInfo.Materials[i][j].IsKeywordEnabled("LIGHTING_OFF"))
                        {
							CurrentRenderingThumbnailInfo.Materials[i][j].DisableKeyword("LIGHTING_ON");
							CurrentRenderingThumbnailInfo.Materials[i][j].EnableKeyword("LIGHTING_OFF");
                        }
                    }
					// Draws each submesh j with its own material, only on the thumbnail layer and
					// for this camera. Each is turned to −170° yaw and lowered slightly.
					Graphics.DrawMesh(CurrentRenderingThumbnailInfo.Meshes[i], MyCamera.transform.TransformPoint(offset) + CurrentRenderingThumbnailInfo.MeshOffsets[i] - Vector3.up * 0.035f, Quaternion.Euler(0f, -170f, 0f), CurrentRenderingThumbnailInfo.Materials[i][j], CustomPawnThumbnailLayer, MyCamera, j);
				}
			}
		} else {
			MyCamera.targetTexture = null;
		}
	}

	private void OnPostRender()
    {
		this.framesRendered++;
		if (MyCamera.enabled)
        {
			// Requiring more than one post-render after the target texture changes means the first
			// render into a freshly assigned texture never counts as ready.
			if (this.framesRendered > 1 && CurrentRenderingThumbnailInfo != null && CurrentRenderingThumbnailInfo.Texture != null)
			{
				if (CurrentRenderingThumbnailInfo.Texture.IsCreated() && this.MyCamera.targetTexture == CurrentRenderingThumbnailInfo.Texture)
				{
					CurrentRenderingThumbnailInfo.ReadyToShow = true;
					CurrentRenderingThumbnailInfo.ForceRedraw = false;
					CurrentRenderingThumbnailInfo.LastRenderedFrame = Time.frameCount;
				}
			}
        }
    }

	/// <summary>
	/// Removes the entry entirely, whereas ReleaseThumbnailTexture keeps it registered so Update
	/// can assign a new texture later.
	/// </summary>
	public void ReleaseThumbnail(PLCustomPawn_ThumbnailInfo info)
    {
		if (info == null)
			return;

		ReleaseThumbnailTexture(info);
		
		MyThumbnailInfos.Remove(info);

	}


    public void ReleaseThumbnailTexture(PLCustomPawn_ThumbnailInfo info)
	{
		if (info == null)
			return;
		
		if (info.Texture != null)
		{
			RenderTexturePool_InUse.Remove(info.Texture);
			RenderTexturePool_Available.Add(info.Texture);
			info.Texture = null;
		}
	}

	/// <summary>
	/// Offsets, bounds flags and the request frame are refreshed even for a reused entry. Passing
	/// forceRedraw as false leaves an existing ForceRedraw flag untouched. For a reused entry,
	/// inSize is ignored and the stored size is kept.
	/// </summary>
	public PLCustomPawn_ThumbnailInfo RequestThumbnail(int inSize, Mesh[] meshes, Material[][] materials, Vector3[] meshOffsets, bool[] useBounds, bool forceRedraw = true)
    {
		PLCustomPawn_ThumbnailInfo info = GetInfoForMeshesAndMaterials(meshes, materials);

		if (info == null)
        {
			info = new PLCustomPawn_ThumbnailInfo();
			info.ReadyToShow = false;
			info.Meshes = meshes;
			info.Materials = materials;
			info.Size = inSize;
			MyThumbnailInfos.Add(info);
        }
		info.MeshOffsets = meshOffsets;
		info.UseBounds = useBounds;
		info.LastRequestedFrame = Time.frameCount;
		if (forceRedraw)
        {
			info.ForceRedraw = true;
        }

		return info;
	}

	private PLCustomPawn_ThumbnailInfo GetInfoForMeshesAndMaterials(Mesh[] meshes, Material[][] materials)
    {
		foreach (PLCustomPawn_ThumbnailInfo info in MyThumbnailInfos)
        {
			// Matching uses reference equality of each mesh and material, so different instances
			// with identical content create separate entries.
			if (info != null && info.Meshes.Length == meshes.Length && info.Materials.Length == materials.Length)
            {
				bool bInfoIncorrect = false;
				for (int i = 0; i < info.Meshes.Length; i++)
                {
					if (info.Meshes[i] != meshes[i])
                    {
						bInfoIncorrect = true;
						break;
                    }
                }
				if (info.Materials.Length != materials.Length)
                {
					bInfoIncorrect = true;
                }
                else
                {
					for (int i = 0; i < info.Materials.Length; i++)
					{
						if (info.Materials[i].Length != materials[i].Length)
						{
							bInfoIncorrect = true;
							break;
						}
						for (int j = 0; j < info.Materials[i].Length; j++)
						{
							if (info.Materials[i][j] != materials[i][j])
							{
								bInfoIncorrect = true;
								break;
							}
						}
					}
                }

                if (!bInfoIncorrect)
                {
					return info;
                }
			}
		}

		return null;
	}

	public void ResetAllThumbnails()
    {
		foreach (PLCustomPawn_ThumbnailInfo info in MyThumbnailInfos)
        {
			if (info != null)
			{
				// Textures return to the pool and entries stay registered, so visible ones get a
				// new texture and render again on later Updates.
				ReleaseThumbnailTexture(info);
				info.ReadyToShow = false;
			}
		}
    }

	private void Update()
	{
		this.CurrentRenderingThumbnailInfo = null;
		int lastFrameRendered = int.MaxValue;
		PLCustomPawn_ThumbnailInfo prospectiveInfo = null;
		foreach (PLCustomPawn_ThumbnailInfo info in this.MyThumbnailInfos)
		{
			if (info != null)
            {
				// Entries not marked visible for over 250 frames lose their texture. Entries
				// within that window get one from the pool if they lack it.
				if ((Time.frameCount - (long)info.LastIsVisibleFrame) > 250)
				{
					if (info.Texture != null)
					{
						ReleaseThumbnailTexture(info);
					}
				}
				else if (info.Texture == null)
				{
					info.Texture = GetRenderTexture(info.Size, info.Size, 16);
				}
				if (info.Texture != null)
				{
					if (info.Texture.IsCreated())
					{
						int framesDelay = info.LastRenderedFrame;

						// Subtracting 10000 from entries visible within the last 80 frames makes
						// them win over unseen ones. For example, a visible entry last rendered at
						// frame 500 scores −9500 and beats an unseen one rendered at frame 100.
						// The MinValue guard stops the subtraction from overflowing.
						if ((Time.frameCount - (long)info.LastIsVisibleFrame) < 80 && framesDelay > int.MinValue + 10000)
						{
							framesDelay -= 10000;
						}
						if (framesDelay < lastFrameRendered)
						{
							lastFrameRendered = framesDelay;
							prospectiveInfo = info;
						}
					}
				}
			}
		}
		CurrentRenderingThumbnailInfo = prospectiveInfo;
		// The camera is disabled when no entry has a created texture, and QueueRendering then
		// clears its target.
		MyCamera.enabled = (CurrentRenderingThumbnailInfo != null);
		this.QueueRendering();

	}

    private RenderTexture GetRenderTexture(int SizeX, int SizeY, int Depth)
    {
        RenderTexture renderTexture = null;
		foreach (RenderTexture texture in RenderTexturePool_Available)
		{
			// Reuses only a pooled texture of the exact width, height and depth; otherwise it
			// creates a new one and adds it to the in-use pool.
			if (texture != null && texture.width == SizeX && texture.height == SizeY && texture.depth == Depth)
			{
				renderTexture = texture;
				break;
			}
		}
		if (renderTexture != null)
		{
			RenderTexturePool_Available.Remove(renderTexture);
			RenderTexturePool_InUse.Add(renderTexture);
		} else {
			renderTexture = new RenderTexture(SizeX, SizeY, Depth);
			renderTexture.Create();
			RenderTexturePool_InUse.Add(renderTexture);
		}

        return renderTexture;
	}
}
