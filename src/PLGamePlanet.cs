/*
 * Planet level built on the ship game. InitAtHubID seeds a generator from the galaxy seed plus the
 * hub ID, picks day or night, moves this game to a tagged spawn point, generates random child
 * items and starts two coroutines. Update shows the planet surface and lights while the viewed
 * pawn's player is on the planet and hides them otherwise, always keeping the space root in the
 * opposite state. While in space, an exterior planet model is held at a fixed offset in front of
 * the main camera, scaled by sector and turned toward the camera. A coroutine keeps reassigning
 * render layers of planet objects by camera distance.
 */
using System.Collections;
using UnityEngine;

public class PLGamePlanet : PLGameShip
{
	public GameObject[] SpawnPoints;

	public PLPathNetwork PlanetPathNetwork;

	public GameObject PlanetRoot;

	public GameObject SpaceRoot;

	public GameObject ExteriorPlanet;

	public GameObject ExteriorPlanetAtmo;

	public Renderer ExteriorPlanetRenderer;

	public Material PlanetSkyboxMaterial_Day;

	public Material PlanetSkyboxMaterial_Night;

	public Color Day_SurfaceAmbientColor;

	public Color Night_SurfaceAmbientColor;

	public bool IsNighttime;

	[HideInInspector]
	public bool PlanetSurfaceVisible;

	[HideInInspector]
	public bool PlanetLightsVisible;

	public bool RandomDayNightCycle;

	/// <summary>
	/// Random X and Y offset, each within ±600, chosen per hub in InitAtHubID so the exterior
	/// planet's spot repeats for the same seed and hub.
	/// </summary>
	private Vector3 planetPosOffset;

	protected bool m_UsePlanetFarLayer;

	private PLTeleportationLocationInstance MyTLI;

	public bool UsePlanetFarLayer
	{
		get
		{
			return this.m_UsePlanetFarLayer;
		}
		set
		{
			this.m_UsePlanetFarLayer = value;
		}
	}

	protected override void Start()
	{
		base.Start();
		this.MyTLI = base.GetComponent<PLTeleportationLocationInstance>();
		if (this.MyTLI != null)
		{
			this.MyTLI.SubHubID = 9001;
		}
		if (this.ExteriorPlanet != null)
		{
			this.ExteriorPlanetRenderer = this.ExteriorPlanet.GetComponent<Renderer>();
		}
	}

	public override void InitAtHubID(int inHubID)
	{
		base.InitAtHubID(inHubID);
		this.PlanetRoot.SetActive(true);
		this.SetPlanetSurfaceVisibility(true, false);
		// Seeding with GalaxySeed + hub ID makes day or night, the planet offset and every random
		// child item repeat for the same galaxy and hub, provided the draws keep this order.
		PLRand rand = new PLRand(PLServer.Instance.GalaxySeed + inHubID);
		if (this.RandomDayNightCycle)
		{
			// Night is chosen when the first draw exceeds the second; with the random cycle off,
			// the inspector value of IsNighttime is kept.
			this.IsNighttime = (rand.Next() > rand.Next());
		}
		// This runs after IsNighttime is decided because LightShouldBeEnabled reads it. It does
		// nothing if PlanetLightsVisible is already true.
		this.SetPlanetLightsVisibility(true);
		this.planetPosOffset = new Vector3((rand.NextFloat() - 0.5f) * 1200f, (rand.NextFloat() - 0.5f) * 1200f, 0f);
		PLRandomChildItem[] randomChildItems = this.PlanetRoot.GetComponentsInChildren<PLRandomChildItem>();
		for (int i = 0; i < randomChildItems.Length; i++)
		{
		    // Only items tagged RCI are generated, each from its own draw of the shared generator,
		    // so adding or removing one shifts the seeds of the items after it.
		    if (randomChildItems[i].gameObject.CompareTag("RCI")) randomChildItems[i].GenerateFromSeed(rand.Next());
		}
		Transform[] planetTransforms = this.PlanetRoot.GetComponentsInChildren<Transform>(true);
		foreach (Transform transform in planetTransforms)
		{
			// Every active spawn point moves this game's transform, so the last one found wins.
			// Day and night lights are toggled here by IsNighttime, including inactive ones,
			// because this search includes inactive children.
			if (transform.gameObject.activeInHierarchy && transform.gameObject.CompareTag("PlanetSpawnPoint"))
			{
				base.transform.position = transform.position;
				base.transform.rotation = transform.rotation;
			}
			else if (transform.gameObject.CompareTag("PlanetDayLight"))
			{
				transform.gameObject.SetActive(!this.IsNighttime);
			}
			else if (transform.gameObject.CompareTag("PlanetNightLight"))
			{
				transform.gameObject.SetActive(this.IsNighttime);
			}
		}
		if (this.PlanetRoot.GetComponent<PLPathNetwork>() != null)
		{
			this.PlanetRoot.GetComponent<PLPathNetwork>().BuildIfNecessary();
		}
		base.StartCoroutine(this.UpdatePlanetObjectsLayers());
		base.StartCoroutine(this.LatePlanetRootEnable());
	}

