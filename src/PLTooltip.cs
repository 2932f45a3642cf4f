/*
 * Queues tooltip requests in one static list emptied every Update; OnGUI draws only the first
 * queued request, at depth -2 so it sits over default-depth GUI.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLTooltip : MonoBehaviour
{
	private void Update()
	{
		AllTooltipRequests.Clear();
	}

	private void OnGUI()
	{
		GUI.depth = -2;
		if (PLTooltip.AllTooltipRequests.Count > 0)
		{
			PLTooltip.AllTooltipRequests[0].Draw();
		}
	}

	public static void AddRequest(PLTooltipRequest inRequest)
	{
		PLTooltip.AllTooltipRequests.Add(inRequest);
	}

	public static List<PLTooltipRequest> AllTooltipRequests = new List<PLTooltipRequest>();
}
