// Stand-in for Unity's UnityEngine.AnimationState: time, speed and length of one clip kept as state; animates nothing.
namespace UnityEngine
{
    public sealed class AnimationState
    {
        internal bool m_Playing;
        // Time.time at which the clip, played from its time at the given speed, reaches its end.
        internal float m_EndTime;

        internal AnimationState(string name, AnimationClip clip)
        {
            this.name = name;
            this.clip = clip;
        }

        public string name { get; }
        public AnimationClip clip { get; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;

        public float length => clip != null ? clip.length : 0f;

        internal void Start(float startTime)
        {
            m_Playing = true;
            float remaining = speed >= 0f ? length - time : time;
            m_EndTime = speed == 0f ? float.PositiveInfinity : startTime + Mathf.Max(remaining, 0f) / Mathf.Abs(speed);
        }

        internal bool IsPlaying => m_Playing && Time.time < m_EndTime;
    }
}
