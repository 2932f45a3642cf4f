// Stand-in for PUN's Photon.MonoBehaviour: a MonoBehaviour that finds the PhotonView on its GameObject.
namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}
