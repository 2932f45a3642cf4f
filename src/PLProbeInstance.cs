/*
 * Flies a probe missile from a start point to an end point on the estimated server clock, so
 * clients place it by time rather than by frame count. Each frame it computes progress from the
 * start and end milliseconds and lerps the position. It toggles the flare and trail layer when
 * local visibility changes. At the end it spawns the explosion, stops the loop sound and destroys
 * itself. Setup must run before the first Update.
 */
using System;
using UnityEngine;

public class PLProbeInstance : MonoBehaviour
{
	public void Setup(Vector3 inStartPos, Quaternion inStartRot, int inStartMs, int inPlayerIDOwner, int inEndMs, Vector3 inEndPos)
	{
		// The start point is lowered one unit below the given position.
		this.startPos = inStartPos - Vector3.up;
		this.startRot = inStartRot;
		this.startMs = inStartMs;
		this.playerIDOwner = inPlayerIDOwner;
		this.endPos = inEndPos;
		this.endMs = inEndMs;
		PLMusic.PostEvent("play_sx_ship_generic_probe_missile_loop", base.gameObject);
	}

	public void Update()
	{
		// Progress is 1 minus remaining time over total time, clamped to 0..1. Example: start
		// 1000, end 3000 and server at 2500 gives 1 - 500/2000 = 0.75.
		float num = 1f - Mathf.Clamp01((this.endMs - PLServer.Instance.GetEstimatedServerMs()) / (float)(this.endMs - this.startMs));
		base.transform.position = Vector3.Lerp(this.startPos, this.endPos, num);
		bool flag = false;
		// Visible only when the local player exists and is off planet, and the player ship is
		// absent or not warping.
		if (PLNetworkManager.Instance.LocalPlayer != null && !PLNetworkManager.Instance.LocalPlayer.OnPlanet && (PLEncounterManager.Instance.PlayerShip == null || !PLEncounterManager.Instance.PlayerShip.InWarp))
		{
			flag = true;
		}
		// firstFrameSetupAsVisible forces the first frame to apply a state even when it equals the
		// cached default of false.
		if (flag != this.cachedAsVisible || this.firstFrameSetupAsVisible)
		{
			this.firstFrameSetupAsVisible = false;
			this.cachedAsVisible = flag;
			if (flag)
			{
				this.Flare.enabled = true;
				this.TrailPS.gameObject.layer = 0;
			}
			else
			{
				this.Flare.enabled = false;
				this.TrailPS.gameObject.layer = 26;
			}
		}
		// The 0.999 threshold ends the flight once progress is effectively complete.
		if (num >= 0.999f)
		{
			if (this.Explosion != null)
			{
				UnityEngine.Object.Instantiate<GameObject>(this.Explosion, this.endPos, base.transform.rotation);
			}
			PLMusic.PostEvent("stop_sx_ship_generic_probe_missile_loop", base.gameObject);
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public int GetPlayerIDOwner()
	{
		return this.playerIDOwner;
	}

	public ParticleSystem TrailPS;

	public ProFlare Flare;

	public GameObject Explosion;

	private Vector3 startPos;

	private Quaternion startRot;

	private int startMs;

	private Vector3 endPos;

	private int endMs;

	private int playerIDOwner;

	private bool cachedAsVisible;

	private bool firstFrameSetupAsVisible = true;
}
