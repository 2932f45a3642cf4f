/*
 * Base behaviour for encounters with a walkable planet surface. While the viewed pawn's player is
 * on the planet, it switches to planet camera culling masks and clip ranges, the day or night
 * planet skybox, and the current game's Alt_ fog values. For fog colour, amount and multiplier,
 * the player's interior values take priority. Update keeps the planet ambience sound in step and,
 * on the master client, spawns one perimeter worm under the planet root. Setup, asteroid creation
 * and planet creation are empty overrides, so their base versions do not run.
 */
using UnityEngine;
public class PLPersistantPlanetEncounterInstance : PLPersistantEncounterInstance {
	/// <summary>
	/// Holds the last ambience state that was posted, so play and stop events are sent only when
	/// the state changes.
	/// </summary>
	private bool m_IsPlayingPlanetAmbience;

	/// <summary>
	/// Suffix for the play_ and stop_ sound events. While it is empty, no ambience plays.
	/// </summary>
	protected string m_PlanetAmbienceSFXEvent;

	private PLPerimieterWorm m_Worm;

	/// <summary>
	/// Set before the spawner search, so the search runs at most once per instance, even when no
	/// spawner is found.
	/// </summary>
	private bool attemptedWormSpawn;

	public PLPersistantPlanetEncounterInstance(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID) {
		// Starts empty, which keeps ambience off until a name is assigned.
		this.m_PlanetAmbienceSFXEvent = string.Empty;
	}

	public override bool ShouldOverrideMainCameraCullingLayer() {
		// Both culling overrides use the same test: the viewed pawn has a player, and that player
		// is on the planet. Each step is null-checked before the next one is read.
		return PLNetworkManager.Instance != null && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet;
	}

	public override bool ShouldOverrideLocalPawnCameraCullingLayer() {
		return PLNetworkManager.Instance != null && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet;
	}

	/// <summary>
	/// The mask the local pawn camera uses while the test above is true.
	/// </summary>
	public override int LocalPawnCameraCullingLayerOverride() {
		return 16777216;
	}

	/// <summary>
	/// The mask the main camera uses under the same on-planet test.
	/// </summary>
	public override int MainCameraCullingLayerOverride() {
		return -2147465984;
	}

	public override void Setup(int inHubID) {
	}

	protected override void CreateAsteroids(int inHubID) {
	}

	protected override void CreatePlanet() {
	}

	/// <summary>
	/// On the planet, the main camera draws from 0.1 to 35000 units. Everywhere else, the base
	/// ranges are used.
	/// </summary>
	public override void GetMainCameraLayerClipRanges(out float outNearPlane, out float outFarPlane) {
		if(PLNetworkManager.Instance != null && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet) {
			outNearPlane = 0.1f;
			outFarPlane = 35000f;
			return;
		}
		base.GetMainCameraLayerClipRanges(out outNearPlane, out outFarPlane);
	}

	protected virtual bool ShouldPlayPlanetAmbience() {
		// Ambience needs the player inside this encounter and on the planet. It also needs the
		// local player, not the viewed pawn's player, to be outside any interior.
		return PLNetworkManager.Instance != null && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && (base.PlayerInEncounter && PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet && PLNetworkManager.Instance.LocalPlayer.CurrentInterior == null);
	}

	public override void PlayerEnter(int inID) {
		base.PlayerEnter(inID);
	}

	/// <summary>
	/// The planet skybox is used only when the current game is a PLGamePlanet initialised with a
	/// hub ID. Otherwise the base material is returned.
	/// </summary>
	public override Material GetSkyboxMaterial() {
		if(PLNetworkManager.Instance != null && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet) {
			PLGamePlanet plgamePlanet = PLNetworkManager.Instance.CurrentGame as PLGamePlanet;
			if(plgamePlanet != null && base.GameInitWithHubID) {
				// The night flag on the planet game picks which of the two skybox materials is
				// used.
				if(plgamePlanet.IsNighttime) {
					return plgamePlanet.PlanetSkyboxMaterial_Night;
				}
				return plgamePlanet.PlanetSkyboxMaterial_Day;
			}
		}
		return base.GetSkyboxMaterial();
	}

	protected override void SetupExteriorLightRotation(PLRand rand) {
		// Does nothing unless the current game is a planet with an exterior light. The light
		// colour is the fog colour moved 20% toward white.
		PLGamePlanet plgamePlanet = PLNetworkManager.Instance.CurrentGame as PLGamePlanet;
		if(plgamePlanet != null && plgamePlanet.DirectionalLight_Exterior != null) {
			plgamePlanet.DirectionalLight_ExteriorColor = Color.Lerp(this.m_FogColor, Color.white, 0.2f);
			if(plgamePlanet.IsNighttime) {
				// Each angle is a magnitude with a random sign: Mathf.Sign gives +1 for draws of
				// 0.5 or more and -1 below that. At night, a magnitude draw of 0.5 gives 50
				// degrees of pitch and 105 degrees of yaw.
				plgamePlanet.DirectionalLight_ExteriorRotation = Quaternion.Euler((40f + rand.NextFloat() * 20f) * Mathf.Sign(rand.NextFloat() - 0.5f), (95f + rand.NextFloat() * 20f) * Mathf.Sign(rand.NextFloat() - 0.5f), 0f);
				return;
			}
			// By day, both angles are 45 plus 30 times a draw, so a draw of 0.5 gives 60 degrees.
			plgamePlanet.DirectionalLight_ExteriorRotation = Quaternion.Euler((45f + rand.NextFloat() * 30f) * Mathf.Sign(rand.NextFloat() - 0.5f), (45f + rand.NextFloat() * 30f) * Mathf.Sign(rand.NextFloat() - 0.5f), 0f);
		}
	}

