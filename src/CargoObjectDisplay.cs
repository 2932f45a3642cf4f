/*
 * Plain holder with no methods, tying one displayed ship component to its scene objects,
 * renderers, index and hidden flag.
 */
using System;
using UnityEngine;

public class CargoObjectDisplay
{
	public GameObject RootObj;

	public Renderer RootObjRenderer;

	public GameObject DisplayObj;

	public Renderer[] DisplayObjRenderers;

	public PLShipComponent DisplayedItem;

	public int Index;

	public bool Hidden;
}
