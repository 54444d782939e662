/*
 * The side of the pitch a team plays on, as the int values Team.CurrentSide takes: Away is the
 * tutorial player's side (TeamOne, +1), Home the other (-1). They are int constants so they
 * compare directly with CurrentSide.
 */
namespace BallGame.Engine.Game.Enum
{
    public static class TeamSide
    {
        public const int Home = -1;
        public const int Away = 1;
    }
}
