// Stand-in for UnityEngine.Animator (with AnimatorClipInfo): nothing is animated; the animator records
// the state last played, its parameters and speed. No controller is shipped, so a controller holds a blank
// clip (length 0) for each state played on it, as the missing asset would have held one.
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

        public void Play(string stateName) { CurrentState = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { CurrentState = stateName; }

        /// <summary>The parameters set so far, a trigger as true (stand-in record).</summary>
        public IReadOnlyDictionary<string, object> Parameters { get { return parameters; } }
        public void SetTrigger(string name) { parameters[name] = true; }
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

        internal AnimationClip ClipFor(string state)
        {
            var clip = clips.Find(c => c.name == state);
            if (clip == null) { clip = new AnimationClip { name = state }; clips.Add(clip); }
            return clip;
        }
    }
}
