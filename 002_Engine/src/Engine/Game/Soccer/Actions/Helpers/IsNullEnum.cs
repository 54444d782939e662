/*
 * What IsNullAction tests for null: an actor variable, a game object variable or a Vector3
 * variable.
 */
namespace Engine.Game.Soccer.Actions.Helpers
{
    public enum IsNullEnum
    {
        ActorVariable,
        GameObject,
        Vector3Variable
    }
}
