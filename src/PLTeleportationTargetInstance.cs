/*
 * Marks a teleport destination and, every frame, copies its Unlocked flag into the linked
 * persistent encounter's data as "true" or "false", keyed by the target name.
 */
using UnityEngine;

public class PLTeleportationTargetInstance : MonoBehaviour
{
	public string TeleporterTargetName;

	public PLInterior MyInterior;

	private PLAmbientSFXControl AmbientSFX;

	[HideInInspector]
	public PLPersistantEncounterInstance MyPEI;

	public bool Unlocked = true;

	private void Start()
	{
		AmbientSFX = base.gameObject.AddComponent<PLAmbientSFXControl>();
		AmbientSFX.Event = "sx_ship_generic_ambience_teleporter";
	}

	private void Update()
	{
		if (MyPEI != null)
		{
			MyPEI.MyPersistantData.MiscPersistantData[TeleporterTargetName] = ((!Unlocked) ? "false" : "true");
		}
	}
}
