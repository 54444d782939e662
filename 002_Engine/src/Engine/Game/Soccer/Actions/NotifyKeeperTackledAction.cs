/*
 * Tells the scene's tutorial manager that the acting soccer actor was tackled by the keeper, then
 * continues. When no tutorial manager is in the scene, nothing is sent.
 */
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using Engine.Database.Variables;
using Engine.Game.Soccer.Actors;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Engine;
using Engine.Util.Action;
using UnityEngine;

namespace Engine.Game.Soccer.Actions
{
    [CustomAction("Send Keepr Tackled Msg", "Notifications")]
    public class NotifyKeeperTackledAction : ActionBase
    {
        public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
        {
            // FindObjectOfType searches the loaded scene on every call, which is what allows this
            // action to run outside tutorials.
            TutorialGameManager tutorialManager = GameObject.FindObjectOfType<TutorialGameManager>();
            if (tutorialManager != null)
            {
                tutorialManager.PlayerTackledByKeeper((SoccerActor) actor);
            }

            return ReturnType.Continue;
        }
    }
}
