/*
 * Named variable holding a GameObject reference through a plain get/set property; its name and
 * GUID id come from NamedVariable.
 */
using System;
using UnityEngine;

namespace Engine.Database.Variables
{
    [Serializable]
    public class GameObjectVariable : NamedVariable
    {
        private GameObject _value;

        public GameObjectVariable(string name) : base(name)
        {
        }

        public GameObject Value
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
