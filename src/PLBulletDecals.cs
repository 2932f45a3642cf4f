/*
 * Keeps bullet-hole decals in one decal instance that persists across scenes, with at most
 * m_MaximumNumberOfProjectors of them. CreateDecal raycasts, drops the oldest projector when full,
 * and adds a projector with a random spin. It then feeds the hit terrain or mesh into the decal
 * mesh, cuts and offsets it, pushes it to the instance and moves to the next UV rectangle.
 * RecreateDecalsMesh creates any missing instance, mesh or cutter and runs on Start and on every
 * Update, which also refreshes the world-to-decals matrix.
 */
using System.Collections.Generic;
using Edelweiss.DecalSystem;
using UnityEngine;

public class PLBulletDecals : MonoBehaviour
{
	[SerializeField]
	private DS_Decals m_DecalsPrefab;

	private DS_Decals m_DecalsInstance;

	private Matrix4x4 m_WorldToDecalsMatrix;

	private DecalsMesh m_DecalsMesh;

	private DecalsMeshCutter m_DecalsMeshCutter;

	[SerializeField]
	private float m_MeshOffset;

	private int m_UVRectangleIndex;

	/// <summary>
	/// Oldest projector at index 0, so eviction is first in, first out.
	/// </summary>
	private List<DecalProjector> m_DecalProjectors = new List<DecalProjector>();

	[SerializeField]
	private int m_MaximumNumberOfProjectors = 50;

	[SerializeField]
	private float m_DecalProjectorOffset = 0.5f;

	[SerializeField]
	private Vector3 m_DecalProjectorScale = new Vector3(0.2f, 2f, 0.2f);

	[SerializeField]
	private float m_CullingAngle = 80f;

	/// <summary>
	/// Cycles through the UV rectangles: with 4 of them, index 3 wraps to 0.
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
		if (this.m_DecalsInstance != null)
		{
			// Clear empties the list, so this loop body runs at most once.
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
			this.m_DecalsInstance = UnityEngine.Object.Instantiate<DS_Decals>(this.m_DecalsPrefab);
			UnityEngine.Object.DontDestroyOnLoad(this.m_DecalsInstance);
		}
		if (this.m_DecalsMesh == null)
		{
			this.m_DecalsMesh = new DecalsMesh(this.m_DecalsInstance);
		}
		if (this.m_DecalsMeshCutter == null)
		{
			this.m_DecalsMeshCutter = new DecalsMeshCutter();
		}
		// Refreshed on every call so terrain decals follow the instance's current transform.
		this.m_WorldToDecalsMatrix = this.m_DecalsInstance.CachedTransform.worldToLocalMatrix;
	}

	public void CreateDecal(Ray inRay)
	{
		RaycastHit raycastHit;
		// A ray that hits nothing adds no decal.
		if (Physics.Raycast(inRay, out raycastHit, float.PositiveInfinity))
		{
			// Evicting before adding keeps the count at the maximum or below, for example 50 stays
			// at 50.
			if (this.m_DecalProjectors.Count >= this.m_MaximumNumberOfProjectors)
			{
				DecalProjector item = this.m_DecalProjectors[0];
				this.m_DecalProjectors.RemoveAt(0);
				this.m_DecalsMesh.RemoveProjector(item);
			}
			// The projector sits m_DecalProjectorOffset (0.5 by default) back along the ray from
			// the hit point.
			Vector3 point = raycastHit.point - this.m_DecalProjectorOffset * inRay.direction;
			Quaternion quaternion = ProjectorRotationUtility.ProjectorRotation(inRay.direction, Vector3.up);
			// A random spin about the vertical axis keeps repeated holes from looking identical.
			Quaternion quaternion2 = Quaternion.Euler(0f, UnityEngine.Random.Range(0f, 360f), 0f);
			quaternion *= quaternion2;
			TerrainCollider terrainCollider = raycastHit.collider as TerrainCollider;
			if (terrainCollider != null)
			{
				Terrain component = terrainCollider.GetComponent<Terrain>();
				if (component != null)
				{
					DecalProjector decalProjector = new DecalProjector(point, quaternion, this.m_DecalProjectorScale, this.m_CullingAngle, this.m_MeshOffset, this.m_UVRectangleIndex, this.m_UVRectangleIndex);
					this.m_DecalProjectors.Add(decalProjector);
					this.m_DecalsMesh.AddProjector(decalProjector);
					// Terrain geometry is placed using the decal space matrix combined with the
					// terrain's position.
					Matrix4x4 worldToDecalsMatrix = this.m_WorldToDecalsMatrix * Matrix4x4.TRS(component.transform.position, Quaternion.identity, Vector3.one);
					this.m_DecalsMesh.Add(component, worldToDecalsMatrix);
					this.m_DecalsMeshCutter.CutDecalsPlanes(this.m_DecalsMesh);
					this.m_DecalsMesh.OffsetActiveProjectorVertices();
					this.m_DecalsInstance.UpdateDecalsMeshes(this.m_DecalsMesh);
					this.NextUVRectangleIndex();
				}
				else
				{
					Debug.LogError("Terrain is null!");
				}
			}
			else
			{
				// The mesh collider's mesh is preferred over the mesh filter's. A Renderer is
				// required for the transforms; without one no decal is made and the UV index stays
				// the same.
				MeshCollider component2 = raycastHit.collider.GetComponent<MeshCollider>();
				MeshFilter component3 = raycastHit.collider.GetComponent<MeshFilter>();
				if (component2 != null || component3 != null)
				{
					Mesh mesh = null;
					if (component2 != null)
					{
						mesh = component2.sharedMesh;
					}
					else if (component3 != null)
					{
						mesh = component3.sharedMesh;
					}
					if (mesh !=  null && raycastHit.collider.GetComponent<Renderer>() != null)
					{
						DecalProjector decalProjector2 = new DecalProjector(point, quaternion, this.m_DecalProjectorScale, this.m_CullingAngle, this.m_MeshOffset, this.m_UVRectangleIndex, this.m_UVRectangleIndex);
						this.m_DecalProjectors.Add(decalProjector2);
						this.m_DecalsMesh.AddProjector(decalProjector2);
						Matrix4x4 worldToLocalMatrix = raycastHit.collider.GetComponent<Renderer>().transform.worldToLocalMatrix;
						Matrix4x4 localToWorldMatrix = raycastHit.collider.GetComponent<Renderer>().transform.localToWorldMatrix;
						this.m_DecalsMesh.Add(mesh, worldToLocalMatrix, localToWorldMatrix);
						this.m_DecalsMeshCutter.CutDecalsPlanes(this.m_DecalsMesh);
						this.m_DecalsMesh.OffsetActiveProjectorVertices();
						this.m_DecalsInstance.UpdateDecalsMeshes(this.m_DecalsMesh);
						this.NextUVRectangleIndex();
					}
				}
			}
		}
	}

	private void Update()
	{
		this.RecreateDecalsMesh();
	}
}