	private IEnumerator LatePlanetRootEnable()
	{
		// After a frame end, one second and another frame end, every PLPlanetRoot is enabled; only
		// active ones are found, since this children search excludes inactive objects.
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(1f);
		yield return new WaitForEndOfFrame();
		PLPlanetRoot[] planetRoots = this.PlanetRoot.GetComponentsInChildren<PLPlanetRoot>();
		for (int i = 0; i < planetRoots.Length; i++)
		{
			planetRoots[i].Enabled = true;
		}
		yield break;
	}

	private IEnumerator UpdatePlanetObjectsLayers()
	{
		// Runs for the whole play session. Inside a sorting pass it yields after every fifth
		// transform and stalls while the local player is off the planet, so one pass can span many
		// frames and transforms may be destroyed meanwhile, hence the null check.
		int numTransformsProcessed = 0;
		while (Application.isPlaying)
		{
			yield return new WaitForEndOfFrame();
			if (PLEncounterManager.Instance.GetCPEI() != null && PLEncounterManager.Instance.GetCPEI().ShouldSortPlanetLayers())
			{
				Transform[] planetTransforms = this.PlanetRoot.GetComponentsInChildren<Transform>(false);
				foreach (Transform transform in planetTransforms)
				{
					if (transform != null)
					{
						numTransformsProcessed++;
						// Objects tagged sand or PlanetIgnoreCameraSorting, and those on layer 8
						// or 14, keep their layer. With the far layer on, objects within 180 units
						// of the camera (32400 is 180 squared) go to layer 10 and farther ones to
						// layer 31. Example: at 200 units the squared distance is 40000, so the
						// object goes to 31.
						if (transform.tag != "sand" && transform.tag != "PlanetIgnoreCameraSorting" && transform.gameObject.layer != 8 && transform.gameObject.layer != 14)
						{
							if (this.UsePlanetFarLayer)
							{
								float sqrDistance = (transform.position - PLCameraSystem.GetACamera().transform.position).sqrMagnitude;
								if (sqrDistance < 32400f)
								{
									transform.gameObject.layer = 10;
								}
								else
								{
									transform.gameObject.layer = 31;
								}
							}
							else
							{
								transform.gameObject.layer = 10;
							}
						}
						if (numTransformsProcessed % 5 == 0)
						{
							yield return new WaitForEndOfFrame();
						}
						while (PLNetworkManager.Instance.LocalPlayer != null && !PLNetworkManager.Instance.LocalPlayer.OnPlanet)
						{
							yield return new WaitForEndOfFrame();
						}
					}
				}
			}
		}
		yield break;
	}

	private bool LightShouldBeEnabled(Light inLight)
	{
		// Day lights follow !IsNighttime, night lights follow IsNighttime, and any other light is
		// always allowed.
		if (inLight.gameObject.CompareTag("PlanetDayLight"))
		{
			return !this.IsNighttime;
		}
		return !inLight.gameObject.CompareTag("PlanetNightLight") || this.IsNighttime;
	}

