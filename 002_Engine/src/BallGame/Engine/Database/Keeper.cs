/*
 * Declares Keeper as a subtype of Unit that adds no members of its own.
 */
namespace BallGame.Engine.Database
{
    public class Keeper : Unit
    {
    }
}
