// Stand-in for NGUI's UIToggle: a checkbox component; the game only holds references to it.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
}
