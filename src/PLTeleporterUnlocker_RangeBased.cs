/*
 * Unlocks a teleport target once a team 0 pawn comes within UnlockRange. The master client makes
 * that decision and Photon serialization carries the flag to the other clients. Every client then
 * drives the light and particles from the flag: the light eases toward intensity 5 and flickers
 * for one second after the unlock.
 */
using UnityEngine;

public class PLTeleporterUnlocker_RangeBased : PLMonoBehaviour
{
	private PLTeleportationTargetInstance MyTTI;

	public float UnlockRange;

	private Light MyLight;

	private ParticleSystem MyPS;

	private float UnlockTime;

	protected override void Start()
	{
		MyTTI = GetComponent<PLTeleportationTargetInstance>();
		MyLight = GetComponent<Light>();
		MyPS = GetComponent<ParticleSystem>();
		// -1 means the unlock has not been seen yet; it is replaced once, on the first frame
		// Unlocked is true.
		UnlockTime = -1f;
	}

	protected override void Update()
	{
		base.Update();
		if (MyTTI != null && !MyTTI.Unlocked && PhotonNetwork.isMasterClient)
		{
			var allPawns = PLGameStatic.Instance.AllPawns;
			foreach (PLPawn pawn in allPawns)
			{
				if (!(pawn != null) || !(pawn.GetPlayer() != null) || pawn.GetPlayer().TeamID != 0)
				{
					continue;
				}
				float sqrDistance = Vector3.SqrMagnitude(pawn.transform.position - base.transform.position);
				// Comparing squared distances avoids a square root: with UnlockRange 10, a pawn 9
				// units away (81 < 100) unlocks the target.
				if (sqrDistance < UnlockRange * UnlockRange)
				{
					MyTTI.Unlocked = true;
				}
			}
		}
		if (MyTTI != null)
		{
			if (MyLight != null)
			{
				if (MyTTI.Unlocked)
				{
					MyLight.intensity = Mathf.Lerp(MyLight.intensity, 5f, Mathf.Clamp01(Time.deltaTime));
				}
				else
				{
					MyLight.intensity = 0f;
				}
				if (Time.time - UnlockTime < 1f)
				{
					// The flicker fades linearly: 0.5 s after unlock the added intensity is at
					// most 40 × 0.5 = 20.
					MyLight.intensity += Random.Range(0f, 1f) * Random.Range(0f, 1f) * 40f * (1f - Mathf.Clamp01(Time.time - UnlockTime));
				}
			}
			if (MyTTI.Unlocked && UnlockTime == -1f)
			{
				UnlockTime = Time.time;
				if (MyPS != null)
				{
					MyPS.Play();
				}
			}
		}
	}

	public virtual void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			if (MyTTI != null)
			{
				stream.SendNext(MyTTI.Unlocked);
			}
			else
			{
				stream.SendNext(false);
			}
		}
		else if (MyTTI != null)
		{
			// Non-master clients take the master's value here, which then triggers the same light
			// and particle effects locally.
			MyTTI.Unlocked = (bool)stream.ReceiveNext();
		}
	}
}
