/*
 * Each frame, shows elapsed game time on a label found by name.
 */
using UnityEngine;

public class PLTest : MonoBehaviour
{
	
	private void Start()
	{
	}

	private void Update()
	{
        GameObject.Find("TestLabel").GetComponent<UILabel>().text = "test: \n" + Time.time.ToString("0.00");
	}
}