	public override float GetFogMultiplier(bool isLateFog) {
		// Late fog always goes to the base version. Otherwise an interior's multiplier wins even
		// off the planet, and the planet value applies only on the surface.
		if(!isLateFog && PLNetworkManager.Instance != null && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null) {
			if(PLNetworkManager.Instance.ViewedPawn.GetPlayer().CurrentInterior != null) {
				return PLNetworkManager.Instance.ViewedPawn.GetPlayer().CurrentInterior.FogMultiplier;
			}
			if(PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet && PLNetworkManager.Instance.CurrentGame != null) {
				return PLNetworkManager.Instance.CurrentGame.Alt_FogMultiplier;
			}
		}
		return base.GetFogMultiplier(isLateFog);
	}

	public override Color GetFogColor2(bool isLateFog) {
		// This getter and those that follow skip the interior check. They use the Alt_ planet
		// value only while the player is on the planet and not asking for late fog.
		if(!isLateFog && PLNetworkManager.Instance != null && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet && PLNetworkManager.Instance.CurrentGame != null) {
			return PLNetworkManager.Instance.CurrentGame.Alt_FogColor2;
		}
		return base.GetFogColor2(isLateFog);
	}

	public override bool GetIsDirFogEnabled(bool isLateFog) {
		if(!isLateFog && PLNetworkManager.Instance != null && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet && PLNetworkManager.Instance.CurrentGame != null) {
			return PLNetworkManager.Instance.CurrentGame.Alt_DirFogEnabled;
		}
		return base.GetIsDirFogEnabled(isLateFog);
	}

	public override float GetDirFog1Scale(bool isLateFog) {
		if(!isLateFog && PLNetworkManager.Instance != null && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet && PLNetworkManager.Instance.CurrentGame != null) {
			return PLNetworkManager.Instance.CurrentGame.Alt_DirFog1Scale;
		}
		return base.GetDirFog1Scale(isLateFog);
	}

	public override float GetDirFog1Pow(bool isLateFog) {
		if(!isLateFog && PLNetworkManager.Instance != null && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet && PLNetworkManager.Instance.CurrentGame != null) {
			return PLNetworkManager.Instance.CurrentGame.Alt_DirFog1Pow;
		}
		return base.GetDirFog1Pow(isLateFog);
	}

	public override float GetDirFog2Scale(bool isLateFog) {
		if(!isLateFog && PLNetworkManager.Instance != null && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet && PLNetworkManager.Instance.CurrentGame != null) {
			return PLNetworkManager.Instance.CurrentGame.Alt_DirFog2Scale;
		}
		return base.GetDirFog2Scale(isLateFog);
	}

	public override Vector3 GetFogColorDir(bool isLateFog) {
		if(!isLateFog && PLNetworkManager.Instance != null && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet && PLNetworkManager.Instance.CurrentGame != null) {
			// Directions are tried in order: a forced Alt_ direction, then the direction from the
			// pawn toward the enabled day flare, then toward the enabled night flare, and finally
			// the Alt_ direction anyway.
			if(PLNetworkManager.Instance.CurrentGame.Alt_DirFog_OverrideDirection && PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet && PLNetworkManager.Instance.CurrentGame != null) {
				return PLNetworkManager.Instance.CurrentGame.Alt_DirFog_Direction.normalized;
			}
			if(PLNetworkManager.Instance.CurrentGame.SurfaceDayFlare != null && PLNetworkManager.Instance.CurrentGame.SurfaceDayFlare.enabled) {
				// The direction points from the viewed pawn toward the flare, so it changes as the
				// pawn moves.
				return (PLNetworkManager.Instance.CurrentGame.SurfaceDayFlare.transform.position - PLNetworkManager.Instance.ViewedPawn.transform.position).normalized;
			}
			if(PLNetworkManager.Instance.CurrentGame.SurfaceNightFlare != null && PLNetworkManager.Instance.CurrentGame.SurfaceNightFlare.enabled) {
				return (PLNetworkManager.Instance.CurrentGame.SurfaceNightFlare.transform.position - PLNetworkManager.Instance.ViewedPawn.transform.position).normalized;
			}
			return PLNetworkManager.Instance.CurrentGame.Alt_DirFog_Direction.normalized;
		}
		return base.GetFogColorDir(isLateFog);
	}

