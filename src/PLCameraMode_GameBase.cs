/*
 * Adds no members to PLCameraMode; the exterior and local-pawn modes derive from it.
 */
using UnityEngine;

public class PLCameraMode_GameBase : PLCameraMode
{
}
