/*
 * Holds scene references for one turret: firing points, projectile, HUD, camera, lights,
 * animations and renderers. On Awake it runs the base setup first, then marks its GameObject to
 * survive scene loads.
 */
using UnityEngine;

public class PLTurretInstance : PLMonoBehaviour
{
	public Transform FiringLoc;
	public GameObject Proj;
	public GameObject Targeting;
	public PLTurretHUD TurretHUD;
	public Transform MyCameraTransform;
	public Transform RefJoint;
	public Light[] TurretLights;
	public PLTurret MyTurret;
	public string FireAnimationName;
	public string AltFireAnimationName;
	public string WarmupAnimationName;
	public string CooldownAnimationName;
	public Animation TurretAnimation;
	public Transform OptionalSecondaryFiringLoc;
	public GameObject[] OptionalGameObjects;
	public GameObject BeamObject;
	public Renderer BeamObjectRenderer;
	public Renderer[] MyMainRenderers;

	protected override void Awake()
	{
		base.Awake();

		DontDestroyOnLoad(gameObject);
	}
}