	public override float GetFogColor2DepthMin(bool isLateFog) {
		if(!isLateFog && PLNetworkManager.Instance != null && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet && PLNetworkManager.Instance.CurrentGame != null) {
			return PLNetworkManager.Instance.CurrentGame.Alt_FogColor2DepthMin;
		}
		return base.GetFogColor2DepthMin(isLateFog);
	}

	public override float GetFogColorAmbientBrightness(bool isLateFog) {
		if(!isLateFog && PLNetworkManager.Instance != null && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet && PLNetworkManager.Instance.CurrentGame != null) {
			return PLNetworkManager.Instance.CurrentGame.Alt_FogColorAmbientBrightness;
		}
		return base.GetFogColorAmbientBrightness(isLateFog);
	}

	public override Color GetFogColor(bool isLateFog) {
		// As with the multiplier, an interior's fog colour comes before the planet's, and late fog
		// always uses the base version.
		if(!isLateFog && PLNetworkManager.Instance != null && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null) {
			if(PLNetworkManager.Instance.ViewedPawn.GetPlayer().CurrentInterior != null) {
				return PLNetworkManager.Instance.ViewedPawn.GetPlayer().CurrentInterior.FogColor;
			}
			if(PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet && PLNetworkManager.Instance.CurrentGame != null) {
				return PLNetworkManager.Instance.CurrentGame.Alt_FogColor;
			}
		}
		return base.GetFogColor(isLateFog);
	}

	public override float GetFogAmt(bool isLateFog) {
		// Fog amount follows the same order: interior first, then planet, then the base version.
		if(!isLateFog && PLNetworkManager.Instance != null && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null) {
			if(PLNetworkManager.Instance.ViewedPawn.GetPlayer().CurrentInterior != null) {
				return PLNetworkManager.Instance.ViewedPawn.GetPlayer().CurrentInterior.FogAmt;
			}
			if(PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet && PLNetworkManager.Instance.CurrentGame != null) {
				return PLNetworkManager.Instance.CurrentGame.Alt_FogAmt;
			}
		}
		return base.GetFogAmt(isLateFog);
	}

	public override float GetFogMaxAmt(bool isLateFog) {
		// The maximum fog amount uses the same interior, planet, base order.
		if(!isLateFog && PLNetworkManager.Instance != null && PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.GetPlayer() != null) {
			if(PLNetworkManager.Instance.ViewedPawn.GetPlayer().CurrentInterior != null) {
				return PLNetworkManager.Instance.ViewedPawn.GetPlayer().CurrentInterior.FogMaxAmt;
			}
			if(PLNetworkManager.Instance.ViewedPawn.GetPlayer().OnPlanet && PLNetworkManager.Instance.CurrentGame != null) {
				return PLNetworkManager.Instance.CurrentGame.Alt_FogMaxAmt;
			}
		}
		return base.GetFogMaxAmt(isLateFog);
	}

	public override void Update() {
		base.Update();
		if(PLNetworkManager.Instance != null) {
			// The wanted ambience state. An empty event name keeps it false, so no event is ever
			// posted.
			bool flag = ShouldPlayPlanetAmbience() && this.m_PlanetAmbienceSFXEvent != string.Empty;
			// Events are posted only when the wanted state differs from the last one sent, so play
			// is not repeated every frame.
			if(flag != this.m_IsPlayingPlanetAmbience) {
				if(flag) {
					PLMusic.PostEvent("play_" + this.m_PlanetAmbienceSFXEvent, PLNetworkManager.Instance.gameObject);
				} else {
					PLMusic.PostEvent("stop_" + this.m_PlanetAmbienceSFXEvent, PLNetworkManager.Instance.gameObject);
				}
				this.m_IsPlayingPlanetAmbience = flag;
			}
		}
		// Only the master client creates the worm, as a Photon scene object, so other clients do
		// not spawn copies of their own.
		if(PhotonNetwork.isMasterClient && PLNetworkManager.Instance.CurrentGame != null) {
			PLGamePlanet plgamePlanet = PLNetworkManager.Instance.CurrentGame as PLGamePlanet;
			// Waits until the game was initialised with a hub ID and a planet root exists. The
			// attempt flag then stops any later retry.
			if(base.GameInitWithHubID && this.m_Worm == null && plgamePlanet != null && plgamePlanet.PlanetRoot != null && !this.attemptedWormSpawn) {
				this.attemptedWormSpawn = true;
				PLWormSpawner componentInChildren = plgamePlanet.PlanetRoot.GetComponentInChildren<PLWormSpawner>();
				if(componentInChildren != null) {
					GameObject gameObject = PhotonNetwork.InstantiateSceneObject("NetworkPrefabs/SpecialObjects/PerimeterWorm", Vector3.zero, Quaternion.identity, 0, null);
					// Parents the worm under the planet root and links it to the spawner that was
					// found, which the worm needs as its MySpawner.
					gameObject.transform.parent = plgamePlanet.PlanetRoot.transform;
					this.m_Worm = gameObject.GetComponent<PLPerimieterWorm>();
					this.m_Worm.MySpawner = componentInChildren;
				}
			}
		}
	}
}
