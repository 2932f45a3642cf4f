// Stand-in for PUN's PhotonView: identifies a networked object by viewID, knows its owner and sends its RPCs.
// Its ObservedComponents get OnPhotonSerializeView while it synchronizes.
using System.Collections.Generic;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
    internal const int MaxViewIds = 1000;

    // Serialized, as in PUN: a view instantiated with its IDs set on the prefab keeps them.
    [SerializeField]
    private int viewIdField;
    internal int ownerId;
    [SerializeField]
    internal int instantiationId;

    public ViewSynchronization synchronization;
    public List<Component> ObservedComponents = new List<Component>();

    // Setting the ID registers the view for PhotonView.Find and RPCs; the owner is the ID's actor number.
    public int viewID
    {
        get => viewIdField;
        set
        {
            PhotonNetwork.networkingPeer.UnregisterView(this);
            viewIdField = value;
            ownerId = value / MaxViewIds;
            PhotonNetwork.networkingPeer.RegisterView(this);
        }
    }

    // Sets a prefab's view and instantiation IDs without registering it (NetworkingPeer.Instantiate).
    internal void SetPrefabViewID(int id, int instantiationId)
    {
        viewIdField = id;
        this.instantiationId = instantiationId;
    }

    public object[] instantiationData { get; internal set; }

    public bool isSceneView => viewIdField / MaxViewIds == 0;

    public PhotonPlayer owner => PhotonNetwork.room?.Find(ownerId);

    // The owner's view, or a view without an owner in the room (scene objects, owners who left) on the master client.
    public bool isMine => ownerId == PhotonNetwork.player.ID || (owner == null && PhotonNetwork.isMasterClient);

    public static PhotonView Find(int viewID) => PhotonNetwork.networkingPeer.GetPhotonView(viewID);

    public void RPC(string methodName, PhotonTargets target, params object[] parameters) =>
        PhotonNetwork.networkingPeer.RPC(this, methodName, target, null, false, parameters);

    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters) =>
        PhotonNetwork.networkingPeer.RPC(this, methodName, null, targetPlayer, false, parameters);

    public void RpcSecure(string methodName, PhotonTargets target, bool encrypt, params object[] parameters) =>
        PhotonNetwork.networkingPeer.RPC(this, methodName, target, null, encrypt, parameters);

    public void RpcSecure(string methodName, PhotonPlayer targetPlayer, bool encrypt, params object[] parameters) =>
        PhotonNetwork.networkingPeer.RPC(this, methodName, null, targetPlayer, encrypt, parameters);

    // A view cloned with its ID registers as it wakes, as in PUN (one its object's Awake moves out of the clone too).
    private void Awake()
    {
        if (viewIdField != 0) viewID = viewIdField;
    }

    private void OnDestroy()
    {
        PhotonNetwork.networkingPeer.UnregisterView(this);
    }

    public override string ToString() => "View (" + viewIdField + ") on " + gameObject.name + (isSceneView ? " (scene)" : "");
}
