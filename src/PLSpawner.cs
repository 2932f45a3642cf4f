/*
 * Scene marker that holds a spawn identifier and a list of name/value parameters, with a lookup by
 * name.
 */
using System.Collections.Generic;
using UnityEngine;

public class PLSpawner : MonoBehaviour
{
	/// <summary>
	/// Scans the list in order, so with duplicate names the first one wins. A missing name returns
	/// an empty string, the same as an empty value.
	/// </summary>
	public string GetParameterValue(string name)
	{
		foreach (SpawnParameter spawnParameter in this.Parameters)
		{
			if (spawnParameter.Name == name)
			{
				return spawnParameter.Value;
			}
		}
		return string.Empty;
	}

	public string Spawn;

	[SerializeField]
	public List<SpawnParameter> Parameters = new List<SpawnParameter>();
}
