/*
 * Marks this component's game object in Awake so that it survives scene loads.
 */
using System;
using UnityEngine;

public class PLDontDestroyOnLoad : MonoBehaviour
{
	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}
}
