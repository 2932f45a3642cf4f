/*
 * Shows a ship system's damage and repair on its in-world object. Start creates a repair particle
 * system under this object, then records each material's colours as the undamaged baseline. Each
 * frame, Update works from the health fraction of MySystem. It drives smoke, sparks and repair
 * particles, sets the IsVisible proximity flag, swaps between the good and bad meshes, and darkens
 * every recorded material toward black.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class PLSystemInstance : PLMonoBehaviour
{

	private void Start()
	{
		this.whitePixel = (Texture2D)Resources.Load("whitePixel");
		this.MyMaterials = new List<Material>();
		this.MyOrigColors = new List<Color>();
		this.MyOrigSpecColors = new List<Color>();
		this.MyRepairPSObject = UnityEngine.Object.Instantiate<GameObject>(PLGlobal.Instance.SystemInstanceRepairPS);
		this.MyRepairPSObject.transform.parent = base.transform;
		this.MyRepairPSObject.transform.localPosition = Vector3.zero;
		this.MyRepairPS = this.MyRepairPSObject.GetComponent<ParticleSystem>();
		this.MyRenderer = base.GetComponent<Renderer>();
		this.MyMeshFilter = base.GetComponent<MeshFilter>();
		// This must follow the list allocations and the renderer lookup above, because
		// SetMaterials fills those lists from MyRenderer.
		this.SetMaterials();
	}
	private void SetMaterials()
	{
		this.MyMaterials.Clear();
		this.MyOrigColors.Clear();
		this.MyOrigSpecColors.Clear();
		int num = 0;
		// Renderer.materials gives this renderer its own material instances, so the later colour
		// changes affect only this object. Null slots are skipped, but MyMaterials, MyOrigColors
		// and MyOrigSpecColors stay parallel, index for index.
		foreach (Material material in this.MyRenderer.materials)
		{
			Material material2 = material;
			if (material2 != null)
			{
				this.MyRenderer.materials[num] = material2;
				this.MyMaterials.Add(material2);
				this.MyOrigColors.Add(material2.color);
				if (material2.HasProperty("_SpecColor"))
				{
					this.MyOrigSpecColors.Add(material2.GetColor("_SpecColor"));
				}
				else
				{
					// The main colour, or black if there is none, stands in when the shader has no
					// _SpecColor, keeping the three lists the same length.
					this.MyOrigSpecColors.Add(material2.HasProperty("_MainColor") ? material2.GetColor("_MainColor") : Color.black);
				}
			}
			num++;
		}
	}
	private void Update()
	{
		if (this.MyRenderer.enabled)
		{
			// Emission rises as health falls. For example, a health ratio of 0.25 gives (1 - 0.25)
			// × 30 = 22.5 particles per second, and full health gives 0.
			this.MySmokePS.emissionRate = (1f - Mathf.Clamp01(this.MySystem.Health / this.MySystem.MaxHealth)) * 30f;
			this.MySparksPS.emissionRate = (1f - Mathf.Clamp01(this.MySystem.Health / this.MySystem.MaxHealth)) * 30f;
		}
		else
		{
			this.MySmokePS.emissionRate = 0f;
			this.MySparksPS.emissionRate = 0f;
		}
		if (this.MyRenderer.enabled)
		{
			// Repair particles show only within 0.2 s of LastRepairActiveTime and while health is
			// under 99%. They stop once the system is nearly full or no new repair time has been
			// stamped.
			if (Time.time - this.LastRepairActiveTime < 0.2f && this.MySystem.GetHealthRatio() < 0.99f)
			{
				this.MyRepairPS.emissionRate = 10f;
			}
			else
			{
				this.MyRepairPS.emissionRate = 0f;
			}
		}
		else
		{
			this.MyRepairPS.emissionRate = 0f;
		}
		if (PLNetworkManager.Instance != null && PLNetworkManager.Instance.MyLocalPawn != null && PLCameraSystem.Instance.GetModeString() == "LocalPawn")
		{
			// IsVisible is true only in the "LocalPawn" camera mode and when the local pawn's
			// camera is within 5 units of this object.
			this.IsVisible = (this._transform.position - PLNetworkManager.Instance.MyLocalPawn.PawnCamera.transform.position).magnitude < 5f;
		}
		else
		{
			this.IsVisible = false;
		}
		if (this.GoodMesh != null && this.BadMesh != null)
		{
			// The bad mesh is used at or below half health, and only when both meshes are
			// assigned.
			if (Mathf.Clamp01(this.MySystem.Health / this.MySystem.MaxHealth) <= 0.5f)
			{
				this.MyMeshFilter.mesh = this.BadMesh;
			}
			else
			{
				this.MyMeshFilter.mesh = this.GoodMesh;
			}
		}
		this.UpdateActiveMeshRenderer(false);
	}

	private void UpdateActiveMeshRenderer(bool forceImmediate = false)
	{
		for (int i = 0; i < this.MyMaterials.Count; i++)
		{
			Material material = this.MyMaterials[i];
			Color a = this.MyOrigColors[i];
			Color b = this.MyOrigSpecColors[i];
			float num = Mathf.Clamp01(this.MySystem.Health / this.MySystem.MaxHealth);
			num = 1f - num;
			// Health 0.4 gives num 0.6, so the colour sits 60% of the way from the original toward
			// black, with alpha kept.
			material.color = Color.Lerp(a, PLInGameUI.FromAlpha(Color.black, a.a), num);
			if (material.HasProperty("_SpecColor"))
			{
				// The spec or main colour darkens by at most 90%, so even at zero health it keeps
				// a tenth of its original tint.
				material.SetColor("_SpecColor", Color.Lerp(b, PLInGameUI.FromAlpha(Color.black, b.a), Mathf.Clamp(num, 0f, 0.9f)));
			}
			else
			{
				material.SetColor("_MainColor", Color.Lerp(b, PLInGameUI.FromAlpha(Color.black, b.a), Mathf.Clamp(num, 0f, 0.9f)));
			}
		}
	}
	public PLMainSystem MySystem;
	public GameObject MyUIPoint;
	public ParticleSystem MySmokePS;
	public ParticleSystem MySparksPS;
	public Mesh GoodMesh;
	public Mesh BadMesh;
	private MeshFilter MyMeshFilter;
	public Renderer MyRenderer;
	private Texture2D whitePixel;
	public bool IsVisible;
	private List<Material> MyMaterials;
	private List<Color> MyOrigColors;
	private List<Color> MyOrigSpecColors;
	private GameObject MyRepairPSObject;
	private ParticleSystem MyRepairPS;
	/// <summary>
	/// Update compares this with Time.time to decide whether repair particles emit.
	/// </summary>
	public float LastRepairActiveTime;
	public Transform FireSpawnLoc;
}
