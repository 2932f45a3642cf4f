/*
 * Stores a shadow distance value; its pre-render hook contains no code.
 */
using UnityEngine;

public class PLCustomShadowCamera : MonoBehaviour
{
	public float ShadowDistance;

	private void OnPreRender()
    {
    }
}
