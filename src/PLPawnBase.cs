/*
 * Gives a pawn that can be a combat target its shared per-frame behaviour: network movement sync,
 * cloak fading through material swaps, footstep surface detection and a red damage flash on the
 * body. Start adds the pawn to the global AllPawnBases list and caches cloak materials and
 * original emission colours, and OnDestroy removes it again. LateUpdate records how far the pawn
 * moved and turned each frame, and Update smooths those deltas. The owning client extrapolates and
 * sends positions through SendNetUpdate, while other clients receive them through NetworkUpdate
 * and steer toward TargetPos. Renderers registered with AddCustomLightingMaterial have their
 * materials swapped by Update according to Cloaked_Transparency.
 */
using System;
using System.Collections.Generic;

using Photon;

using UnityEngine;

/// <summary>
/// Per-renderer record used for cloak swapping; CustomLightingMaterial keeps the renderer's shared
/// materials as they were at registration, and both bool arrays line up with it by material slot.
/// </summary>
internal class CustomLightingMaterial_Info
{
	public Material[] CustomLightingMaterial;

	/// <summary>
	/// Filled lazily in Update, one cloak material per slot, and only for slots that are neither
	/// _AmbientBoost materials nor glass.
	/// </summary>
	public Material[] CustomCloakedLightingMaterial;

	public Renderer Renderer;

	public bool[] UsingCustomLightingMaterial;

	public bool[] UsingGlassMaterial;

	/// <summary>
	/// Instanced materials fetched on the first Update, then swapped between original and cloak
	/// materials per slot and written back as sharedMaterials.
	/// </summary>
	public Material[] MyCachedMaterials;
}

public class PLPawnBase : PLCombatTarget
{
	public EPawnType PawnType;

	public Animator MyAnim;

	public SkinnedMeshRenderer MySkinnedMeshRenderer;

	public Renderer[] MyRenderers;

	public CharacterController MyCharacterController;

	public Mesh HumanMaleCU_SkinnedMesh;

	public Mesh HumanFemaleCU_SkinnedMesh;

	public Mesh HumanMaleWD_SkinnedMesh;

	public Mesh HumanFemaleWD_SkinnedMesh;

	public Mesh[] HumanMaleCivilian_SkinnedMesh;

	public Mesh[] HumanFemaleCivilian_SkinnedMesh;

	public Mesh HumanMaleFB_SkinnedMesh;

	public Mesh HumanFemaleFB_SkinnedMesh;

	public Mesh Exosuit_SkinnedMesh;

	public RuntimeAnimatorController HumanMale_Anims;

	public RuntimeAnimatorController HumanFemale_Anims;

	public Mesh HumanMale_FaceMesh;

	public Mesh HumanFemale_FaceMesh;

	private List<CustomLightingMaterial_Info> CustomLightingMaterial_Infos = new List<CustomLightingMaterial_Info>();

	private Material CloakedCustomLightingMaterial;

	private Material InvisibleMaterial;

	/// <summary>
	/// 1 is fully visible. The field starts at 0, so a new pawn draws with cloak materials for
	/// about its first second while the value rises past 0.99.
	/// </summary>
	private float Cloaked_Transparency;

	[HideInInspector]
	public float AmbientBoost;

	protected float LastSendUpdateTime;

	/// <summary>
	/// Height of the feet above the ground. It stays float.MaxValue until the first footstep
	/// raycast and becomes 10 when that ray hits nothing within 3 units.
	/// </summary>
	public float LastHeight;

	public float LastJetpackDisabledTime;

	public float LastFootstepPlayTime;

	private PLPlayer m_MyPlayer;

	/// <summary>
	/// One entry per skinned-mesh material, filled in Start. Slots without _EmissionColor hold
	/// black so the damage flash has a base colour to lerp from.
	/// </summary>
	private Color[] BodyMaterialEmissiveColorsOriginal;

	public Vector3 PositionDelta;

	protected Vector3 LastFramePosition;

	public Vector3 ForwardDelta;

