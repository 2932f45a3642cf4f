// Stand-in for Unity's UnityEngine.Animator: parameters, layer weights and the controller kept as state; evaluates no state machine and moves nothing (a trigger sends its clip's events).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
        private readonly HashSet<string> m_Triggers = new HashSet<string>();
        private readonly List<float> m_LayerWeights = new List<float>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
        public bool logWarnings { get; set; } = true;

        // No animation is evaluated, so there is no root motion.
        public Vector3 deltaPosition => Vector3.zero;
        public Quaternion deltaRotation => Quaternion.identity;

        // Without controller assets the layers are those given a weight (at least the base layer
        // once a controller is set).
        public int layerCount => runtimeAnimatorController == null ? 0 : Mathf.Max(1, m_LayerWeights.Count);

        public void SetFloat(string name, float value) { m_Floats[name] = value; }

        public float GetFloat(string name)
        {
            float f;
            return m_Floats.TryGetValue(name, out f) ? f : 0f;
        }

        public void SetBool(string name, bool value) { m_Bools[name] = value; }

        public void SetInteger(string name, int value) { m_Ints[name] = value; }

        // No state machine consumes it, so a trigger stays set. The state it enters plays the controller's clip of its
        // name: the clip's events are sent to the animator's object at once (no time passes here).
        public void SetTrigger(string name)
        {
            m_Triggers.Add(name);
            if (runtimeAnimatorController == null || !isActiveAndEnabled) return;
            foreach (AnimationClip clip in runtimeAnimatorController.animationClips)
                if (clip.name == name)
                    foreach (AnimationEvent animationEvent in clip.events) SendMessage(animationEvent.functionName);
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            while (m_LayerWeights.Count <= layerIndex)
            {
                m_LayerWeights.Add(m_LayerWeights.Count == 0 ? 1f : 0f);
            }
            m_LayerWeights[layerIndex] = weight;
        }
    }
}
