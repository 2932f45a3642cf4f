// Stand-in for NGUI's UIRoot: marks the top of an NGUI hierarchy (the game finds it and its children).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
