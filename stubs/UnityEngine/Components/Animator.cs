// Stand-in for Unity's Animator (engine not rebuilt): parameters, plus host-given clips whose events are sent by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        class Clip
        {
            public string parameter;
            public float length;
            public bool loop;
            public (string name, float time)[] events;
        }

        public float speed = 1f;
        public string CurrentState;
        readonly Dictionary<string, Clip> onSet = new Dictionary<string, Clip>(), onFalse = new Dictionary<string, Clip>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Clip playing;
        bool triggered;
        float t;
        int next;

        // Setting that trigger, or that bool to true, plays the clip; a looping bool clip repeats while the bool stays true.
        public void AddClip(string parameter, float length, bool loop, params (string name, float time)[] events)
        {
            onSet[parameter] = Make(parameter, length, loop, events);
        }

        // Played when that bool is set false.
        public void AddClipOnFalse(string parameter, float length, params (string name, float time)[] events)
        {
            onFalse[parameter] = Make(parameter, length, false, events);
        }

        static Clip Make(string parameter, float length, bool loop, (string name, float time)[] events)
        {
            Array.Sort(events, (a, b) => a.time.CompareTo(b.time));
            return new Clip { parameter = parameter, length = length, loop = loop, events = events };
        }

        public void SetBool(string name, bool value)
        {
            bool old;
            bools.TryGetValue(name, out old);
            bools[name] = value;
            // Like a state machine's one-shot state, a trigger's clip is not cut short by a bool.
            if (old == value || (triggered && playing != null)) return;
            if (!value && playing != null && playing.parameter == name) playing = null;
            Begin(value ? onSet : onFalse, name);
        }

        public void SetTrigger(string name)
        {
            if (!onSet.ContainsKey(name)) return;
            Begin(onSet, name);
            triggered = true;
        }

        public void Play(string stateName) { CurrentState = stateName; }

        void Begin(Dictionary<string, Clip> clips, string name)
        {
            Clip c;
            if (!clips.TryGetValue(name, out c)) return;
            playing = c;
            triggered = false;
            t = 0f;
            next = 0;
        }

        void Update()
        {
            Clip c = playing;
            if (c == null) return;
            t += Time.deltaTime * speed;
            while (playing == c)
            {
                if (next < c.events.Length && c.events[next].time <= t) gameObject.SendMessage(c.events[next++].name);
                else if (t < c.length) break;
                else if (c.loop && bools.GetValueOrDefault(c.parameter) && c.length > 0f) { t -= c.length; next = 0; }
                else
                {
                    playing = null;
                    // After a trigger's clip, the looping clip of a bool that is still true goes on.
                    if (triggered)
                        foreach (KeyValuePair<string, bool> b in bools)
                            if (b.Value && onSet.ContainsKey(b.Key)) { Begin(onSet, b.Key); break; }
                }
            }
        }

        // Like Unity, a deactivated animator goes back to its default state and parameters.
        void OnDisable()
        {
            playing = null;
            triggered = false;
            bools.Clear();
            CurrentState = null;
        }
    }
}
