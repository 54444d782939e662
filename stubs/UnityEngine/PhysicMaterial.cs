// Stand-in for UnityEngine's PhysicMaterial: friction and bounciness read by the physics stand-in.
namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public float staticFriction = 0.6f;
        public float dynamicFriction = 0.6f;
        public float bounciness;

        public PhysicMaterial()
        {
        }

        public PhysicMaterial(string name)
        {
            this.name = name;
        }
    }
}
