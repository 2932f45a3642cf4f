/*
 * Photon MonoBehaviour base that caches the transform, Rigidbody and PhotonView in Awake, Start
 * and the editor Reset, so subclasses can read the cached fields.
 */
using Photon;
using UnityEngine;
public class PLMonoBehaviour : global::Photon.MonoBehaviour
{
    [global::UnityEngine.HideInInspector]
    public global::UnityEngine.Transform _transform;
    [global::UnityEngine.HideInInspector]
    public Rigidbody _rigidbody;
    [HideInInspector]
    public PhotonView _photonView;

    protected virtual void Start()
    {
        this.ResetCachedValues();
    }

    protected virtual void Awake()
    {
        this.ResetCachedValues();
    }
    protected virtual void Update()
    {
    }

    protected virtual void Reset()
    {
        this.ResetCachedValues();
    }

    /// <summary>
    /// Runs again in Start, so components added after Awake are picked up.
    /// </summary>
    protected void ResetCachedValues()
    {
        this._transform = base.transform;
        this._rigidbody = base.GetComponent<Rigidbody>();
        this._photonView = base.photonView;
    }
}
