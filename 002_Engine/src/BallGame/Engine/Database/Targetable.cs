/*
 * Declares Targetable as a Definition subtype with no members of its own; GoalKeeper derives from
 * it.
 */
namespace BallGame.Engine.Database
{
    public class Targetable : Definition
    {

    }
}
