// Stand-in for Unity's UnityEngine.Animation (legacy): clip states and what is playing kept as state; time is not advanced and nothing moves.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animation : Behaviour, IEnumerable
    {
        private readonly List<AnimationState> m_States = new List<AnimationState>();

        // The default clip.
        public AnimationClip clip { get; set; }

        // A state is made on first use of a name: headless objects come without their clip lists.
        // A state named after the default clip uses that clip (and its length).
        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState s in m_States)
                {
                    if (s.name == name)
                    {
                        return s;
                    }
                }
                AnimationState state = new AnimationState(name, clip != null && clip.name == name ? clip : null);
                m_States.Add(state);
                return state;
            }
        }

        // True while a played clip has not yet reached its end (by its length and speed).
        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in m_States)
                {
                    if (s.IsPlaying)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        // Stops the other clips and plays this one from its current time.
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            foreach (AnimationState s in m_States)
            {
                s.m_Playing = false;
            }
            state.Start(Time.time);
            return true;
        }

        // Starts once what is playing now has ended.
        public AnimationState PlayQueued(string animation)
        {
            float start = Time.time;
            foreach (AnimationState s in m_States)
            {
                if (s.IsPlaying && s.m_EndTime > start)
                {
                    start = s.m_EndTime;
                }
            }
            AnimationState state = this[animation];
            state.Start(start);
            return state;
        }

        // Stops every clip and rewinds it, as Unity does.
        public void Stop()
        {
            foreach (AnimationState s in m_States)
            {
                s.m_Playing = false;
                s.time = 0f;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return new List<AnimationState>(m_States).GetEnumerator();
        }
    }
}
