/*
 * Named variable holding a SoccerActor reference through a plain get/set property; its name and
 * GUID id come from NamedVariable.
 */
using System;
using Engine.Game.Soccer.Actors;

namespace Engine.Database.Variables
{
    [Serializable]
    public class ActorVariable : NamedVariable
    {
        private SoccerActor _value;

        public ActorVariable(string name) : base(name)
        {
        }

        public SoccerActor Value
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
