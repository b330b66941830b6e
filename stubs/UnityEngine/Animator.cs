// Stand-in for Unity's Animator: int and float parameters and triggers pick a state from a small table the scene gives; normalizedTime grows with time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, UnscaledTime }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime { get; internal set; }
        /// <summary>
        /// Only the plain state name matches here; Unity's IsName also accepts the full path that
        /// includes the layer name.
        /// </summary>
        public bool IsName(string name) { return this.name == name; }
    }

    public class Animator : Behaviour
    {
        [Serializable]
        public class State
        {
            public string name, param;
            public float length;
            public int value;
            public bool loop;
        }

        public AnimatorUpdateMode updateMode;
        [SerializeField] List<State> states = new List<State>();
        Dictionary<string, float> pars;
        HashSet<string> triggers;
        State cur, idle;
        bool byTrigger;
        float time;

        Dictionary<string, float> Pars { get { return pars ?? (pars = new Dictionary<string, float>()); } }
        HashSet<string> Triggers { get { return triggers ?? (triggers = new HashSet<string>()); } }

        public void AddState(string name, float length, string param = null, int value = 0, bool loop = false)
        {
            if (states == null) states = new List<State>();
            states.Add(new State { name = name, length = length, param = param, value = value, loop = loop });
        }

        public void SetTrigger(string name) { Triggers.Add(name); }
        public void SetInteger(string name, int value) { Pars[name] = value; }
        public void SetFloat(string name, float value) { Pars[name] = value; }

        /// <summary>
        /// layerIndex is ignored and the one state table answers for every layer; Unity reads the
        /// state of the given layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            State s = cur ?? Default();
            return new AnimatorStateInfo { name = s.name, normalizedTime = s.length > 0 ? time / s.length : 1 };
        }

        State Default()
        {
            if (states != null) foreach (State s in states) if (s.name == "Idle") return s;
            return idle ?? (idle = new State { name = "Idle", length = 1, loop = true });
        }

        internal void Step(float dt, float unscaledDt)
        {
            State next = null;
            bool trig = false;
            if (states != null)
            {
                foreach (State s in states)
                    if (s.param != null && Triggers.Remove(s.param)) { next = s; trig = true; break; }
                if (next == null && byTrigger && cur != null && (cur.loop || time < cur.length)) next = cur;
                if (next == null)
                    foreach (State s in states)
                        if (s.param != null && Pars.TryGetValue(s.param, out float v) && v == s.value) { next = s; break; }
            }
            if (next == null) next = Default();
            if (trig || next != cur) { cur = next; time = 0; byTrigger = trig; }
            time += updateMode == AnimatorUpdateMode.UnscaledTime ? unscaledDt : dt;
        }
    }
}
