// Stand-in for UnityEngine's AnimatorStateInfo: a snapshot of a layer's current state.
// nameHash (Unity 4) and fullPathHash are StringToHash("Layer.State"), shortNameHash StringToHash("State").
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal int m_FullPath;
        internal int m_Name;
        internal float m_NormalizedTime;
        internal float m_Length;
        internal bool m_Loop;

        public int nameHash { get { return m_FullPath; } }
        public int fullPathHash { get { return m_FullPath; } }
        public int shortNameHash { get { return m_Name; } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
        public bool loop { get { return m_Loop; } }
        public int tagHash { get { return 0; } }

        // True for "State" or "Layer.State".
        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return m_FullPath != 0 && (hash == m_FullPath || hash == m_Name);
        }

        public bool IsTag(string tag)
        {
            return false;
        }
    }
}
