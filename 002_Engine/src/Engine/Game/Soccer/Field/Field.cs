/*
 * Game area component holding both goal objects and the field's dimension data.
 */
using Engine.Game.Soccer.Engine.Enum;
using UnityEngine;

namespace Engine.Game.Soccer.Field
{
    public class Field : global::Engine.Behaviors.GameArea
    {
        public GameObject LeftGoal;
        public GameObject RightGoal;

        public FieldSize Size = new FieldSize();
    }
}
