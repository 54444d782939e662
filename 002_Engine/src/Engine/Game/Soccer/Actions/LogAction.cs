/*
 * Writes the configured text to the Unity console as a normal message or as an error, chosen by
 * LogType, and then always continues.
 */
using System;
using BallGame.Engine.Database;
using Engine.Database.Events;
using UnityEngine;
using BallGame.Engine.Behaviors;
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actions.Helpers;
using Engine.Game.Soccer.Actors;
using Engine.Util.Action;

namespace Engine.Game.Soccer.Actions {
    [System.Serializable]
    [CustomAction("Debug Log", "General")]
    public class LogAction : ActionBase {

        public DebugLogEnum LogType;
        public string Log = "Insert Log";

        public LogAction() {

        }

        public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables) {
            // A LogType other than Console or Error logs nothing but still returns Continue.
            if (LogType == DebugLogEnum.Console) {
                Debug.Log(Log);
            } else if (LogType == DebugLogEnum.Error) {
                Debug.LogError(Log);
            }
            return ReturnType.Continue;
        }
    }
}
