// Stand-in for the Oculus utilities' OVRPlugin: the native runtime's settings, with no runtime present (not initialized).
// The tracking origin is kept as set.
public static class OVRPlugin
{
    public enum TrackingOrigin
    {
        EyeLevel = 0,
        FloorLevel = 1
    }

    private static TrackingOrigin trackingOrigin = TrackingOrigin.EyeLevel;

    public static bool initialized => false;

    public static TrackingOrigin GetTrackingOriginType()
    {
        return trackingOrigin;
    }

    public static bool SetTrackingOriginType(TrackingOrigin originType)
    {
        trackingOrigin = originType;
        return true;
    }
}
