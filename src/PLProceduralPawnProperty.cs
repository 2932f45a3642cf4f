/*
 * One serializable override entry; Type selects which value field PLProceduralPawn reads.
 */
using System;
using UnityEngine;

[Serializable]
public class PLProceduralPawnProperty
{
	public string Property;

	public EPPPType Type;

	public float PropertyFloat;

	public int PropertyInt;

	public Color PropertyColor;
}
