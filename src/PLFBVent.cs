/*
 * Models a ship vent that opens during a toxic gas attack and can be shot. Update derives State
 * from health and the attack flag: 0 closed, 1 open, 2 damaged at half health or less, 3
 * destroyed. It swaps the mesh only when State changes, and drives gas emission and the ship's
 * acid boost from accumulated open time. OnWin enables win particles for 20 seconds.
 */
using UnityEngine;

public class PLFBVent : PLCombatTarget
{
	public Mesh ClosedMesh;

	public Mesh OpenMesh;

	public Mesh DamagedMesh;

	public Mesh DestroyedMesh;

	public GameObject Visual;

	public ParticleSystem GasPSSys;

	public ParticleSystem WinPSSys;

	public ParticleSystem SparksPSSys;

	private ParticleSystem.EmissionModule GasPSSys_Emm;

	private ParticleSystem.EmissionModule WinPSSys_Emm;

	public PLFluffyShipInfo MyShip;

	private MeshRenderer MyRenderer;

	private MeshFilter MyFilter;

	public int State;

	private int visualState;

	public int VentID;

	private float lastDamagedToggleTimeEnabled;

	private float timeVentHasBeenOpen;

	private bool hasPlayedGas;

	private float LastWinTime;

	protected override void Start()
	{
		base.Start();
		MyRenderer = Visual.GetComponent<MeshRenderer>();
		MyFilter = Visual.GetComponent<MeshFilter>();
		GasPSSys_Emm = GasPSSys.emission;
		WinPSSys_Emm = WinPSSys.emission;
		PLGameStatic.Instance.AllFBVents.Add(this);
	}

	public override bool ShouldTakeDamage()
	{
		// Closed or destroyed vents ignore damage.
		return base.ShouldTakeDamage() && (State == 1 || State == 2);
	}

	public override bool ShouldShowInHUD()
	{
		return false;
	}

	public override void TakeDamage(float inDmg, bool combat, int attackerCombatTargetID)
	{
		base.TakeDamage(inDmg, combat, attackerCombatTargetID);
		// Sparks scale with damage, capped at 20 particles per hit.
		SparksPSSys.Emit((int)Mathf.Clamp(inDmg, 0f, 20f));
	}

	public void OnWin()
	{
		LastWinTime = Time.time;
	}

	protected override void Update()
	{
		base.Update();
		bool flag = MyShip != null && MyShip.ToxicGasAttackActive;
		// Health is checked first, so a destroyed vent stays in State 3 even after the attack
		// ends.
		if (Health <= 0f)
		{
			State = 3;
		}
		else if (flag && Health <= MaxHealth * 0.5f)
		{
			State = 2;
		}
		else if (flag)
		{
			State = 1;
		}
		else
		{
			State = 0;
		}
		WinPSSys_Emm.enabled = Time.time - LastWinTime < 20f;
		// visualState holds the last applied state, so the mesh is reassigned only on a change.
		if (State != visualState)
		{
			visualState = State;
			switch (State)
			{
			case 0:
			default:
				MyFilter.mesh = ClosedMesh;
				break;
			case 1:
				MyFilter.mesh = OpenMesh;
				break;
			case 2:
				MyFilter.mesh = DamagedMesh;
				break;
			case 3:
				MyFilter.mesh = DestroyedMesh;
				break;
			}
		}
		// Ramps from accumulated open time and is full after about 6.7 seconds. Two seconds open
		// gives 0.3, a gas rate of 3 and an acid boost of 0.003 per second; the value is taken
		// before this frame's increment.
		float num = Mathf.Clamp01(timeVentHasBeenOpen * 0.15f);
		if (State == 1)
		{
			timeVentHasBeenOpen += Time.deltaTime;
			if (!hasPlayedGas)
			{
				PLMusic.PostEvent("play_sx_ship_biscuit_gas", base.gameObject);
				hasPlayedGas = true;
			}
			GasPSSys_Emm.enabled = true;
			GasPSSys_Emm.rateOverTimeMultiplier = 10f * num;
			if (MyShip != null)
			{
				MyShip.AcidicAtmoBoostAlpha += Time.deltaTime * 0.01f * num;
			}
		}
		else if (State == 2)
		{
			// Damaged vents gain open time at half speed and sputter gas at a random rate,
			// re-rolled every 0.52 to 0.77 seconds.
			timeVentHasBeenOpen += Time.deltaTime * 0.5f;
			if (Time.time - lastDamagedToggleTimeEnabled > 0.77f)
			{
				lastDamagedToggleTimeEnabled = Time.time - Random.value * 0.25f;
				GasPSSys_Emm.rateOverTimeMultiplier = Random.value * 2f;
			}
			if (MyShip != null)
			{
				MyShip.AcidicAtmoBoostAlpha += Time.deltaTime * 0.005f * num;
			}
		}
		else
		{
			// When closed, open time drains at one per second and is clamped at zero below. The
			// gas sound flag resets so the sound replays on the next opening.
			timeVentHasBeenOpen -= Time.deltaTime;
			GasPSSys_Emm.enabled = false;
			hasPlayedGas = false;
			PLMusic.PostEvent("stop_sx_ship_biscuit_gas", base.gameObject);
		}
		timeVentHasBeenOpen = Mathf.Clamp(timeVentHasBeenOpen, 0f, float.MaxValue);
	}
}
