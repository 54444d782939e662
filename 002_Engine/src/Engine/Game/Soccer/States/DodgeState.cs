/*
 * Actor state registered as Dodge that adds no behaviour beyond what BaseState provides.
 */
using BallGame.Engine.Behaviors;
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Engine.Enum;
using UnityEngine;

namespace Engine.Game.Soccer.States
{
    [System.Serializable]
    [CustomState("Dodge", StateType.ActorState, 75)]
    public class DodgeState : BaseState
    {
    }
}
