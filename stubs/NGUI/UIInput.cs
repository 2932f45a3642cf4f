// Stand-in for NGUI's UIInput: a text input field component; the game only holds references to it.
using UnityEngine;

public class UIInput : MonoBehaviour
{
}
