/*
 * Uses the mouse scroll wheel to zoom this object while the tab menu reports the pointer over the
 * item image. Each wheel unit moves it 0.015 units along its local z. Its local position is then
 * reset to (0, 0, z), with z clamped to 0.2–0.6.
 */
using UnityEngine;

public class PLInvItemRendererRoot : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		if (PLTabMenu.Instance != null && PLTabMenu.Instance.Inv_MouseOverItemImage)
		{
			base.transform.Translate(0f, 0f, Input.mouseScrollDelta.y * -0.015f);
			base.transform.localPosition = new Vector3(0f, 0f, Mathf.Clamp(base.transform.localPosition.z, 0.2f, 0.6f));
		}
	}
}
