/*
 * A named variable that holds one Vector3, zero until set, which is read and written through
 * Value.
 */
using UnityEngine;

namespace Engine.Database.Variables
{
    [System.Serializable]
    public class Vector3Variable : NamedVariable
    {
        private Vector3 _value;

        public Vector3Variable(string name) : base(name)
        {
        }

        public Vector3 Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
