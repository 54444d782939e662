/*
 * Holds a ChangePlayerStateEnum choice in SetPlayerStateOptions for the editor. Execute returns
 * Continue at once and changes nothing on the actor.
 */
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using Engine.Database.Variables;
using Engine.Game.Soccer.Actions.Helpers;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Engine.Enum;
using Engine.Util.Action;
using UnityEngine;

namespace Engine.Game.Soccer.Actions
{
    [CustomAction("Change State", "Player")]
    public class SetPlayerStateAction : ActionBase
    {
        public ChangePlayerStateEnum SetPlayerStateOptions;

        public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
        {
            return ReturnType.Continue;
        }
    }
}
