/*
 * Drives a spinning blade's sparks, light and looping sound. Collision code sets SparkAmt to 1,
 * and Update decays it toward zero, scaling particle emission and light intensity from it. The
 * loop sound starts once, after the player has spent over a second in the encounter and since
 * warping, and it is stopped on destroy.
 */
using UnityEngine;

public class PLDeathseekerBlade : MonoBehaviour
{
	public ParticleSystem MyPS;
	public Light MyLight;
	public float SparkAmt;
	public Collider MyCollider;
	private bool HasAkGameObjBeenSetup;
	private bool HasSFXBegun;
	
	private void Update()
	{
		// Decays about 8× per second: at 60 fps each frame keeps roughly 87 percent, so sparks
		// fade in well under a second.
		this.SparkAmt = Mathf.Lerp(this.SparkAmt, 0f, Mathf.Clamp01(8f * Time.deltaTime));
		if (this.MyPS != null)
		{
			this.MyPS.emissionRate = 1100f * this.SparkAmt;
		}
		if (this.MyLight != null)
		{
			this.MyLight.intensity = 8f * this.SparkAmt;
		}

		if (PLMusic.IsWWiseLibCallSuccessful() && !this.HasAkGameObjBeenSetup)
        {
			this.HasAkGameObjBeenSetup = true;
			// Runs once, after the Wwise library first reports a successful call.
			AkSoundEngine.SetActiveListeners(this.gameObject, 2u);
		}

		if (!this.HasSFXBegun && PLEncounterManager.Instance.GetCPEI() != null && PLEncounterManager.Instance.GetCPEI().GetTimePlayerInEncounter() > 1f && PLEncounterManager.Instance.PlayerShip != null && PLEncounterManager.Instance.PlayerShip.MyShipControl != null && PLEncounterManager.Instance.PlayerShip.MyShipControl.TimeSinceWarp > 1f)
		{
			this.HasSFXBegun = true;
			PLMusic.PostEvent("play_sx_ship_enemy_deathseeker_blade", this.gameObject);
		}

		// Spins 900 degrees per second around the local X axis.
		base.transform.Rotate(Vector3.right, UnityEngine.Time.deltaTime * 900f, Space.Self);
	}


	private void OnDestroy()
	{
		// Stops only a sound that was started, and skips posting while the network manager is
		// shutting down.
		if (this.HasSFXBegun && !PLNetworkManager.Instance.IsShuttingDown)
        {
			PLMusic.PostEvent("stop_sx_ship_enemy_deathseeker_blade", this.gameObject);
        }
	}
}
