/*
 * Ability moments the crowd reacts to; each maps to a crowd mood.
 */
namespace BallGame.Engine.Game.Enum
{
    public enum AbillitiesCrowdEvents
    {
        Shot,
        Pass,
        Tackle,
        SpecialMove,
        KeeperSave,
        KeeperStomp
    }
}
