/*
 * Empty MonoBehaviour whose Start and Update methods have no body.
 */
using UnityEngine;

public class PLStockStatusScreen : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
