/*
 * Named variable holding a string through a plain get/set property; its name and GUID id come from
 * NamedVariable.
 */
using System;

namespace Engine.Database.Variables
{
    [Serializable]
    public class StringVariable : NamedVariable
    {
        private string _value;

        public StringVariable(string name) : base(name)
        {
        }

        public string Value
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
