/*
 * Projects bullet-hole decals onto skinned meshes hit by a ray, keeping at most
 * m_MaximumNumberOfProjectors projectors and dropping the oldest first. RecreateDecalsMesh builds
 * the decal instance, mesh and cutter on demand, and Update calls it every frame so that any
 * missing piece is rebuilt. Each decal uses the next UV rectangle of the atlas, so consecutive
 * hits vary.
 */
using System;
using System.Collections.Generic;
using Edelweiss.DecalSystem;
using UnityEngine;

public class PLSkinnedBulletDecals : MonoBehaviour
{
	/// <summary>
	/// Wraps around after the last rectangle; with four rectangles, the index runs 0, 1, 2, 3, 0.
	/// </summary>
	private void NextUVRectangleIndex()
	{
		this.m_UVRectangleIndex++;
		if (this.m_UVRectangleIndex >= this.m_DecalsInstance.CurrentUvRectangles.Length)
		{
			this.m_UVRectangleIndex = 0;
		}
	}

	private void Start()
	{
		// If an instance already exists, the mesh and projector list are cleared and the mesh is
		// reinitialised. The loop runs at most once because Clear empties the list, and the
		// emptied mesh is then pushed to the instance.
		if (this.m_DecalsInstance != null)
		{
			while (this.m_DecalProjectors.Count > 0)
			{
				this.m_DecalsMesh.ClearAll();
				this.m_DecalProjectors.Clear();
				this.m_DecalsMesh.Initialize(this.m_DecalsInstance);
			}
			this.m_DecalsInstance.UpdateDecalsMeshes(this.m_DecalsMesh);
		}
		this.RecreateDecalsMesh();
	}

	private void RecreateDecalsMesh()
	{
		if (this.m_DecalsInstance == null)
		{
			// Old projectors belong to the previous mesh, so the list is cleared before a new
			// instance and mesh are made. The instance is kept across scene loads.
			this.m_DecalProjectors.Clear();
			this.m_DecalsInstance = UnityEngine.Object.Instantiate<DS_SkinnedDecals>(this.m_DecalsPrefab);
			UnityEngine.Object.DontDestroyOnLoad(this.m_DecalsInstance);
			this.m_DecalsMesh = new SkinnedDecalsMesh(this.m_DecalsInstance);
		}
		if (this.m_DecalsMesh == null)
		{
			this.m_DecalsMesh = new SkinnedDecalsMesh(this.m_DecalsInstance);
		}
		if (this.m_DecalsMeshCutter == null)
		{
			this.m_DecalsMeshCutter = new SkinnedDecalsMeshCutter();
		}
	}

	public void CreateDecal(Ray inRay)
	{
		RaycastHit raycastHit;
		if (!Physics.Raycast(inRay, out raycastHit, float.PositiveInfinity))
		{
			return;
		}
		// At the limit, the oldest projector is removed from both the list and the mesh before the
		// new one is added. This happens even if the hit turns out not to take a decal.
		if (this.m_DecalProjectors.Count >= this.m_MaximumNumberOfProjectors)
		{
			SkinnedDecalProjector projector = this.m_DecalProjectors[0];
			this.m_DecalProjectors.RemoveAt(0);
			this.m_DecalsMesh.RemoveProjector(projector);
		}
		// The projector is pulled back along the ray from the hit point so its volume spans the
		// surface, aligned with the ray and given a random spin about its own axis.
		Vector3 inPosition = raycastHit.point - this.m_DecalProjectorOffset * inRay.direction.normalized;
		Quaternion rotation = ProjectorRotationUtility.ProjectorRotation(inRay.direction, Vector3.up);
		Quaternion randomRotation = Quaternion.Euler(0f, UnityEngine.Random.Range(0f, 360f), 0f);
		rotation *= randomRotation;
		// Only colliders with a skinned mesh renderer and a shared mesh get a decal.
		SkinnedMeshRenderer component = raycastHit.collider.GetComponent<SkinnedMeshRenderer>();
		if (component != null)
		{
			Mesh sharedMesh = null;
			sharedMesh = component.sharedMesh;
			if (sharedMesh != null)
			{
				// The same UV rectangle index is passed for both rectangle arguments.
				SkinnedDecalProjector skinnedDecalProjector = new SkinnedDecalProjector(inPosition, rotation, this.m_DecalProjectorScale, this.m_CullingAngle, this.m_MeshOffset, this.m_UVRectangleIndex, this.m_UVRectangleIndex);
				this.m_DecalProjectors.Add(skinnedDecalProjector);
				this.m_DecalsMesh.AddProjector(skinnedDecalProjector);
				// The renderer's world-to-local and local-to-world matrices are passed as vertex
				// and back-face-normal corrections.
				Matrix4x4 vertexCorrectionMatrix = raycastHit.collider.GetComponent<Renderer>().transform.worldToLocalMatrix;
				Matrix4x4 matrixCorrectBackFaceNormals = raycastHit.collider.GetComponent<Renderer>().transform.localToWorldMatrix;
				this.m_DecalsMesh.Add(sharedMesh, component.bones, component.quality, vertexCorrectionMatrix, matrixCorrectBackFaceNormals);
				// Order matters: the mesh is added under the active projector, cut to its planes,
				// offset, and only then pushed to the instance. The UV index advances only after a
				// decal was actually built.
				this.m_DecalsMeshCutter.CutDecalsPlanes(this.m_DecalsMesh);
				this.m_DecalsMesh.OffsetActiveProjectorVertices();
				this.m_DecalsInstance.UpdateDecalsMeshes(this.m_DecalsMesh);
				this.NextUVRectangleIndex();
			}
		}
	}

	private void Update()
	{
		this.RecreateDecalsMesh();
	}

	[SerializeField]
	private DS_SkinnedDecals m_DecalsPrefab;

	private DS_SkinnedDecals m_DecalsInstance;

	private SkinnedDecalsMesh m_DecalsMesh;

	private SkinnedDecalsMeshCutter m_DecalsMeshCutter;

	[SerializeField]
	private int m_MaximumNumberOfProjectors = 10;

	private List<SkinnedDecalProjector> m_DecalProjectors = new List<SkinnedDecalProjector>();

	[SerializeField]
	private float m_MeshOffset = 0f;

	[SerializeField]
	private float m_DecalProjectorOffset = 0.5f;

	[SerializeField]
	private Vector3 m_DecalProjectorScale = new Vector3(0.2f, 2f, 0.2f);

	[SerializeField]
	private float m_CullingAngle = 80f;

	private int m_UVRectangleIndex;
}
