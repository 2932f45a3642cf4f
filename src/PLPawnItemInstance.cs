/*
 * Holds what an item's spawned model exposes: a projectile spawn point, muzzle flash and alternate
 * particles, an audio source and inspector-hidden overheat particle fields.
 */
using UnityEngine;

public class PLPawnItemInstance : MonoBehaviour
{
	public Transform ProjSpawn;

	public ParticleSystem MuzzleFlash;

	public ParticleSystem AltPS;

	public AudioSource MyAudioSource;

	[HideInInspector]
	public ParticleSystem OverheatPS;

	[HideInInspector]
	public bool HasSetupOverheatPS;

	[HideInInspector]
	public ParticleSystem.EmissionModule OverheatPSEmmModule;
}
