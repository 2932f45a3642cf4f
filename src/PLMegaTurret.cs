/*
 * Implements the charged main beam cannon. Fire only starts a charge, with a deadline 3000 ms
 * ahead on the estimated server clock. Tick adds up charge time while the trigger is held and
 * drives the beam visuals; once the ship's main turret activation time has passed, Tick calls
 * ChargeComplete. ChargeComplete sphere-casts along the barrel, detonates a mine, schedules
 * delayed damage to another ship or spawns an explosion, then tests swarm colliders up to the hit
 * distance. Damage peaks when the visible charge level matches a fixed target and falls toward a
 * floor of 150. Each completed shot ends by resetting all charge state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PLMegaTurret : PLTurret
{
    /// <summary>
    /// Seconds accumulated by Tick while m_IsCharging is set; ChargeComplete resets it to zero.
    /// </summary>
    private float m_ChargeLevel;
    /// <summary>
    /// Seconds the trigger was held during the charge. ChargeComplete and DelayedMegaTurretDamage
    /// turn this into damage, so it decides how hard a shot hits.
    /// </summary>
    private float m_VisibleChargeLevel;
    private bool m_IsCharging;
    private bool m_IsVisiblyCharging;
    /// <summary>
    /// Projectile IDs already accepted by ShouldProcessProj.
    /// </summary>
    private List<int> ProcessedProjs;
    /// <summary>
    /// Beam length in world units. It is 20000 while charging or after a miss, and the hit distance
    /// after a hit. It also caps how far the swarm collider test reaches.
    /// </summary>
    protected float LaserDist;
    protected float LaserBaseRadius;
    /// <summary>
    /// Projectile ID saved by Fire and sent with every damage call made for that shot.
    /// </summary>
    private int m_StoredProjID;
    protected Color BeamColor;
    private PLBottomRightMenuSubItemTwoLines EBombCooldownSubMenuItem;
    /// <summary>
    /// Passed unchanged to every MegaTurretExplosion call this class makes.
    /// </summary>
    protected int MegaTurretExplosionID;

    /// <summary>
    /// Main turret subtype 0: sits in the main turret slot, on the "Main Turret" power bar (10),
    /// and can launch tracker missiles. Damage is the full-charge value (at least 150 lands). The
    /// sub-type data argument is not used.
    /// </summary>
    public PLMegaTurret(int inLevel = 0, int inSubTypeData = 0)
    {
        this.ActualSlotType = ESlotType.E_COMP_MAINTURRET;
        this.IsMainTurret = true;
        this.SysInstConduit = 10;
        this.HasTrackingMissileCapability = true;
        // Must exist before ShouldProcessProj runs, because that method reads it without a null
        // check.
        this.ProcessedProjs = new List<int>();
        this.BeamColor = Color.red;
        this.Name = "Main Turret";
        this.Desc = "The ship's main beam cannon. Release the trigger at the right moment of the charge for full damage.";
        // Full-charge damage ceiling. The damage formula blends between 150 and this value, then
        // applies the level and ship multipliers.
        this.m_Damage = 1500f;
        this.SubType = 0;
        this.m_MarketPrice = 8000;
        this.m_MaxPowerUsage_Watts = 12000f;
        this.FireDelay = 15f;
        this.TurretRange = 10600f;
        this.Level = inLevel;
    }
    /// <summary>
    /// Maps a saved subtype to a main turret class: 1 is the C.U. variant and 2 is the Keeper Beam.
    /// Subtype 0 and any unknown value fall through to the plain PLMegaTurret. Every branch builds
    /// the turret at level 0.
    /// </summary>
    public new static PLShipComponent CreateMainTurretFromHash(int inSubType, int inLevel, int inSubTypeData)
    {
        switch (inSubType)
        {
            case 0:
                default:
                    return new PLMegaTurret();
            case 1:
                return new PLMegaTurretCU(0, 1);
            case 2:
                return new PLMegaTurret_KeeperBeam(0, 1);
        }
    }

    public override void Equip()
    {
        base.Equip();
    }

    protected override string GetTurretPrefabPath()
    {
        return "NetworkPrefabs/Component_Prefabs/MegaTurret";
    }

    public override void Fire(int inProjID, Vector3 dir)
    {
        // Clears the base turret's charge before this cannon's own charge cycle starts.
        this.ChargeAmount = 0.0f;
        this.m_StoredProjID = inProjID;
        PLPlayer controllingPlayer = PLServer.Instance.GetPlayerFromPlayerID(this.ShipStats.Ship.GetCurrentTurretControllerPlayerID(this.TurretID));
        bool operatedByBot = false;
        if (controllingPlayer != null)
            operatedByBot = controllingPlayer.IsBot;
        // Only one client starts the charge: the local controller of this turret, or the master
        // client when a bot or a drone operates it. A client with no local player ID (-1) never
        // starts one.
        if ((!PhotonNetwork.isMasterClient || !operatedByBot && !this.ShipStats.Ship.IsDrone) && PLNetworkManager.Instance.LocalPlayerID != this.ShipStats.Ship.GetCurrentTurretControllerPlayerID(this.TurretID) || PLNetworkManager.Instance.LocalPlayerID == -1)
            return;
        // The same deadline (estimated server ms plus 3000) goes to the other clients by RPC and
        // to the local server object directly, because PhotonTargets.Others skips the sender.
        PLServer.Instance.photonView.RPC("ClientMainTurretChargeBegin", PhotonTargets.Others, this.ShipStats.Ship.ShipID, PLServer.Instance.GetEstimatedServerMs() + 3000);
        PLServer.Instance.ClientMainTurretChargeBegin(this.ShipStats.Ship.ShipID, PLServer.Instance.GetEstimatedServerMs() + 3000);
    }

    /// <summary>
    /// Auto-aim is on when a bot controls the turret or the ship is a drone.
    /// </summary>
    protected override bool AutoAimTrackingIsEnabled()
    {
        PLPlayer controllingPlayer = PLServer.Instance.GetPlayerFromPlayerID(this.ShipStats.Ship.GetCurrentTurretControllerPlayerID(this.TurretID));
        bool operatedByBot = false;
        if (controllingPlayer != null && controllingPlayer.IsBot)
            operatedByBot = true;
        if (!operatedByBot)
            return this.ShipStats.Ship.IsDrone;
        return true;
    }

    public override void AddStats(PLShipStats inStats)
    {
        base.AddStats(inStats);
        // Within one second of firing, the ship's EM signature rises by one minus the seconds
        // elapsed. For example, 0.25 s after the shot it adds 0.75. From one second on, nothing is
        // added.
        if ((double) Time.time - this.LastFireTime >= 1.0)
            return;
        inStats.EMSignature += 1f - Mathf.Clamp01(Time.time - this.LastFireTime);
    }

    protected override string GetDamageTypeString()
    {
        return "ENERGY (BEAM)";
    }

    /// <summary>
    /// Tests the segment from 5 units ahead of the firing point out to laserDist against every
    /// swarm collider sphere on every ship. It returns the collider whose intersection lies closest
    /// to the firing point. numHit counts each collider crossed at least once, not each
    /// intersection point. When nothing is crossed, it returns null with a zero location and a
    /// count of 0.
    /// </summary>
    private PLSwarmCollider GetHitSwarmCollider(float laserDist, out Vector3 hitLoc, out int numHit)
    {
        PLSwarmCollider closestCollider = null;
        Vector3 closestHitLoc = Vector3.zero;
        float closestSqrDist = float.MaxValue;
        int hitCount = 0;
        foreach (PLShipInfoBase ship in PLEncounterManager.Instance.AllShips.Values)
        {
            if (ship != null)
            {
                foreach (PLSwarmCollider swarmCollider in ship.OptionalSwarmColliders)
                {
                    bool wasHit = false;
                    // The segment starts 5 units out rather than at the barrel itself.
                    foreach (Vector3 intersection in PLSwarmCollider.FindLineSphereIntersections(this.TurretInstance.FiringLoc.transform.position + this.TurretInstance.FiringLoc.transform.forward * 5f, this.TurretInstance.FiringLoc.transform.position + this.TurretInstance.FiringLoc.transform.forward * laserDist, swarmCollider.transform.position, swarmCollider.ColliderRadius))
                    {
                        wasHit = true;
                        float sqrDist = (this.TurretInstance.FiringLoc.transform.position - intersection).sqrMagnitude;
                        if ((double) sqrDist < (double) closestSqrDist)
                        {
                            closestCollider = swarmCollider;
                            closestSqrDist = sqrDist;
                            closestHitLoc = intersection;
                        }
                    }
                    if (wasHit)
                        ++hitCount;
                }
            }
        }
        if (closestCollider != null)
        {
            hitLoc = closestHitLoc;
            numHit = hitCount;
            return closestCollider;
        }
        hitLoc = Vector3.zero;
        numHit = 0;
        return null;
    }

    /// <summary>
    /// Returns true only the first time a given projectile ID is seen and false on every later
    /// call. This lets one projectile be handled once.
    /// </summary>
    public bool ShouldProcessProj(int ProjID)
    {
        if (this.ProcessedProjs.Contains(ProjID))
            return false;
        this.ProcessedProjs.Add(ProjID);
        return true;
    }

    private void ChargeComplete(int inProjID, Vector3 dir)
    {
        this.LastFireTime = Time.time;
        // Recoil: an impulse of 1200 against the firing direction, applied at the turret's
        // position on the ship's exterior rigidbody.
        this.ShipStats.Ship.Exterior.GetComponent<Rigidbody>().AddForceAtPosition(-1200f * dir, this.TurretInstance.transform.position, ForceMode.Impulse);
        this.CurrentCameraShake += 2f;
        PLMusic.PostEvent("play_ship_generic_external_weapon_maingun_shoot", this.TurretInstance.gameObject);
        PLPlayer controllingPlayer = PLServer.Instance.GetPlayerFromPlayerID(this.ShipStats.Ship.GetCurrentTurretControllerPlayerID(this.TurretID));
        bool operatedByBot = false;
        if (controllingPlayer != null)
            operatedByBot = controllingPlayer.IsBot;
        Ray ray = new Ray(this.TurretInstance.FiringLoc.position, this.TurretInstance.FiringLoc.forward);
        RaycastHit hitInfo = new RaycastHit();
        // Layer mask passed to the sphere cast below.
        int layerMask = 524289;
        int originalLayer = this.ShipStats.Ship.Exterior.GetComponent<Collider>().gameObject.layer;
        // The ship's own exterior collider moves to layer 31 during the cast. It is put back after
        // the try/catch, which swallows any exception, so the restore and the state reset below
        // always run.
        this.ShipStats.Ship.Exterior.GetComponent<Collider>().gameObject.layer = 31;
        try
        {
            // A 4-unit-radius sphere cast along the barrel, with range 10600 to match TurretRange.
            if (Physics.SphereCast(ray, 4f, out hitInfo, 10600f, layerMask))
            {
                PLShipInfoBase hitShip = null;
                if (hitInfo.collider != null)
                    hitShip = hitInfo.collider.GetComponentInParent<PLShipInfoBase>();
                PLProximityMine hitMine = null;
                // A mine is looked for only when the hit collider has no ship in its parents. So a
                // ship hit takes priority.
                if (hitShip == null)
                    hitMine = hitInfo.collider.GetComponentInParent<PLProximityMine>();
                if (hitMine != null)
                {
                    PLServer.Instance.photonView.RPC("ProximityMineExplode", PhotonTargets.All, hitMine.EncounterNetID);
                }
                else if (hitShip != null)
                {
                    // Hitting the firing ship itself causes no damage and no explosion, but
                    // LaserDist is still set to the hit distance.
                    if (hitShip != this.ShipStats.Ship)
                    {
                        // The visible charge level is passed by value because it is zeroed at the
                        // end of this method, before the coroutine resumes.
                        this.ShipStats.Ship.StartCoroutine(this.DelayedMegaTurretDamage(hitShip, operatedByBot, hitInfo, this.m_VisibleChargeLevel));
                        PLServer.Instance.photonView.RPC("MegaTurretExplosion", PhotonTargets.Others, hitInfo.point, -1, this.MegaTurretExplosionID);
                        PLServer.Instance.MegaTurretExplosion(hitInfo.point, -1, this.MegaTurretExplosionID);
                    }
                }
                else
                {
                    PLServer.Instance.photonView.RPC("MegaTurretExplosion", PhotonTargets.Others, hitInfo.point, -1, this.MegaTurretExplosionID);
                    PLServer.Instance.MegaTurretExplosion(hitInfo.point, -1, this.MegaTurretExplosionID);
                }
                // The beam stops at the hit point. Because of this, the swarm test below ignores
                // colliders beyond whatever the sphere cast struck.
                this.LaserDist = (hitInfo.point - this.TurretInstance.FiringLoc.position).magnitude;
            }
            else
                this.LaserDist = 20000f;
            Vector3 hitLoc;
            int numHit;
            PLSwarmCollider hitSwarmCollider = this.GetHitSwarmCollider(this.LaserDist, out hitLoc, out numHit);
            if (hitSwarmCollider != null)
            {
                float randomValue = Random.Range(0.0f, 1f);
                hitSwarmCollider.MyShipInfo.HandleSwarmColliderHitVisuals(hitSwarmCollider, hitLoc);
                // The offset from the target charge level. For example, a level of 0.619565 gives
                // an offset of 0.05, and (5^2)/100 = 0.25, so the damage is 150 + 0.75 × 1350 =
                // 1162.5 before the level and ship factors. Any offset of 0.1 or more gives the
                // 150 floor.
                float chargeOffset = Mathf.Clamp01(Mathf.Abs(this.m_VisibleChargeLevel - 0.569565f));
                // On the master client, bot or drone turrets get a random offset between 0.01 and
                // 0.1. That gives between 99% and 0% of the range above the floor.
                if (PhotonNetwork.isMasterClient && (operatedByBot || this.ShipStats.Ship.IsDrone))
                    chargeOffset = Random.Range(0.01f, 0.1f);
                float damage = (float) (150.0 + (1.0 - (double) Mathf.Clamp01(Mathf.Abs(Mathf.Pow(chargeOffset * 100f, 2f) / 100f))) * (this.m_Damage - 150.0)) * this.LevelMultiplier(0.15f, 1f) * this.ShipStats.TurretDamageFactor;
                // Swarm damage scales with how many colliders the beam crossed. One collider gives
                // a quarter of the damage, and four give full damage.
                damage *= numHit * 0.25f;
                PLServer.Instance.photonView.RPC("MegaTurretDamage", PhotonTargets.Others, hitSwarmCollider.MyShipInfo.ShipID, damage, randomValue, hitSwarmCollider.MyShipInfo.Exterior.transform.InverseTransformPoint(hitLoc), this.ShipStats.Ship.ShipID, this.TurretID, this.m_StoredProjID);
                PLServer.Instance.MegaTurretDamage(hitSwarmCollider.MyShipInfo.ShipID, damage, randomValue, hitSwarmCollider.MyShipInfo.Exterior.transform.InverseTransformPoint(hitLoc), this.ShipStats.Ship.ShipID, this.TurretID, this.m_StoredProjID);
            }
        }
        catch
        {
        }
        this.ShipStats.Ship.Exterior.GetComponent<Collider>().gameObject.layer = originalLayer;
        // Firing switches the cloak off, unless it was turned on within the last 2 seconds.
        if ((double) Time.time - this.ShipStats.Ship.LastCloakingSystemActivatedTime > 2.0)
            this.ShipStats.Ship.SetIsCloakingSystemActive(false);
        this.m_IsCharging = false;
        this.m_IsVisiblyCharging = false;
        this.m_ChargeLevel = 0.0f;
        this.m_VisibleChargeLevel = 0.0f;
    }

    /// <summary>
    /// Waits 0.33 s so the damage lands after the beam visuals start. If the target ship was
    /// destroyed during the wait, nothing is applied. It uses the same damage formula as the swarm
    /// path, but without the hit-count factor.
    /// </summary>
    private IEnumerator DelayedMegaTurretDamage(PLShipInfoBase hitShip, bool operatedByBot, RaycastHit hitInfo, float visibleChargeLevel)
    {
        yield return new WaitForSeconds(0.33f);
        if (hitShip != null)
        {
            float randomValue = Random.Range(0.0f, 1f);
            float chargeOffset = Mathf.Clamp01(Mathf.Abs(visibleChargeLevel - 0.569565f));
            if (PhotonNetwork.isMasterClient && (operatedByBot || this.ShipStats.Ship.IsDrone))
                chargeOffset = Random.Range(0.01f, 0.1f);
            float damage = (float) (150.0 + (1.0 - (double) Mathf.Clamp01(Mathf.Abs(Mathf.Pow(chargeOffset * 100f, 2f) / 100f))) * (this.m_Damage - 150.0)) * this.LevelMultiplier(0.15f, 1f) * this.ShipStats.TurretDamageFactor;
            PLServer.Instance.photonView.RPC("MegaTurretDamage", PhotonTargets.Others, hitShip.ShipID, damage, randomValue, hitShip.Exterior.transform.InverseTransformPoint(hitInfo.point), this.ShipStats.Ship.ShipID, this.TurretID, this.m_StoredProjID);
            PLServer.Instance.MegaTurretDamage(hitShip.ShipID, damage, randomValue, hitShip.Exterior.transform.InverseTransformPoint(hitInfo.point), this.ShipStats.Ship.ShipID, this.TurretID, this.m_StoredProjID);
        }
    }

    public override bool ApplyLeadingToAutoAimShot()
    {
        return false;
    }

    /// <summary>
    /// Preview ships skip all logic, including base.Tick.
    /// </summary>
    public override void Tick()
    {
        if (this.ShipStats.isPreview)
            return;
        base.Tick();
        PLPlayer controllingPlayer = null;
        // Auto-turret slots never look up a controlling player, so for them only the drone check
        // can enable charge accumulation.
        if (this.SlotType != ESlotType.E_COMP_AUTO_TURRET && this.ShipStats.Ship != null && PLServer.Instance != null)
            controllingPlayer = PLServer.Instance.GetPlayerFromPlayerID(this.ShipStats.Ship.GetCurrentTurretControllerPlayerID(this.TurretID));
        bool operatedByBot = false;
        if (this.SlotType != ESlotType.E_COMP_AUTO_TURRET && controllingPlayer != null)
            operatedByBot = controllingPlayer.IsBot;
        if (PhotonNetwork.isMasterClient && (operatedByBot || this.ShipStats.Ship.IsDrone) || this.ShipStats.Ship.GetCurrentTurretControllerPlayerID(this.TurretID) == PLNetworkManager.Instance.LocalPlayerID)
        {
            if (PLNetworkManager.Instance.LocalPlayerID != -1)
            {
                if (this.m_IsCharging)
                    this.m_ChargeLevel += Time.deltaTime;
                if (this.m_IsVisiblyCharging)
                    this.m_VisibleChargeLevel += Time.deltaTime;
                // Releasing the click button stops only the visible charge. The real charge keeps
                // running until the server deadline.
                if (!PLInput.Instance.GetButton(PLInput.EInputActionName.click))
                    this.m_IsVisiblyCharging = false;
            }
        }
        if (this.TurretInstance != null && this.TurretInstance.BeamObject != null)
        {
            if (this.TurretInstance.BeamObjectRenderer == null)
                this.TurretInstance.BeamObjectRenderer = this.TurretInstance.BeamObject.GetComponent<Renderer>();
            Transform beamTransform = this.TurretInstance.BeamObject.transform;
            // Dividing by the turret's world scale keeps the beam's world size independent of how
            // the turret is scaled.
            float inverseScale = 1f / this.TurretInstance.transform.lossyScale.x;
            if (this.m_IsCharging)
            {
                this.LaserDist = 20000f;
                this.LaserBaseRadius = 0.2f;
                // The beam object is centred at half its length, and its Y scale is the
                // half-length. For the 20000-unit charging beam, that is position 10000 and scale
                // 10000 before the inverse scale.
                beamTransform.localPosition = new Vector3(0.0f, 0.0f, this.LaserDist * 0.5f) * inverseScale;
                Vector3 targetScale = new Vector3(this.LaserBaseRadius, this.LaserDist * 0.5f, this.LaserBaseRadius) * inverseScale;
                // Only the width eases in, at a rate of 30 per second. The next line forces the
                // length straight to its target.
                beamTransform.localScale = Vector3.Lerp(beamTransform.localScale, targetScale, Mathf.Clamp01(30f * Time.deltaTime));
                beamTransform.localScale = new Vector3(beamTransform.localScale.x, this.LaserDist * 0.5f * inverseScale, beamTransform.localScale.z);
                this.SetOptionalObjectActive(0, true);
                this.SetOptionalObjectActive(1, false);
                Material beamMaterial = this.TurretInstance.BeamObjectRenderer.material;
                beamMaterial.EnableKeyword("_EMISSION");
                // While charging, the beam is dim (base colour at 10%) but still emits the full
                // beam colour.
                beamMaterial.SetColor("_Color", this.BeamColor * 0.1f);
                beamMaterial.SetColor("_EmissionColor", this.BeamColor);
                this.TurretInstance.BeamObjectRenderer.enabled = true;
            }
            else if ((double) Time.time - this.LastFireTime > 0.0 && (double) Time.time - this.LastFireTime < 0.66)
            {
                this.LaserBaseRadius = 0.4f;
                beamTransform.localPosition = new Vector3(0.0f, 0.0f, this.LaserDist * 0.5f) * inverseScale;
                // The flicker adds up to 0.05 to the radius, using the absolute sine of a phase
                // that wraps every π.
                float flicker = 0.05f * Mathf.Abs(Mathf.Sin(Time.time * 500f % Mathf.PI * 2f));
                Vector3 targetScale = new Vector3(this.LaserBaseRadius + flicker, this.LaserDist * 0.5f, this.LaserBaseRadius + flicker) * inverseScale;
                // This width lerp uses plain deltaTime, so after a shot the width eases much more
                // slowly than during charging.
                beamTransform.localScale = Vector3.Lerp(beamTransform.localScale, targetScale, Mathf.Clamp01(Time.deltaTime));
                beamTransform.localScale = new Vector3(beamTransform.localScale.x, this.LaserDist * 0.5f * inverseScale, beamTransform.localScale.z);
                this.SetOptionalObjectActive(0, false);
                this.SetOptionalObjectActive(1, true);
                Material beamMaterial = this.TurretInstance.BeamObjectRenderer.material;
                beamMaterial.EnableKeyword("_EMISSION");
                beamMaterial.SetColor("_Color", this.BeamColor * 14f);
                beamMaterial.SetColor("_EmissionColor", this.BeamColor * 14f);
                this.TurretInstance.BeamObjectRenderer.enabled = true;
            }
            else
            {
                this.SetOptionalObjectActive(0, false);
                this.SetOptionalObjectActive(1, false);
                this.TurretInstance.BeamObjectRenderer.enabled = false;
            }
        }
        // Fires once the ship's activation time on the estimated server clock has passed. The
        // flags are cleared first, so the shot runs only once per charge.
        if (this.m_IsCharging && PLServer.Instance != null && this.ShipStats.Ship.MainTurretActivationTimeServerMilliseconds - PLServer.Instance.GetEstimatedServerMs() < 0)
        {
            this.m_IsCharging = false;
            this.m_IsVisiblyCharging = false;
            this.ChargeComplete(this.m_StoredProjID, this.TurretInstance.RefJoint.transform.forward);
        }
    }

    /// <summary>
    /// Skips indices beyond the prefab's optional objects and null entries. It calls SetActive only
    /// when the state would actually change.
    /// </summary>
    private void SetOptionalObjectActive(int index, bool active)
    {
        GameObject[] optionalObjects = this.TurretInstance.OptionalGameObjects;
        if (optionalObjects.Length > index && optionalObjects[index] != null && optionalObjects[index].activeSelf != active)
            optionalObjects[index].SetActive(active);
    }

    public float ChargeLevel
    {
        get
        {
            return this.m_ChargeLevel;
        }
        set
        {
            this.m_ChargeLevel = value;
        }
    }

    public bool IsCharging
    {
        get
        {
            return this.m_IsCharging;
        }
        set
        {
            this.m_IsCharging = value;
        }
    }

    public float VisibleChargeLevel
    {
        get
        {
            return this.m_VisibleChargeLevel;
        }
        set
        {
            this.m_VisibleChargeLevel = value;
        }
    }

    public bool IsVisiblyCharging
    {
        get
        {
            return this.m_IsVisiblyCharging;
        }
        set
        {
            this.m_IsVisiblyCharging = value;
        }
    }
}