	protected Vector3 LastFrameForward;

	public Vector3 DeltaPositionSmooth;

	public Vector3 DeltaPositionSmoothFast;

	public Vector3 DeltaForwardSmooth;

	public EFootstepSurfaceType FootstepSurfaceType = EFootstepSurfaceType.METAL;

	private float LastFootstepCheckTime;

	protected float timeDead;

	[HideInInspector]
	public bool PreviewPawn;

	[HideInInspector]
	public bool Cloaked;

	/// <summary>
	/// Compared with PLServer's estimated server milliseconds, so it is a server time and not
	/// Time.time.
	/// </summary>
	[HideInInspector]
	public int CloakEndTime;

	/// <summary>
	/// Vector3.zero means no network position has arrived, and the movement code skips steering in
	/// that case.
	/// </summary>
	protected Vector3 TargetPos;

	public Quaternion TargetRot;

	public Vector3 LastSentNetPos;

	public Quaternion LastSentNetRot;

	/// <summary>
	/// Undoes the registration that Start makes in AllPawnBases.
	/// </summary>
	public virtual void OnDestroy()
	{
		if (PLGameStatic.Instance.AllPawnBases.Contains(this))
		{
			PLGameStatic.Instance.AllPawnBases.Remove(this);
		}
	}

	public Vector3 GetTargetPos()
	{
		return TargetPos;
	}

	public virtual void OnTurretAttach(PLGroundTurret turret, int inAttachID)
	{
	}

	/// <summary>
	/// Writes the animator's root-motion delta straight to the transform, so CharacterController
	/// collision does not limit it.
	/// </summary>
	public virtual void ApplyRootMotion(Animator anim)
	{
		base.transform.position += anim.deltaPosition;
		base.transform.rotation = base.transform.rotation * anim.deltaRotation;
	}

	/// <summary>
	/// Material flags come from sharedMaterials, while the lighting keywords go on
	/// renderer.materials, the per-renderer copies. Preview pawns get LIGHTING_OFF and all others
	/// get LIGHTING_ON. A renderer with no materials is still recorded, with empty arrays.
	/// </summary>
	public void AddCustomLightingMaterial(Renderer renderer)
	{
		CustomLightingMaterial_Info customLightingMaterial_Info = new CustomLightingMaterial_Info();
		customLightingMaterial_Info.Renderer = renderer;
		Material[] sharedMaterials = renderer.sharedMaterials;
		customLightingMaterial_Info.UsingCustomLightingMaterial = new bool[sharedMaterials.Length];
		customLightingMaterial_Info.UsingGlassMaterial = new bool[sharedMaterials.Length];
		customLightingMaterial_Info.CustomLightingMaterial = sharedMaterials;
		for (int i = 0; i < sharedMaterials.Length; i++)
		{
			// Slots whose shader exposes _AmbientBoost use the shared cloaked material when the
			// pawn cloaks.
			customLightingMaterial_Info.UsingCustomLightingMaterial[i] = sharedMaterials[i].HasProperty("_AmbientBoost");
			// Materials whose name starts with Glass switch to the invisible material while
			// cloaked.
			customLightingMaterial_Info.UsingGlassMaterial[i] = sharedMaterials[i].name.StartsWith("Glass");
		}
		CustomLightingMaterial_Infos.Add(customLightingMaterial_Info);
		Material[] materials = renderer.materials;
		foreach (Material material in materials)
		{
			if (PreviewPawn)
			{
				material.DisableKeyword("LIGHTING_ON");
				material.EnableKeyword("LIGHTING_OFF");
			}
			else
			{
				material.DisableKeyword("LIGHTING_OFF");
				material.EnableKeyword("LIGHTING_ON");
			}
		}
		// The materials getter returns an array, so the edited array has to be assigned back.
		renderer.materials = materials;
	}

