/*
 * Plays a looping beam sound named by Event and places it at the point on the beam's line nearest
 * the camera. Update decides each frame whether the local player should hear the beam. It posts
 * play_ or stop_ only when that decision changes, and IsPlaying records the result. While the
 * sound plays, the child BeamAudioSource is moved along the line. OnDisable stops the sound unless
 * the network manager is shutting down.
 */
using UnityEngine;

public class PLBeamSFX : MonoBehaviour
{
    public string Event;
    public Transform BeamRoot;
    public Vector3 Origin;
    public Vector3 Dir;
    public bool SpaceBeam = true;
    /// <summary>
    /// Length used to build the beam's end point from Origin along Dir.
    /// </summary>
    public float MaxDist = 9999999f;
    private GameObject BeamAudioSource;
    private bool m_IsOnShip;
    private bool m_IsPlaying;
    private bool m_SFXEnabled = true;

    [HideInInspector]
    public PLInterior Interior;

    private Vector3 lastStart;

    private Vector3 lastEnd;

    private Vector3 lastCameraPos;

    private Vector3 lastResultPos;

    public bool SFXEnabled
    {
        get
        {
            return this.m_SFXEnabled;
        }
        set
        {
            this.m_SFXEnabled = value;
        }
    }

    public bool IsPlaying
    {
        get
        {
            return this.m_IsPlaying;
        }
        set
        {
            this.m_IsPlaying = value;
        }
    }

    private void Start()
    {
        // Reset caches the parent interior and ship link; it can be called again if the beam moves
        // to another parent.
        this.Reset();
        this.BeamAudioSource = new GameObject("BeamAudioSource");
        this.BeamAudioSource.transform.SetParent(base.transform);
    }

    public void Reset()
    {
        this.Interior = base.GetComponentInParent<PLInterior>();
        this.m_IsOnShip = (base.GetComponentInParent<PLShipConnection>() != null);
        this.IsPlaying = false;
    }

    private void Update()
    {
        if (PLNetworkManager.Instance != null && PLNetworkManager.Instance.LocalPlayer != null)
        {
            bool flag = this.m_SFXEnabled;
            if (flag)
            {
                if (!this.SpaceBeam)
                {
                    // Interior beams are audible only if OnPlanet differs from m_IsOnShip, the
                    // player is in the same interior, and the camera shows the local pawn layer.
                    flag &= (PLNetworkManager.Instance.LocalPlayer.OnPlanet != this.m_IsOnShip);
                    flag &= (PLNetworkManager.Instance.LocalPlayer.CurrentInterior == this.Interior);
                    flag &= PLCameraSystem.Instance.CurrentCameraMode.IsLocalPawnLayerEnabled();
                }
                else
                {
                    // Space beams need the player off-planet and a player ship that exists and is
                    // not in warp.
                    flag &= !PLNetworkManager.Instance.LocalPlayer.OnPlanet;
                    flag &= (PLEncounterManager.Instance.PlayerShip != null && !PLEncounterManager.Instance.PlayerShip.InWarp);
                }
            }
            // Sound events are posted only on a change, so they are not resent every frame.
            if (flag != this.IsPlaying)
            {
                if (flag)
                {
                    PLMusic.PostEvent("play_" + this.Event, this.BeamAudioSource);
                }
                else
                {
                    PLMusic.PostEvent("stop_" + this.Event, this.BeamAudioSource);
                }
                this.IsPlaying = flag;
            }
        }
        // The position still updates when there is no local player, based on the last IsPlaying
        // value.
        if (this.IsPlaying)
        {
            Vector3 origin;
            if (this.SpaceBeam)
            {
                origin = PLCameraSystem.Instance.CurrentSubSystem.MainCameras[0].transform.position;
            }
            else
            {
                origin = PLCameraSystem.Instance.CurrentSubSystem.LocalPawnCameras[0].transform.position;
            }
            Vector3 vector;
            Vector3 point;
            if (this.BeamRoot != null)
            {
                vector = this.BeamRoot.TransformPoint(this.Origin);
                // Origin is a point and Dir a direction in BeamRoot's space, or this transform's
                // space if BeamRoot is null.
                point = vector + this.BeamRoot.TransformDirection(this.Dir) * this.MaxDist;
            }
            else
            {
                vector = base.transform.TransformPoint(this.Origin);
                point = vector + base.transform.TransformDirection(this.Dir) * this.MaxDist;
            }
            this.lastStart = vector;
            this.lastEnd = point;
            this.lastCameraPos = origin;
            this.lastResultPos = PLBeamSFX.NearestPointOnLine(vector, point - vector, origin);
            this.BeamAudioSource.transform.position = this.lastResultPos;
        }
    }

    /// <summary>
    /// Projects pnt onto an unbounded line: start (0,0,0), direction (0,0,10) and point (3,0,4)
    /// give d 4 and result (0,0,4). A point behind the start gives a negative d.
    /// </summary>
    public static Vector3 NearestPointOnLine(Vector3 linePnt, Vector3 lineDir, Vector3 pnt)
    {
        // A zero direction becomes a zero vector, so the result is linePnt.
        lineDir.Normalize();
        Vector3 rhs = pnt - linePnt;
        float d = Vector3.Dot(rhs, lineDir);
        return linePnt + lineDir * d;
    }

    private void OnDisable()
    {
        if (!PLNetworkManager.Instance.IsShuttingDown && this.IsPlaying)
        {
            this.IsPlaying = false;
            PLMusic.PostEvent("stop_" + this.Event, this.BeamAudioSource);
        }
    }
}
