// Stand-in for the SteamVR plug-in's SteamVR_Utils.RigidTransform: a position and rotation in Unity's space.
using UnityEngine;
using Valve.VR;

public static class SteamVR_Utils
{
    public struct RigidTransform
    {
        public Vector3 pos;
        public Quaternion rot;

        // Converts an OpenVR pose: OpenVR is right-handed, Unity left-handed, so z is negated
        // (the rows' z column and the third row's x and y change sign).
        public RigidTransform(HmdMatrix34_t pose)
        {
            pos = new Vector3(pose.m3, pose.m7, -pose.m11);
            var forward = new Vector3(-pose.m2, -pose.m6, pose.m10);
            var up = new Vector3(pose.m1, pose.m5, -pose.m9);
            rot = Quaternion.LookRotation(forward, up);
        }
    }
}
