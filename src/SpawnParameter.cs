/*
 * Serializable name/value pair that PLSpawner looks up by name.
 */
using System;

[Serializable]
public class SpawnParameter
{
	public string Name;

	public string Value;
}
