// Stand-in for NGUI's UIPopupList: a drop-down list component; the game only holds references to it.
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
}