	public virtual void FootstepInternal()
	{
		LastFootstepPlayTime = Time.time;
		bool onViewedPawnShip = false;
		// The check also passes when neither pawn is on a ship, because two null CurrentShip
		// values compare equal.
		if (PLNetworkManager.Instance.ViewedPawn != null && PLNetworkManager.Instance.ViewedPawn.CurrentShip == CurrentShip)
		{
			onViewedPawnShip = true;
		}
		if (PLServer.Instance != null && onViewedPawnShip)
		{
			switch (FootstepSurfaceType)
			{
			default:
				PLMusic.SetSwitch("material", "metal", base.gameObject);
				break;
			case EFootstepSurfaceType.WOOD:
				PLMusic.SetSwitch("material", "wood", base.gameObject);
				break;
			case EFootstepSurfaceType.SAND:
				PLMusic.SetSwitch("material", "sand", base.gameObject);
				break;
			case EFootstepSurfaceType.CARPET:
				PLMusic.SetSwitch("material", "carpet", base.gameObject);
				break;
			case EFootstepSurfaceType.SNOW:
				PLMusic.SetSwitch("material", "snow", base.gameObject);
				break;
			case EFootstepSurfaceType.MUD:
				PLMusic.SetSwitch("material", "mud", base.gameObject);
				break;
			case EFootstepSurfaceType.LAVA:
			// Lava shares the rock sound.
			case EFootstepSurfaceType.ROCK:
				PLMusic.SetSwitch("material", "rock", base.gameObject);
				break;
			case EFootstepSurfaceType.DIRT:
				PLMusic.SetSwitch("material", "dirt", base.gameObject);
				break;
			}
			PLMusic.PostEvent("play_player_footstep", base.gameObject);
		}
	}

	protected override void Start()
	{
		base.Start();
		PLGameStatic.Instance.AllPawnBases.Add(this);
		LastJetpackDisabledTime = 0f;
		LastHeight = float.MaxValue;
		MyCollisionSpheres = base.gameObject.GetComponentsInChildren<PLPawnCollisionSphere>(true);
		MyRenderers = base.gameObject.GetComponentsInChildren<Renderer>();
		// Shader.Find can return null, and then the matching material field stays null.
		Shader cloakedShader = Shader.Find("Custom/CustomLighting_Cloaked");
		if (cloakedShader != null)
		{
			CloakedCustomLightingMaterial = new Material(cloakedShader);
		}
		Shader invisibleShader = Shader.Find("Transparent/Invisible");
		if (invisibleShader != null)
		{
			InvisibleMaterial = new Material(invisibleShader);
		}
		if (MySkinnedMeshRenderer != null)
		{
			if (CloakedCustomLightingMaterial != null)
			{
				// The cloak material reuses the body's main texture.
				CloakedCustomLightingMaterial.mainTexture = MySkinnedMeshRenderer.material.mainTexture;
			}
			BodyMaterialEmissiveColorsOriginal = new Color[MySkinnedMeshRenderer.materials.Length];
			int materialIndex = 0;
			foreach (Material material in MySkinnedMeshRenderer.materials)
			{
				if (material.HasProperty("_EmissionColor"))
				{
					BodyMaterialEmissiveColorsOriginal[materialIndex] = material.GetColor("_EmissionColor");
				}
				else
				{
					BodyMaterialEmissiveColorsOriginal[materialIndex] = Color.black;
				}
				materialIndex++;
			}
		}
		// The pawn survives scene loads and stays in AllPawnBases until it is destroyed.
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		Lifetime = 0f;
		MyCharacterController = GetComponent<CharacterController>();
	}

	/// <summary>
	/// Only stores the target. The movement itself happens in Update through
	/// HandleMoveForOtherPlayerNetworkedMovement.
	/// </summary>
	public virtual void NetworkUpdate(Vector3 inPos, Quaternion inRot)
	{
		TargetPos = inPos;
		TargetRot = inRot;
	}

