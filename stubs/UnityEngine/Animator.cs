// Stand-in for Unity's Animator, AnimationClip and RuntimeAnimatorController: clip names and lengths, the state played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        /// <summary>Seconds.</summary>
        public float length;
    }

    public class RuntimeAnimatorController : Object
    {
        internal AnimationClip[] _clips;
        public AnimationClip[] animationClips { get { return _clips; } }
    }

    /// <summary>
    /// No animation runs: the Animator holds its controller's clips (the serialized "clips", each with name and
    /// length) and the name of the state last played.
    /// </summary>
    public class Animator : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();

        /// <summary>The state last started by Play (stand-in only).</summary>
        public string stateName { get; private set; }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return new RuntimeAnimatorController { _clips = clips.ToArray() }; }
        }

        public void Play(string stateName) { this.stateName = stateName; }
        // No state machine: triggers change nothing that the game reads.
        public void SetTrigger(string name) { }
        public void ResetTrigger(string name) { }
    }
}
