// Stand-in for UnityEngine.Animator (with AnimatorClipInfo): nothing is animated; the animator records
// the state last played, its parameters and speed. No controller is shipped, so a controller holds a blank
// clip (length 0) for each state played on it, as the missing asset would have held one. A state played sends
// its clip's animation events, each at its time, to the object's components while the state still plays; a
// trigger plays the state of its name when the controller holds one (the missing controller's transition). Its
// object made active, the animator plays its controller's first state, the default one.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [SerializeField] RuntimeAnimatorController m_Controller;

        /// <summary>On a placeholder object (a missing prefab) the animator holds a blank controller.</summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { if (m_Controller == null && gameObject != null && gameObject.placeholder) m_Controller = new RuntimeAnimatorController { name = name }; return m_Controller; }
            set { m_Controller = value; }
        }
        public float speed { get; set; } = 1f;
        /// <summary>The state last played (stand-in record), null before any Play.</summary>
        public string CurrentState { get; private set; }

        int played;

        public void Play(string stateName) { Play(stateName, 0, 0f); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            CurrentState = stateName;
            if (runtimeAnimatorController == null) return;
            int play = ++played;
            foreach (var animationEvent in runtimeAnimatorController.ClipFor(stateName).eventList)
                Runtime.Delay(animationEvent.time, () => { if (play == played && isActiveAndEnabled) gameObject.SendMessage(animationEvent.functionName); });
        }

        internal void EnterDefaultState()
        {
            var clips = runtimeAnimatorController?.animationClips;
            if (clips != null && clips.Length > 0) Play(clips[0].name);
        }

        /// <summary>The parameters set so far, a trigger as true (stand-in record).</summary>
        public IReadOnlyDictionary<string, object> Parameters { get { return parameters; } }
        public void SetTrigger(string name)
        {
            parameters[name] = true;
            if (runtimeAnimatorController != null && runtimeAnimatorController.Holds(name)) Play(name);
        }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            if (runtimeAnimatorController == null || CurrentState == null) return new AnimatorClipInfo[0];
            return new[] { new AnimatorClipInfo { clip = runtimeAnimatorController.ClipFor(CurrentState), weight = 1f } };
        }
    }

    public partial class RuntimeAnimatorController
    {
        readonly List<AnimationClip> clips = new List<AnimationClip>();
        public AnimationClip[] animationClips { get { return clips.ToArray(); } }

        internal bool Holds(string state) { return clips.Exists(c => c.name == state); }

        internal AnimationClip ClipFor(string state)
        {
            var clip = clips.Find(c => c.name == state);
            if (clip == null) { clip = new AnimationClip { name = state }; clips.Add(clip); }
            return clip;
        }
    }
}
