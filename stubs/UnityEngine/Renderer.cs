// Stand-in for UnityEngine's Renderer, MeshRenderer and SkinnedMeshRenderer: hold their materials and
// draw nothing. `material` gives the renderer its own copy of the shared material on first use.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        bool _ownCopies;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isVisible
        {
            // Unity reports whether any camera sees the renderer, but here it is only enabled and
            // active in the hierarchy.
            get { return m_Enabled && gameObject.activeInHierarchy; }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0)
                    m_Materials = new Material[1];
                m_Materials[0] = value;
                _ownCopies = false;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set
            {
                m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
                _ownCopies = false;
            }
        }

        public Material material
        {
            get
            {
                MakeOwnCopies();
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                MakeOwnCopies();
                return sharedMaterials;
            }
            set { sharedMaterials = value; }
        }

        public Bounds bounds
        {
            // This is a zero-size box at the transform's position, whereas Unity's bounds enclose
            // the rendered geometry in world space.
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        void MakeOwnCopies()
        {
            if (_ownCopies)
                return;
            for (int i = 0; i < m_Materials.Length; i++)
            {
                if (m_Materials[i] != null)
                {
                    m_Materials[i] = new Material(m_Materials[i]);
                    m_Materials[i].name += " (Instance)";
                }
            }
            _ownCopies = true;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }
}
