/*
 * Each frame moves ScrollPanel's local y by the mouse-wheel input times -70, starting from 40.
 */
using UnityEngine;

public class PLProgramManagerScreen : MonoBehaviour
{
	public UIPanel ScrollPanel;

	private float Scroll = 40f;

	private void Start()
	{
	}

	private void Update()
	{
		Scroll += Input.GetAxis("Mouse ScrollWheel") * -70f;
		ScrollPanel.cachedTransform.localPosition = new Vector3(ScrollPanel.cachedTransform.localPosition.x, Scroll, ScrollPanel.cachedTransform.localPosition.z);
	}
}
