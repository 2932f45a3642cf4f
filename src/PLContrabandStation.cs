/*
 * MonoBehaviour with empty Start and Update, so it adds no behavior of its own.
 */
using UnityEngine;

public class PLContrabandStation : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
