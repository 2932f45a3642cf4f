/*
 * Static IPD scale factors, one for the local pawn and one for the main camera.
 */
using UnityEngine;
using UnityEngine.VR;


public class PLVR : UnityEngine.MonoBehaviour
{
	public static float LocalPawnIPDScale = 0.85f;

	public static float MainCameraIPDScale = 0.15f;
}
