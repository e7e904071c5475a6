// Stand-in for the Unity engine (not the engine itself): Animator with a small state-machine controller.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Shared assets: Instantiate does not copy them.
    public class RuntimeAnimatorController
    {
        public string defaultState;
        public List<AnimatorState> states = new List<AnimatorState>();
        public List<AnimatorTransition> transitions = new List<AnimatorTransition>();
    }

    public class AnimatorState
    {
        public string name;
        public float length = 1f;
        public string next;   // entered when normalizedTime reaches 1; null: keeps playing, normalizedTime grows past 1
        public string call;   // no-argument method sent to the object's MonoBehaviours when the state is entered (animation event)
    }

    public class AnimatorTransition
    {
        public string from;   // null: from any state
        public string parameter;
        public int value;
        public string to;
    }

    public struct AnimatorStateInfo
    {
        readonly string stateName;

        internal AnimatorStateInfo(string stateName, float normalizedTime)
        {
            this.stateName = stateName;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; }

        /// <summary>
        /// Only the bare state name matches here, whereas Unity also accepts the full path with the
        /// layer name.
        /// </summary>
        public bool IsName(string name) => stateName != null && stateName == name;
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        Dictionary<string, int> parameters = new Dictionary<string, int>();
        AnimatorState state;
        float normalizedTime;

        public void SetInteger(string name, int value) => parameters[name] = value;

        /// <summary>
        /// An unknown parameter silently gives 0 here, whereas Unity also logs a warning.
        /// </summary>
        public int GetInteger(string name) => name != null && parameters.TryGetValue(name, out int v) ? v : 0;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
            state == null ? default : new AnimatorStateInfo(state.name, normalizedTime);

        // Animator phase (enabled, live, with a controller).
        internal void Step()
        {
            var controller = runtimeAnimatorController;
            if (state == null)
            {
                Enter(controller.defaultState);
                return;
            }
            foreach (var tr in controller.transitions)
                if ((tr.from == null || tr.from == state.name) && GetInteger(tr.parameter) == tr.value && tr.to != state.name)
                {
                    Enter(tr.to);
                    return;
                }
            normalizedTime += Time.deltaTime * speed / state.length;
            if (normalizedTime >= 1f && state.next != null) Enter(state.next);
        }

        void Enter(string name)
        {
            var next = runtimeAnimatorController.states.Find(s => s.name == name);
            if (next == null) throw new InvalidOperationException("Animator on '" + gameObject.name + "': no state named '" + name + "'.");
            state = next;
            normalizedTime = 0f;
            if (string.IsNullOrEmpty(next.call)) return;
            foreach (var c in gameObject.components.ToArray())
                if (c is MonoBehaviour mb) mb.SendByName(next.call);
        }

        void Forget()
        {
            parameters = new Dictionary<string, int>();
            state = null;
            normalizedTime = 0f;
        }

        internal override void ResetCopy()
        {
            base.ResetCopy();
            Forget();
        }

        internal override void OnLeftHierarchy() => Forget();
    }
}
