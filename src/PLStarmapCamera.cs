/*
 * Holds the camera reference used for the starmap view.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class PLStarmapCamera : MonoBehaviour
{

	public Camera MyCamera;

}
