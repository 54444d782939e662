/*
 * Actor state that reports the actor to the scene's TutorialGameManager as tackled by the keeper,
 * then moves straight to the _complete node.
 */
using System;
using BallGame.Engine.Behaviors;
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine.Enum;
using UnityEngine;

namespace Engine.Game.Soccer.States
{
    [System.Serializable]
    [CustomState("Keeper Tackled Flag", StateType.ActorState, 75)]
    public class FlagTackledByKeeperState : BaseState
    {
        [SerializeField] private Node _complete;

        public override void Enter(Actor actor)
        {
            base.Enter(actor);

            // Looked up with FindObjectOfType on every entry rather than cached.
            var tutorialController = UnityEngine.Object.FindObjectOfType<TutorialGameManager>();
            tutorialController.PlayerTackledByKeeper((SoccerActor)actor);

            MoveToDefaultStateInNode(_complete);
        }
    }
}
