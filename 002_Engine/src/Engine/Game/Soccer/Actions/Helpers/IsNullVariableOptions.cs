/*
 * What IsNullAction does when the tested value is null: exit, or go on to a specific action.
 */
namespace Engine.Game.Soccer.Actions.Helpers
{
    public enum IsNullVariableOptions
    {
        Exit,
        SpecificAction
    }
}
