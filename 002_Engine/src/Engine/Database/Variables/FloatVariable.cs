/*
 * Named variable holding a float through a plain get/set property; its name and GUID id come from
 * NamedVariable.
 */
using System;

namespace Engine.Database.Variables
{
    [Serializable]
    public class FloatVariable : NamedVariable
    {
        private float _value;

        public FloatVariable(string name) : base(name)
        {
        }

        public float Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }
    }
}
