// Stand-in for the Unity engine (Animator, AnimatorStateInfo, StateMachineBehaviour): a parameter store; no clips play.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [System.NonSerialized] Dictionary<string, bool> values;
        Dictionary<string, bool> Values => values ??= new Dictionary<string, bool>();

        public bool GetBool(string name) => Values.TryGetValue(name, out var v) && v;
        public void SetBool(string name, bool value) => Values[name] = value;
        // Nothing consumes a trigger here: it stays set (GetBool reads it) until ResetTrigger.
        public void SetTrigger(string name) => Values[name] = true;
        public void ResetTrigger(string name) => Values[name] = false;
        public void StopPlayback() { }
    }

    public struct AnimatorStateInfo { }

    // The host calls these by hand where a state would be entered, updated or left.
    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
