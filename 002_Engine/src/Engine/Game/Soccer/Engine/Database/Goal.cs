
/*
 * Declares a Goal type constructed from a team number, a definition id and three integers.
 */
namespace Engine.Game.Soccer.Engine.Database
{
    public class Goal
    {
        public Goal(int goalTeam, string definitionId, int i, int i1, int i2)
        {
        }
    }
}
