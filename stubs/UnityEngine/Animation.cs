// Stand-in for Unity's Animation, AnimationState and AnimationClip: states are made on demand by
// name; clips have no length, so a non-looping animation has ended when Play returns, while a
// looping one (Loop, PingPong, ClampForever) plays until stopped.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public class AnimationClip : Object
    {
        public WrapMode wrapMode;
        public float length { get { return 0f; } }
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        public float time;
        public float weight;
        public bool enabled;
        public WrapMode wrapMode;

        public float length { get { return clip != null ? clip.length : 0f; } }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;

        private Dictionary<string, AnimationState> _states;
        // Instance id of the component the states belong to; a copy made by Instantiate starts afresh.
        private int _statesOwnerId;

        private Dictionary<string, AnimationState> states
        {
            get
            {
                if (_states == null || _statesOwnerId != GetInstanceID())
                {
                    _states = new Dictionary<string, AnimationState>();
                    _statesOwnerId = GetInstanceID();
                }
                return _states;
            }
        }

        /// <summary>
        /// An unknown name makes a new state here, whereas Unity returns null for it.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state))
                {
                    state = new AnimationState();
                    state.name = name;
                    state.wrapMode = wrapMode;
                    states[name] = state;
                }
                return state;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState state = this[newName];
            state.clip = clip;
            if (clip != null && clip.wrapMode != WrapMode.Default) state.wrapMode = clip.wrapMode;
        }

        public AnimationClip GetClip(string name)
        {
            AnimationState state;
            return states.TryGetValue(name, out state) ? state.clip : null;
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState state in states.Values)
                {
                    if (state.enabled) return true;
                }
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState state;
            return states.TryGetValue(name, out state) && state.enabled;
        }

        private static bool loops(AnimationState state)
        {
            return state.wrapMode == WrapMode.Loop || state.wrapMode == WrapMode.PingPong || state.wrapMode == WrapMode.ClampForever;
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        public bool Play(string name)
        {
            return Play(name, PlayMode.StopSameLayer);
        }

        // Every animation is on the one layer, so both modes stop the others.
        public bool Play(string name, PlayMode mode)
        {
            // An unknown name gets an empty state and true, whereas Unity returns false when there
            // is no clip to play.
            AnimationState state = this[name];
            Stop();
            state.time = 0f;
            state.weight = 1f;
            state.enabled = loops(state);
            return true;
        }

        public void CrossFade(string name)
        {
            Play(name);
        }

        /// <summary>
        /// fadeLength is ignored and the switch is immediate, whereas Unity blends the animations
        /// over fadeLength seconds.
        /// </summary>
        public void CrossFade(string name, float fadeLength)
        {
            Play(name);
        }

        public void Stop()
        {
            foreach (AnimationState state in states.Values)
            {
                state.enabled = false;
                state.time = 0f;
            }
        }

        public void Stop(string name)
        {
            AnimationState state;
            if (!states.TryGetValue(name, out state)) return;
            state.enabled = false;
            state.time = 0f;
        }
    }
}
