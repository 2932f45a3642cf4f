// Stand-in for the SteamVR plug-in's SteamVR_Events: listeners for runtime events; poses come only from a headset, so none arrive.
// A poses listener is kept with its enabled state but never called.
using UnityEngine.Events;
using Valve.VR;

public static class SteamVR_Events
{
    public abstract class Action
    {
        public bool enabled { get; set; }
    }

    public class Action<T> : Action
    {
        private readonly UnityAction<T> action;

        public Action(UnityAction<T> action)
        {
            this.action = action;
        }
    }

    public static Action NewPosesAction(UnityAction<TrackedDevicePose_t[]> action)
    {
        return new Action<TrackedDevicePose_t[]>(action);
    }
}
