/*
 * The broad animation state an AnimatorBase is in.
 */
namespace BallGame.Engine.Game.Enum
{
    public enum AnimationStates
    {
        Idle,
        Walk,
        Run
    }
}