	/// <summary>
	/// Runs after Update, so Update works with the delta from the previous frame. On the first
	/// frame LastFramePosition is zero, so the delta equals the whole position.
	/// </summary>
	protected virtual void LateUpdate()
	{
		PositionDelta = base.transform.position - LastFramePosition;
		LastFramePosition = base.transform.position;
		ForwardDelta = base.transform.forward - LastFrameForward;
		LastFrameForward = base.transform.forward;
	}

	protected virtual void SendNetUpdate()
	{
		// Extrapolates 0.1 s ahead using velocity PositionDelta/deltaTime. For example, 0.05 units
		// moved in a 0.0167 s frame is 3 units/s, so the sent position is 0.3 units ahead.
		Vector3 predictedPos = base.transform.position + 0.1f * PositionDelta / Time.deltaTime;
		Quaternion currentRot = base.transform.rotation;
		// Sends when the predicted position moves more than about 0.316 units (squared distance
		// 0.1) or the rotation turns more than 5 degrees. Otherwise a 1 in 30 random chance still
		// sends, as a periodic refresh.
		if (Vector3.SqrMagnitude(LastSentNetPos - predictedPos) > 0.1f || Quaternion.Angle(LastSentNetRot, currentRot) > 5f || UnityEngine.Random.Range(0, 30) == 0)
		{
			LastSentNetPos = predictedPos;
			LastSentNetRot = currentRot;
			PLServer.Instance.SendUnreliablePawnBasePositionUpdateToOthers(CombatTargetID, LastSentNetPos, LastSentNetRot);
		}
	}

	protected virtual void SetupTargetRot()
	{
		// Misalignment is 0 when the forward vectors are parallel and 1 when they are
		// perpendicular; the absolute value makes exactly opposite directions count as 0 too.
		// Below 0.2 the code slerps at a rate of misalignment*100 clamped to 2..20, so 0.05 gives
		// rate 5, about t=0.083 at 60 fps. Larger gaps snap straight to the target.
		float misalignment = 1f - Mathf.Abs(Vector3.Dot(base.transform.forward, (TargetRot * Vector3.forward).normalized));
		if (misalignment < 0.2f)
		{
			base.transform.rotation = Quaternion.Slerp(base.transform.rotation, TargetRot, Mathf.Clamp01(Time.deltaTime * Mathf.Clamp(misalignment * 100f, 2f, 20f)));
		}
		else
		{
			base.transform.rotation = TargetRot;
		}
	}

	protected virtual void HandleMoveForOtherPlayerNetworkedMovement()
	{
		if (CombatTargetID != -1 && TargetPos != Vector3.zero && MyCharacterController != null && MyCharacterController.enabled)
		{
			float distance = Vector3.Magnitude(base.transform.position - TargetPos);
			// Within 0.2 units the pawn is treated as arrived.
			if (distance < 0.2f)
			{
				MyCharacterController.Move(Vector3.zero);
			}
			else if (distance < 5f)
			{
				// Speed is 12 * clamp((d-0.2)*0.5, 0, 3). At d=1.2 that is 6 units/s, and just
				// under d=5 it is about 28.7 units/s, so the cap of 3 is never reached in this
				// branch.
				MyCharacterController.Move((TargetPos - base.transform.position).normalized * 12f * Mathf.Clamp(Mathf.Clamp(distance - 0.2f, 0f, float.MaxValue) * 0.5f, 0f, 3f) * Time.deltaTime);
			}
			else
			{
				// Gaps of 5 units or more teleport the pawn.
				base.transform.position = TargetPos;
			}
			SetupTargetRot();
		}
	}

	protected virtual void HandleMoveToTargetPos()
	{
		// Clients that do not own the pawn only follow network targets and never send.
		if (base.photonView != null && !base.photonView.isMine)
		{
			if (CombatTargetID != -1 && TargetPos != Vector3.zero && MyCharacterController != null && MyCharacterController.enabled)
			{
				HandleMoveForOtherPlayerNetworkedMovement();
			}
			return;
		}
		// Bots and pawns without a player send every 0.15 s; human players send every 0.075 s.
		float sendInterval = 0.15f;
		if (MyPlayer != null && !MyPlayer.IsBot)
		{
			sendInterval = 0.075f;
		}
		if (Time.time - LastSendUpdateTime > sendInterval)
		{
			LastSendUpdateTime = Time.time;
			SendNetUpdate();
		}
	}

