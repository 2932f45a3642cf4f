/*
 * Posts the given event name through PLMusic on this object.
 */
using UnityEngine;

public class PLPlaySFXOnAnim : MonoBehaviour
{
	public void PlaySFX(string inEvent)
	{
		PLMusic.PostEvent(inEvent, base.gameObject);
	}
}
