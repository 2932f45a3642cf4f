/*
 * Five connection states; Disconnected is 0, so it is the default value.
 */
using UnityEngine;

public enum ConnectionState
{
	Disconnected,
	Connecting,
	Connected,
	Disconnecting,
	InitializingApplication
}
