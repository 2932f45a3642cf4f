/*
 * Starts and stops a looping audio event as the local player enters or leaves the emitter's
 * setting. It posts play_ or stop_ plus the event name only when the wanted state changes.
 */
using UnityEngine;

public class PLAmbientSFXControl : MonoBehaviour
{
	public string Event;

	private bool m_IsOnShip;

	private bool m_IsPlaying;

	private bool m_SFXEnabled = true;

	[HideInInspector]
	public PLInterior Interior;

	public bool SFXEnabled
	{
		get
		{
			return m_SFXEnabled;
		}
		set
		{
			m_SFXEnabled = value;
		}
	}

	public bool IsPlaying
	{
		get
		{
			return m_IsPlaying;
		}
		set
		{
			m_IsPlaying = value;
		}
	}

	private void Start()
	{
		Reset();
	}

	public void Reset()
	{
		Interior = GetComponentInParent<PLInterior>();
		m_IsOnShip = GetComponentInParent<PLShipConnection>() != null;
		IsPlaying = false;
	}

	private void Update()
	{
		if (PLNetworkManager.Instance != null && PLNetworkManager.Instance.LocalPlayer != null)
		{
			// The XOR makes the sound audible when the player is on a planet and the emitter is
			// not on a ship, or the player is off-planet and the emitter is on a ship. The player
			// must also be in the same interior.
			bool flag = PLNetworkManager.Instance.LocalPlayer.OnPlanet ^ m_IsOnShip;
			flag &= PLNetworkManager.Instance.LocalPlayer.CurrentInterior == Interior;
			flag &= m_SFXEnabled;
			if (flag != IsPlaying)
			{
				if (flag)
				{
					PLMusic.PostEvent("play_" + Event, base.gameObject);
				}
				else
				{
					PLMusic.PostEvent("stop_" + Event, base.gameObject);
				}
				IsPlaying = flag;
			}
		}
	}

	private void OnDestroy()
	{
		if (!PLNetworkManager.Instance.IsShuttingDown && IsPlaying)
		{
			PLMusic.PostEvent("stop_" + Event, base.gameObject);
		}
	}
}
