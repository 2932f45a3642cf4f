using UnityEngine;

public class PLRailgunTurret : PLTurret
{
	/// <summary>
	/// Turret subtype 0. The sub-type data argument is not used.
	/// </summary>
	public PLRailgunTurret(int inLevel = 0, int inSubTypeData = 0)
	{
		this.Name = "Railgun Turret";
		this.Desc = "Fires a fast, heavy slug.";
		this.m_Damage = 380f;
		base.SubType = 0;
		this.m_MarketPrice = 3500;
		this.m_MaxPowerUsage_Watts = 5000f;
		this.m_ProjSpeed = 1400f;
		this.FireDelay = 6f;
		this.TurretRange = 8000f;
		base.Level = inLevel;
	}

	protected override string GetTurretPrefabPath()
	{
		return "NetworkPrefabs/Component_Prefabs/RailgunTurret";
	}

	public override void Fire(int inProjID, Vector3 dir)
	{
		// The base firing logic runs first, then the animation speed and particles are added.
		base.Fire(inProjID, dir);
		if (this.TurretInstance != null)
		{
			Animation component = this.TurretInstance.GetComponent<Animation>();
			foreach (object obj in component)
			{
				AnimationState animationState = (AnimationState)obj;
				// All animation states are set to 8x speed, and this speed stays in place after
				// the shot.
				animationState.speed = 8f;
			}
		}
		// Like the block above, this code needs a TurretInstance, and it
		// requires at least two OptionalGameObjects.
		if (this.TurretInstance == null)
		{
			return;
		}
		ParticleSystem component2 = this.TurretInstance.OptionalGameObjects[0].GetComponent<ParticleSystem>();
		if (component2 != null)
		{
			component2.Emit(2);
		}
		ParticleSystem component3 = this.TurretInstance.OptionalGameObjects[1].GetComponent<ParticleSystem>();
		if (component3 != null)
		{
			component3.Emit(12);
		}
	}
}
