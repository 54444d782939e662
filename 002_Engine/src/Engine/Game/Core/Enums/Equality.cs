/*
 * How an if-else formula compares its two results: Greater when the second is above the first,
 * Equal, or Less.
 */
namespace Engine.Game.Core.Enums
{
    public enum Equality
    {
        Greater,
        Equal,
        Less
    }
}