	private void UnloadCustomLightingMatCache()
	{
	}

	protected override void Update()
	{
		base.Update();
		if (IsDead)
		{
			timeDead += Time.deltaTime;
		}
		else
		{
			timeDead = 0f;
		}
		// Only the owner clears Cloaked, when CloakEndTime has passed or the pawn dies, and the
		// change reaches others through OnPhotonSerializeView.
		if (base.photonView != null && base.photonView.isMine && Cloaked && PLServer.Instance != null && (PLServer.Instance.GetEstimatedServerMs() > CloakEndTime || IsDead))
		{
			Cloaked = false;
		}
		if (CurrentShip != null)
		{
			MyCurrentTLI = CurrentShip.MyTLI;
		}
		// On a ship the boost is a fixed 0.1. Outside, a scene ambient grayscale of 0.5 gives 0.1
		// + 0.2 = 0.3.
		if (CurrentShip != null)
		{
			AmbientBoost = 0.1f;
		}
		else
		{
			float ambientGray = RenderSettings.ambientLight.grayscale;
			ambientGray *= 0.4f;
			AmbientBoost = 0.1f + ambientGray;
		}
		foreach (CustomLightingMaterial_Info customLightingMaterial_Info in CustomLightingMaterial_Infos)
		{
			if (customLightingMaterial_Info.CustomLightingMaterial != null && customLightingMaterial_Info.Renderer != null)
			{
				// Fetching renderer.materials makes per-renderer instances, and they are assigned
				// back once so later frames can edit them in place.
				if (customLightingMaterial_Info.MyCachedMaterials == null)
				{
					UnloadCustomLightingMatCache();
					customLightingMaterial_Info.MyCachedMaterials = customLightingMaterial_Info.Renderer.materials;
					customLightingMaterial_Info.Renderer.materials = customLightingMaterial_Info.MyCachedMaterials;
				}
				for (int i = 0; i < customLightingMaterial_Info.MyCachedMaterials.Length; i++)
				{
					// The cloak materials stay in place until the pawn is almost fully visible
					// again.
					if (Cloaked_Transparency < 0.99f)
					{
						if (customLightingMaterial_Info.UsingCustomLightingMaterial[i])
						{
							if (customLightingMaterial_Info.MyCachedMaterials[i].shader != CloakedCustomLightingMaterial.shader)
							{
								customLightingMaterial_Info.MyCachedMaterials[i] = CloakedCustomLightingMaterial;
							}
						}
						else if (customLightingMaterial_Info.UsingGlassMaterial[i])
						{
							if (customLightingMaterial_Info.MyCachedMaterials[i].shader != InvisibleMaterial.shader)
							{
								customLightingMaterial_Info.MyCachedMaterials[i] = InvisibleMaterial;
							}
						}
						else
						{
							if (customLightingMaterial_Info.CustomCloakedLightingMaterial == null)
							{
								customLightingMaterial_Info.CustomCloakedLightingMaterial = new Material[customLightingMaterial_Info.MyCachedMaterials.Length];
							}
							if (customLightingMaterial_Info.CustomCloakedLightingMaterial[i] == null)
							{
								customLightingMaterial_Info.CustomCloakedLightingMaterial[i] = new Material(Shader.Find("Custom/CustomLightingShader_Cloaked"));
								customLightingMaterial_Info.CustomCloakedLightingMaterial[i].mainTexture = customLightingMaterial_Info.MyCachedMaterials[i].mainTexture;
								customLightingMaterial_Info.CustomCloakedLightingMaterial[i].color = customLightingMaterial_Info.MyCachedMaterials[i].color;
							}
							if (customLightingMaterial_Info.MyCachedMaterials[i].shader != customLightingMaterial_Info.CustomCloakedLightingMaterial[i].shader)
							{
								customLightingMaterial_Info.MyCachedMaterials[i] = customLightingMaterial_Info.CustomCloakedLightingMaterial[i];
							}
						}
						// The cloak shaders receive the current fade and the pawn's world
						// position.
						customLightingMaterial_Info.MyCachedMaterials[i].SetFloat("_Transparency", Cloaked_Transparency);
						customLightingMaterial_Info.MyCachedMaterials[i].SetVector("_OffsetPosition", base.transform.position);
					}
					else if (customLightingMaterial_Info.MyCachedMaterials[i].shader != customLightingMaterial_Info.CustomLightingMaterial[i].shader)
					{
						customLightingMaterial_Info.MyCachedMaterials[i] = customLightingMaterial_Info.CustomLightingMaterial[i];
					}
					customLightingMaterial_Info.MyCachedMaterials[i].SetFloat("_AmbientBoost", AmbientBoost);
				}
				// Assigning sharedMaterials avoids creating new material instances every frame.
				customLightingMaterial_Info.Renderer.sharedMaterials = customLightingMaterial_Info.MyCachedMaterials;
			}
		}
		// The fade moves at 1 per second in each direction, so a full fade takes about a second.
		if (Cloaked)
		{
			Cloaked_Transparency -= Time.deltaTime;
		}
		else
		{
			Cloaked_Transparency += Time.deltaTime;
		}
		// Pawns whose player is on team 0 never fade below 0.1; all others can reach 0.
		if (GetPlayer() != null && GetPlayer().TeamID == 0)
		{
			Cloaked_Transparency = Mathf.Clamp(Cloaked_Transparency, 0.1f, 1f);
		}
		else
		{
			Cloaked_Transparency = Mathf.Clamp(Cloaked_Transparency, 0f, 1f);
		}
		// Prunes records whose renderer or materials are gone, on 2 of 4000 frames, which is
		// roughly every 33 s at 60 fps.
		if (UnityEngine.Random.Range(0, 4000) < 2)
		{
			CustomLightingMaterial_Infos.RemoveAll((CustomLightingMaterial_Info item) => item == null || item.CustomLightingMaterial == null || item.Renderer == null);
		}
		AvgDamageOverTime = Mathf.Lerp(AvgDamageOverTime, 0f, Mathf.Clamp01(Time.deltaTime * 2f));
		// Velocity estimates: the first uses smoothDeltaTime and rate 9, and the fast one uses raw
		// deltaTime and rate 16.
		DeltaPositionSmooth = Vector3.Lerp(DeltaPositionSmooth, PositionDelta / Time.smoothDeltaTime, Mathf.Clamp01(Time.deltaTime * 9f));
		DeltaPositionSmoothFast = Vector3.Lerp(DeltaPositionSmoothFast, PositionDelta / Time.deltaTime, Mathf.Clamp01(Time.deltaTime * 16f));
		DeltaForwardSmooth = Vector3.Lerp(DeltaForwardSmooth, ForwardDelta / Time.deltaTime, Mathf.Clamp01(Time.deltaTime * 9f));
		// The surface raycast runs about three times a second instead of every frame.
		if (Time.time - LastFootstepCheckTime > 0.33f)
		{
			LastFootstepCheckTime = Time.time;
			UpdateFootstepSurfaceType();
		}
		HandleMoveToTargetPos();
		if (MySkinnedMeshRenderer != null)
		{
			// The flash is 1 at the hit time and reaches 0 after 0.5 s, so 0.25 s after a hit it
			// is 0.5. With AvgDamageOverTime at 100 the intensity factor is 0.1+0.9*0.5=0.55,
			// which gives a lerp of 0.275 toward red.
			float damageFlash = Mathf.Clamp01(1f - 2f * Mathf.Abs(Time.time - LastBodyDamageTakenTime));
			int materialIndex = 0;
			foreach (Material material in MySkinnedMeshRenderer.materials)
			{
				material.EnableKeyword("_EMISSION");
				// Guards against the material count differing from the colours captured in Start.
				if (BodyMaterialEmissiveColorsOriginal.Length > materialIndex)
				{
					material.SetColor("_EmissionColor", Color.Lerp(BodyMaterialEmissiveColorsOriginal[materialIndex], Color.red, damageFlash * (0.1f + 0.9f * Mathf.Clamp01(AvgDamageOverTime * 0.005f))));
				}
				materialIndex++;
			}
		}
	}

