// Stand-in for NGUI's UIButton: a button component; the game only holds references to it.
using UnityEngine;

public class UIButton : MonoBehaviour
{
}