	public void SetPlanetLightsVisibility(bool inShowLights)
	{
		// Does nothing when the state is unchanged, so Update can call it every frame. Lights in
		// the local player's current interior may stay on while planet lights are hidden, but only
		// if LightShouldBeEnabled allows them.
		if (this.PlanetLightsVisible != inShowLights)
		{
			this.PlanetLightsVisible = inShowLights;
			Light[] planetLights = this.PlanetRoot.GetComponentsInChildren<UnityEngine.Light>(true);
			foreach (Light light in planetLights)
			{
				bool isInteriorLight = false;
				if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.CurrentInterior != null)
				{
					foreach (Light interiorLight in PLNetworkManager.Instance.LocalPlayer.CurrentInterior.Lights)
					{
						if (interiorLight == light)
						{
							isInteriorLight = true;
							break;
						}
					}
				}
				light.enabled = ((inShowLights || isInteriorLight) && this.LightShouldBeEnabled(light));
			}
		}
	}

	public void SetPlanetSurfaceVisibility(bool inShowSurface, bool overrideLights = false)
	{
		// Only touches renderers and flares, including inactive ones, when the visible state
		// actually changes, then records the new state.
		if (this.PlanetSurfaceVisible != inShowSurface)
		{
			Renderer[] renderers = this.PlanetRoot.GetComponentsInChildren<Renderer>(true);
			foreach (Renderer renderer in renderers)
			{
				renderer.enabled = inShowSurface;
			}
			ProFlare[] flares = this.PlanetRoot.GetComponentsInChildren<ProFlare>(true);
			foreach (ProFlare proFlare in flares)
			{
				proFlare.enabled = inShowSurface;
			}
			this.PlanetSurfaceVisible = inShowSurface;
		}
	}

	public override void Update()
	{
		base.Update();
		// The viewed pawn's player decides whether the surface shows. Lights then depend on the
		// local player's interior: planet lights are hidden while that player is inside one.
		if (PLNetworkManager.Instance != null && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet)
		{
		    SetPlanetSurfaceVisibility(true);
		    if (PLNetworkManager.Instance.LocalPlayer.CurrentInterior == null)
		    {
		        SetPlanetLightsVisibility(true);
		    }
		    else
		    {
		        SetPlanetLightsVisibility(false);
		    }
		}
		else
		{
			this.SetPlanetLightsVisibility(false);
			this.SetPlanetSurfaceVisibility(false, false);
		}
		// Keeps the space root active exactly when the surface is hidden; SetActive is called only
		// when the two states currently match.
		if (this.SpaceRoot.activeSelf == this.PlanetSurfaceVisible)
		{
			this.SpaceRoot.SetActive(!this.PlanetSurfaceVisible);
		}
		if (this.SpaceRoot.activeSelf && this.ExteriorPlanet != null && PLCameraSystem.GetACamera() != null)
		{
			Vector3 mainCameraPosition = PLCameraSystem.Instance.CurrentSubSystem.MainCameras[0].transform.position;
			// The planet sits 5500 units ahead of the main camera along Z, plus the per-hub
			// offset. Its scale grows by 20 per step of the sector ID modulo 20: sector 47 gives
			// 47 % 20 = 7 and a scale of 1200 + 140 = 1340.
			this.ExteriorPlanet.transform.position = mainCameraPosition + new Vector3(0f, 0f, 5500f) + this.planetPosOffset;
			float planetScale = 1200f;
			if (PLEncounterManager.Instance.GetCPEI() != null)
			{
				planetScale += 20f * (PLEncounterManager.Instance.GetCPEI().GetSectorID() % 20);
			}
			this.ExteriorPlanet.transform.localScale = Vector3.one * planetScale;
			if (PLEncounterManager.Instance.GetCPEI() != null && this.ExteriorPlanetRenderer != null)
			{
				// The ambient tint is the encounter's fog colour scaled to 5%.
				this.ExteriorPlanetRenderer.material.SetColor("_AmbientColor", PLEncounterManager.Instance.GetCPEI().GetFogColor(true) * 0.05f);
			}
			Vector3 cameraPosition = PLCameraSystem.GetACamera().transform.position;
			Vector3 toCamera = (cameraPosition - this.ExteriorPlanet.transform.position).normalized;
			if (this.ExteriorPlanet != null)
			{
				// Turns the planet to face the camera, then rotates it -90 degrees about the X
				// axis.
				this.ExteriorPlanet.transform.localRotation = Quaternion.AngleAxis(-90f, Vector3.right) * global::PLGlobal.SafeLookRotation(toCamera);
			}
		}
	}

	public override void OnGUI()
	{
		base.OnGUI();
	}
}