	/// <summary>
	/// Casts 3 units straight down from the pawn's origin and measures height from a feet point.
	/// For example, height 2 and radius 0.5 put the feet 1.5 units below the origin. An untagged or
	/// unknown surface counts as metal, and a miss keeps the previous surface.
	/// </summary>
	private void UpdateFootstepSurfaceType()
	{
		RaycastHit hitInfo = default(RaycastHit);
		Ray ray = new Ray(base.transform.position, -Vector3.up);
		Vector3 feetPosition = base.transform.position - (MyCharacterController.height * 0.5f + MyCharacterController.radius) * base.transform.up;
		if (Physics.Raycast(ray, out hitInfo, 3f, GetCurrentRaycastCollisionMask()))
		{
			LastHeight = feetPosition.y - hitInfo.point.y;
			if (hitInfo.collider != null)
			{
				if (hitInfo.collider.CompareTag("wood"))
				{
					FootstepSurfaceType = EFootstepSurfaceType.WOOD;
				}
				else if (hitInfo.collider.CompareTag("sand"))
				{
					FootstepSurfaceType = EFootstepSurfaceType.SAND;
				}
				else if (hitInfo.collider.CompareTag("metal"))
				{
					FootstepSurfaceType = EFootstepSurfaceType.METAL;
				}
				else if (hitInfo.collider.CompareTag("carpet"))
				{
					FootstepSurfaceType = EFootstepSurfaceType.CARPET;
				}
				else if (hitInfo.collider.CompareTag("snow"))
				{
					FootstepSurfaceType = EFootstepSurfaceType.SNOW;
				}
				else if (hitInfo.collider.CompareTag("mud"))
				{
					FootstepSurfaceType = EFootstepSurfaceType.MUD;
				}
				else if (hitInfo.collider.CompareTag("rock"))
				{
					FootstepSurfaceType = EFootstepSurfaceType.ROCK;
				}
				else if (hitInfo.collider.CompareTag("lava"))
				{
					FootstepSurfaceType = EFootstepSurfaceType.LAVA;
				}
				else if (hitInfo.collider.CompareTag("dirt"))
				{
					FootstepSurfaceType = EFootstepSurfaceType.DIRT;
				}
				else
				{
					FootstepSurfaceType = EFootstepSurfaceType.METAL;
				}
			}
			else
			{
				FootstepSurfaceType = EFootstepSurfaceType.METAL;
			}
		}
		else
		{
			LastHeight = 10f;
		}
	}

	public override PLPlayer GetPlayer()
	{
		return m_MyPlayer;
	}

	/// <summary>
	/// Only a player on team 0 counts as friendly; a pawn without a player is not.
	/// </summary>
	public override bool GetIsFriendly()
	{
		if (m_MyPlayer != null)
		{
			return m_MyPlayer.TeamID == 0;
		}
		return false;
	}

	public PLPlayer MyPlayer
	{
		get
		{
			return m_MyPlayer;
		}
		set
		{
			m_MyPlayer = value;
		}
	}

	public float TimeDead
	{
		get
		{
			return timeDead;
		}
		set
		{
			timeDead = value;
		}
	}

	/// <summary>
	/// Cloaked goes after the base class data, and the read order must match the write order.
	/// </summary>
	protected override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		base.OnPhotonSerializeView(stream, info);
		if (stream.isWriting)
		{
			stream.SendNext(Cloaked);
		}
		else
		{
			Cloaked = (bool)stream.ReceiveNext();
		}
	}
}
