// Stand-in for SSAO Pro's SSAOPro component: an ambient-occlusion post effect; nothing is drawn.
using UnityEngine;

public class SSAOPro : MonoBehaviour
{
}
