// Stand-in for NGUI's UIAtlas: a sprite sheet asset; the game only passes references around.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
