using UnityEngine;

public class PLPlaySFXOnTrigger : MonoBehaviour
{
	public string playEvent = string.Empty;

	public BoxCollider collider;

	private bool IsCollide;

	private void Start()
	{
		collider = GetComponentInChildren<BoxCollider>();
	}

	private void Update()
	{
		if (collider != null)
		{
			// While IsCollide is false the collider stays enabled as a trigger; nothing shown ever
			// sets IsCollide.
			collider.enabled = !IsCollide;
			collider.isTrigger = !IsCollide;
		}
	}

	private void OnTriggerEnter(Collider trigger)
	{
		// An empty event name plays nothing.
		if (playEvent != string.Empty)
		{
			PLMusic.PostEvent(playEvent, base.gameObject);
		}
	}
}
