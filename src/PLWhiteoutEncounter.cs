/*
 * Arrival plays out in two stages, tracked by two flags. OnEndWarp sets the first flag, which lets
 * this encounter override exposure and makes Update ramp an extra boost toward 12. A coroutine
 * then moves every player to sub hub 9001 about two seconds later and sets the second flag. After
 * that, the boost fades to 0, and the fog values, fog color, late-fog display and both culling
 * masks are replaced with fixed values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PLWhiteoutEncounter : PLPersistantEncounterInstance
{
	public PLWhiteoutEncounter(PLEncounter inEncounter, int inScenarioID) : base(inEncounter, inScenarioID)
	{
		this.LevelID = 38;
	}

	public override void Update()
	{
		base.Update();
		if (base.PlayerInEncounter)
		{
			if (this.playerInSectorAfterWarp)
			{
				if (!this.playerInSectorAfterWhiteout)
				{
					// Frame-rate dependent easing: each frame closes a Time.deltaTime share of the
					// gap, about 1/60 at 60 fps.
					this.ExposureBoost = Mathf.Lerp(this.ExposureBoost, 12f, Time.deltaTime * 1f);
					return;
				}
				this.ExposureBoost = Mathf.Lerp(this.ExposureBoost, 0f, Time.deltaTime * 1f);
				return;
			}
			else
			{
				// Until a warp ends here, the boost is held at 0.
				this.ExposureBoost = 0f;
			}
		}
	}

	public override bool ShouldOverrideExposureBoost()
	{
		return this.playerInSectorAfterWarp;
	}

	/// <summary>
	/// Adds this encounter's boost to the viewed pawn's own lerped boost, or uses it alone when no
	/// pawn is viewed.
	/// </summary>
	public override float OverrideExposureBoost()
	{
		float boost = 0f;
		if (PLNetworkManager.Instance.ViewedPawn != null)
		{
			boost += PLNetworkManager.Instance.ViewedPawn.LerpedExposureBoost;
		}
		return boost + this.ExposureBoost;
	}

	public override void OnEndWarp()
	{
		base.OnEndWarp();
		this.playerInSectorAfterWarp = true;
		PLNetworkManager.Instance.StartCoroutine(this.DelayedEnterSector());
	}

	/// <summary>
	/// Waits for end of frame plus 2 seconds, then moves each non-null player to sub hub 9001 with
	/// TTIID 0. The whiteout flag is set one more end of frame later, so the fog and culling
	/// overrides begin after the move.
	/// </summary>
	private IEnumerator DelayedEnterSector()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(2f);
		foreach (PLPlayer player in PLServer.Instance.AllPlayers)
		{
			if (player != null)
			{
				player.SetSubHubAndTTIID(9001, 0);
			}
		}
		yield return new WaitForEndOfFrame();
		this.playerInSectorAfterWhiteout = true;
	}

	/// <summary>
	/// After the whiteout: amount 1 for normal fog and 29 for late fog; the other fog getters
	/// likewise return fixed values.
	/// </summary>
	public override float GetFogAmt(bool isLateFog)
	{
		if (this.playerInSectorAfterWhiteout)
		{
			if (!isLateFog)
			{
				return 1f;
			}
			return 29f;
		}
		return base.GetFogAmt(isLateFog);
	}

	public override float GetFogMaxAmt(bool isLateFog)
	{
		if (this.playerInSectorAfterWhiteout)
		{
			if (!isLateFog)
			{
				return 1f;
			}
			return 0.5f;
		}
		return base.GetFogMaxAmt(isLateFog);
	}

	public override float GetFogMultiplier(bool isLateFog)
	{
		if (this.playerInSectorAfterWhiteout)
		{
			if (!isLateFog)
			{
				return 1f;
			}
			return 1f;
		}
		return base.GetFogMultiplier(isLateFog);
	}

	public override Color GetFogColor(bool isLateFog)
	{
		if (this.playerInSectorAfterWhiteout)
		{
			if (!isLateFog)
			{
				// White times 8 gives an over-bright fog color for both fog layers.
				return Color.white * 8f;
			}
			return Color.white * 8f;
		}
		return base.GetFogColor(isLateFog);
	}

	public override int LocalPawnCameraCullingLayerOverride()
	{
		return 16786432;
	}

	public override bool ShouldOverrideLocalPawnCameraCullingLayer()
	{
		return this.playerInSectorAfterWhiteout;
	}

	public override bool ShouldOverrideMainCameraCullingLayer()
	{
		return this.playerInSectorAfterWhiteout;
	}

	/// <summary>
	/// A zero mask makes the main camera render no layers once the whiteout flag is set.
	/// </summary>
	public override int MainCameraCullingLayerOverride()
	{
		return 0;
	}

	public override bool ShouldOverrideShowLateFog()
	{
		return this.playerInSectorAfterWhiteout;
	}

	public override bool OverrideShowLateFog()
	{
		return true;
	}

	/// <summary>
	/// Set in OnEndWarp; this class never clears it.
	/// </summary>
	private bool playerInSectorAfterWarp;

	private bool playerInSectorAfterWhiteout;

	private float ExposureBoost;
}
