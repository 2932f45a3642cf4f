/*
 * Holds an AudioListener reference assigned in the inspector.
 */
using UnityEngine;

public class PLGameOverCamera : MonoBehaviour
{
	public AudioListener MyAudioListener ;
}
