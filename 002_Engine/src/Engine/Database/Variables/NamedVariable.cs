/*
 * Base for the typed named variables: the constructor overwrites the default Name, and Id returns
 * a GUID string that is regenerated on read whenever the stored value is empty.
 */
using System;
using UnityEngine;

namespace Engine.Database.Variables
{
    public class NamedVariable
    {
        public string Name = "New Variable";

        [SerializeField]
        private string _id = Guid.NewGuid().ToString();

        public NamedVariable(string name)
        {
            Name = name;
        }

        public string Id
        {
            get
            {
                if (string.IsNullOrEmpty(_id))
                {
                    _id = Guid.NewGuid().ToString();
                }

                return _id;
            }
        }
    }
}
