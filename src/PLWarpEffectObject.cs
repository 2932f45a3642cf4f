/*
 * Plays a one-shot warp streak. Once the filter is empty, it loads MainMeshData with a copy of
 * MeshMaterial per submesh, then slides and stretches MainMesh along local Z over MaxLifetime
 * seconds before destroying itself.
 */
using UnityEngine;

public class PLWarpEffectObject : MonoBehaviour
{
	public Mesh MainMeshData;
	public Material MeshMaterial;
	public Transform MainMesh;
	public bool WarpInEffect = true;

	public float MaxLifetime = 1.0f;
	private float Lifetime;
	private MeshRenderer MainMeshRenderer;
	private MeshFilter MainMeshFilter;

	private void Start()
	{
		MainMeshRenderer = MainMesh.GetComponent<MeshRenderer>();
		MainMeshFilter = MainMesh.GetComponent<MeshFilter>();
	}

	private void Update()
	{
		if (MainMeshData != null)
		{
			// Runs only while the filter has no usable mesh, so later frames skip this block.
			if (MainMeshFilter.mesh == null || MainMeshFilter.mesh.triangles.Length == 0)
			{
				MainMeshFilter.mesh = MainMeshData;

				Material[] materialsNew = new Material[MainMeshFilter.mesh.subMeshCount];
				for (int n = 0; n < MainMeshFilter.mesh.subMeshCount; n++)
				{
					materialsNew[n] = new Material(MeshMaterial);
				}
				MainMeshRenderer.materials = materialsNew;
				for (int n = 0; n < MainMeshRenderer.materials.Length; n++)
				{
				}
				MainMeshRenderer.enabled = true;
			}
		}

		Lifetime += Time.deltaTime;
		float lifetimePercent = Mathf.Clamp01(Lifetime / MaxLifetime);

		if (lifetimePercent >= 1.0f)
		{
			GameObject.Destroy(gameObject);
		}
		else
		{
			// For warp-out at half life (p² = 0.25), z is 10000 and Z scale is 13.5. Warp-in
			// starts at z -40000 with scale 51 and moves toward 0 and 1.
			if (WarpInEffect == false)
			{
				MainMesh.localPosition = new Vector3(0, 0, Mathf.Pow(lifetimePercent, 2) * 40000);
				MainMesh.localScale = Vector3.one + new Vector3(0, 0, Mathf.Pow(lifetimePercent, 2) * 50);
			}
			else
			{
				MainMesh.localPosition = new Vector3(0, 0, (1.0f - Mathf.Pow(lifetimePercent, 2)) * -40000);
				MainMesh.localScale = Vector3.one + new Vector3(0, 0, (1.0f - Mathf.Pow(lifetimePercent, 2)) * 50);
			}
		}
	}
}
