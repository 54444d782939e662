// Stand-in for UnityEngine's AnimationClip and AnimationEvent: a named clip with a length and the
// events set on it (data only; the Animator's States carry what plays).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
        public float frameRate = 30f;
        [SerializeField] List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public AnimationEvent[] events
        {
            get { return m_Events.ToArray(); }
            set { m_Events = new List<AnimationEvent>(value ?? new AnimationEvent[0]); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            m_Events.Add(evt);
        }
    }

    [System.Serializable]
    public class AnimationEvent
    {
        public string functionName = "";
        public string stringParameter = "";
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
        public float time;
    }
}
