/*
 * Posts the configured sound event on this object once, when it starts.
 */
using UnityEngine;

public class PLPlaySoundOnStart : MonoBehaviour
{
	public string Event = string.Empty;

	private void Start()
	{
		PLMusic.PostEvent(this.Event, base.gameObject);
	}
}
