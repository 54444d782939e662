/*
 * Named variable holding an int through a plain get/set property; its name and GUID id come from
 * NamedVariable.
 */
using System;

namespace Engine.Database.Variables
{
    [Serializable]
    public class IntVariable : NamedVariable
    {
        private int _value;

        public IntVariable(string name) : base(name)
        {
        }

        public int Value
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
