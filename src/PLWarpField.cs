/*
 * Scrolls the renderer's main texture along V by Time.time multiplied by Speed.
 */
using UnityEngine;

public class PLWarpField : MonoBehaviour
{
	public float Speed;

	void Start()
	{
	}

	void Update()
	{
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0.0f, Time.time * Speed));
	}
}
