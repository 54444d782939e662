/*
 * Looks up one runtime variable, chosen by NullCheckOptions, and picks the action's return value
 * from whether it holds null. The actor and game-object cases fetch the variable from the variable
 * store by the Id of the serialized field and replace the field with what the store returns. A
 * null value leads to Exit or to a jump to a specific action, depending on NullActionOptions. A
 * non-null value, or any other option, ends in Continue.
 */
using System;
using BallGame.Engine.Behaviors;
using UnityEngine;
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actions.Helpers;
using Engine.Util.Action;

namespace Engine.Game.Soccer.Actions {

    [CustomAction("Is Null Action", "Checks")]
    public class IsNullAction : ActionBase {
        public IsNullEnum NullCheckOptions;
        public IsNullVariableOptions NullActionOptions;
        /// <summary>
        /// Offset added to ReturnType.ExecuteSpecific when the SpecificAction option fires; for
        /// example, 3 yields ExecuteSpecific + 3.
        /// </summary>
        public int MoveToAction;
        public ActorVariable ActorVariableCheck;
        public Vector3Variable Vector3VariableCheck;
        public GameObjectVariable GameobjectVariableCheck;
		
        public IsNullAction() {
        }

        public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables) {

            switch (NullCheckOptions) {
                case IsNullEnum.ActorVariable:

                    // Before this line only the field's Id is read, so the serialized field acts
                    // as a lookup key and is then replaced by the store's variable.
                    ActorVariableCheck = variables.GetVariables().GetActorVariable(ActorVariableCheck.Id);

                    if (ActorVariableCheck.Value == null) {
                        // A NullActionOptions value other than Exit or SpecificAction drops out of
                        // the switch to break, so a null variable still returns Continue.
                        switch (NullActionOptions) {
                            case IsNullVariableOptions.Exit:
                                return ReturnType.Exit;
                            case IsNullVariableOptions.SpecificAction:
                                return ReturnType.ExecuteSpecific + MoveToAction;
                        }
                    }
                    break;
                case IsNullEnum.GameObject:
                    GameobjectVariableCheck = variables.GetVariables().GetGameObjectVariable(GameobjectVariableCheck.Id);

                    if (GameobjectVariableCheck.Value == null) {

                        switch (NullActionOptions) {
                            case IsNullVariableOptions.Exit:
                                return ReturnType.Exit;
                            case IsNullVariableOptions.SpecificAction:
                                return ReturnType.ExecuteSpecific + MoveToAction;
                        }
                    }
                    break;
                case IsNullEnum.Vector3Variable:
                    // Only the variable is refreshed here; no null test is made, so this case
                    // always returns Continue.
                    Vector3VariableCheck = variables.GetVariables().GetVector3Variable(Vector3VariableCheck.Id);
                    break;
            }
            return ReturnType.Continue;
        }
    }
}
