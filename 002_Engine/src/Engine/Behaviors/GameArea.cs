/*
 * Component type that adds no members to Behaviour.
 */
#region

using BallGame.Engine.Behaviors;

#endregion

namespace Engine.Behaviors
{
    public class GameArea : Behaviour
    {
    }
}
