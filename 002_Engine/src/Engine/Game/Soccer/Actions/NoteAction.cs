/*
 * Does nothing at run time; it carries an editor note in Note and returns Continue at once, so it
 * can sit in a sequence without effect.
 */
using System;
using BallGame.Engine.Behaviors;
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Util.Action;
namespace Engine.Game.Soccer.Actions
{
    [Serializable]
    [CustomAction("Insert Note", "General")]
    public class NoteAction : ActionBase
    {
        public string Note = "Insert Note";

        public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
        {
            return ReturnType.Continue;
        }
    }
}
