/*
 * Keeps a static handle to itself and checks every frame, instantiating CameraSystemPrefab
 * whenever no PLCameraSystem instance exists.
 */
using UnityEngine;

public class PLCameraManager : MonoBehaviour
{
	private void Awake()
	{
		PLCameraManager.Instance = this;
	}

	private void Update()
	{
		PLCameraManager.Instance = this;
		if (PLCameraSystem.Instance == null)
		{
			UnityEngine.Object.Instantiate<GameObject>(this.CameraSystemPrefab);
		}
	}

	public static PLCameraManager Instance;

	public GameObject CameraSystemPrefab;
}
