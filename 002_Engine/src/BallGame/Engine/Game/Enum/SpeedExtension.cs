/*
 * Holds the Speed a unit is asked to move at. Actor.SetTarget turns Walk, Run and Sprint into an
 * animator speed; None leaves the speed as it is.
 */
namespace BallGame.Engine.Game.Enum
{
    public static class SpeedExtension
    {
        public enum Speed
        {
            None,
            Walk,
            Run,
            Sprint
        }
    }
}
