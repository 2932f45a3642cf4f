/*
 * Represents one interior space with its own atmosphere, fog, lights and ambience sound. Each
 * frame it checks whether the local player's CurrentInterior is this interior. Only when that
 * answer changes does it toggle every light and post the "play_" or "stop_" ambience event.
 * OnDestroy posts the stop event if the ambience is still marked playing, unless the network
 * manager is shutting down.
 */
using UnityEngine;

public class PLInterior : MonoBehaviour
{
	public float FogMultiplier = 250f;

	public PLTeleportationTargetInstance[] OptionalTTIs;

	public AtmoSettings AtmoSettings = new AtmoSettings();

	public Color AmbientLightColor;

	public Light[] Lights;

	public GameObject RootObj;

	public Color FogColor;

	public float FogAmt;

	public float FogMaxAmt;

	public string AmbienceSFX;

	private bool IsPlayingAmbienceSFX;

	/// <summary>
	/// Starts true, so the first frame in which the player is elsewhere counts as a change and
	/// turns the lights off.
	/// </summary>
	private bool IsActive = true;

	private int m_InteriorID = -1;

	public int InteriorID
	{
		get
		{
			return this.m_InteriorID;
		}
		set
		{
			this.m_InteriorID = value;
		}
	}

	private void Start()
	{
		if (this.RootObj != null)
		{
			// Replaces any inspector-set Lights with all lights under RootObj, inactive ones
			// included. Without RootObj the inspector array is kept.
			this.Lights = this.RootObj.GetComponentsInChildren<Light>(true);
		}
	}

	private void OnDestroy()
	{
		if (!PLNetworkManager.Instance.IsShuttingDown && this.IsPlayingAmbienceSFX && this.AmbienceSFX != string.Empty)
		{
			PLMusic.PostEvent("stop_" + this.AmbienceSFX, base.gameObject);
		}
	}

	private void Update()
	{
		bool flag = false;
		if (PLNetworkManager.Instance.LocalPlayer != null && PLNetworkManager.Instance.LocalPlayer.CurrentInterior == this)
		{
			flag = true;
		}
		if (flag != this.IsActive)
		{
			this.IsActive = flag;
			foreach (Light light in this.Lights)
			{
				light.enabled = this.IsActive;
			}
			if (this.IsPlayingAmbienceSFX != this.IsActive)
			{
				// The flag follows IsActive even when AmbienceSFX is empty, so no event is posted
				// then.
				this.IsPlayingAmbienceSFX = this.IsActive;
				if (this.AmbienceSFX != string.Empty)
				{
					if (this.IsActive)
					{
						PLMusic.PostEvent("play_" + this.AmbienceSFX, base.gameObject);
					}
					else
					{
						PLMusic.PostEvent("stop_" + this.AmbienceSFX, base.gameObject);
					}
				}
			}
		}
	}
}
