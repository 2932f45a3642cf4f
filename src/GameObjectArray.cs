/*
 * Serializable holder for a GameObject array that other serialized fields can use as an element.
 */
using UnityEngine;

[System.Serializable]
public class GameObjectArray
{
	public GameObject[] Items;
}
