/*
 * Holds one timed effect on a pawn, with its start, end, strength, area range and visual prefab.
 * The constructor fills these from the effect type: a default duration of 120000, or 300000 for
 * the two team types and revival, and a range of 7 for the team types only. It then scales that
 * duration by strength to set EndTime. GetTypeAsString maps the type to display text.
 */
using System;
using UnityEngine;

public class PawnStatusEffect
{
	public PawnStatusEffect(int start, EPawnStatusEffectType type, float strength)
	{
		this.StartTime = start;
		this.Type = type;
		this.Strength = strength;
		this.Range = 0f;
		this.DefaultDurationMs = 120000;
		switch (type)
		{
		case EPawnStatusEffectType.SPICY_TEAM:
		case EPawnStatusEffectType.HEAL_TEAM:
			this.Range = 7f;
			this.DefaultDurationMs = 300000;
			break;
		case EPawnStatusEffectType.REVIVAL:
			this.DefaultDurationMs = 300000;
			break;
		}
		// Only the two team types get a prefab. Every other type keeps the empty name from the
		// field initializer and a zero offset.
		switch (type)
		{
		case EPawnStatusEffectType.HEAL_TEAM:
			this.PawnEffectPrefabName = "HealBerryAOE";
			this.PawnEffectPrefab_Offset = new Vector3(0f, -1f, 0f);
			break;
		case EPawnStatusEffectType.SPICY_TEAM:
			this.PawnEffectPrefabName = "SpicyAOE";
			this.PawnEffectPrefab_Offset = new Vector3(0f, -1f, 0f);
			break;
		}
		// Example: HEAL_TEAM starting at 1000 with strength 0.5 gives EndTime 1000 +
		// RoundToInt(300000 * 0.5) = 151000.
		this.EndTime = start + Mathf.RoundToInt(this.DefaultDurationMs * strength);
	}

	public string GetTypeAsString()
	{
		switch (this.Type)
		{
		case EPawnStatusEffectType.ACCURACY:
			return "Accuracy Bonus";
		case EPawnStatusEffectType.EMERGENCY:
			return "Fire Resistance";
		case EPawnStatusEffectType.GRENADE_DMG_UP:
			return "Increased grenade damage";
		case EPawnStatusEffectType.HEAL_TEAM:
			return "Health Regen";
		case EPawnStatusEffectType.HEALTH_REGEN:
			return "Health Regen";
		case EPawnStatusEffectType.HEARTY:
			return "Damage Resistance";
		case EPawnStatusEffectType.LUCKY:
			return "Increased biscuit sell success chance";
		case EPawnStatusEffectType.MOLTEN:
			return "Damaging nearby enemies";
		case EPawnStatusEffectType.OXYGEN:
			return "Oxygen Bonus";
		case EPawnStatusEffectType.REVIVAL:
			return "Long Life Biscuit";
		case EPawnStatusEffectType.SPICY:
			return "Increased weapon damage";
		case EPawnStatusEffectType.SPICY_TEAM:
			return "Increased weapon damage";
		case EPawnStatusEffectType.STAMINA:
			return "Stamina Bonus";
		case EPawnStatusEffectType.SUPER_FULL:
			return "Super Full";
		case EPawnStatusEffectType.GUN_COOLING:
			return "Gun Cooling";
		case EPawnStatusEffectType.LIFESTEAL:
			return "Lifesteal";
		// Any type not listed here gets an empty label.
		default:
			return string.Empty;
		}
	}

	public int StartTime;

	public int EndTime;

	public int DefaultDurationMs;

	public float Strength;

	public float Range;

	public EPawnStatusEffectType Type;

	public string PawnEffectPrefabName = string.Empty;

	public Vector3 PawnEffectPrefab_Offset;
}
