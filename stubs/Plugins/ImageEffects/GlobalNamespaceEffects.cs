// Stand-in for the image effects SunShafts and Bloom under global-namespace names, as three src files name them.
// PLCameraMode_Pilot, PLTurretCamera and ShipOrbitCamera use them without importing UnityStandardAssets.ImageEffects.
// Being in the global namespace they also win over that import where a file has it, hence the derivation.
public class SunShafts : UnityStandardAssets.ImageEffects.SunShafts
{
}

public class Bloom : UnityStandardAssets.ImageEffects.Bloom
{
}
