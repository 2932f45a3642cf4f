/*
 * On each enable, starts a loop that waits LoopTime seconds and then plays the Animation, so the
 * first play comes after one full wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PLLoopAnim : MonoBehaviour
{
	public float LoopTime;

	private void OnEnable()
	{
		base.StartCoroutine(this.RepeatAnimTimer());
	}

	private IEnumerator RepeatAnimTimer()
	{
		while (base.gameObject != null)
		{
			yield return new WaitForSeconds(this.LoopTime);
			base.GetComponent<Animation>().Play();
		}
		yield break;
	}
}
