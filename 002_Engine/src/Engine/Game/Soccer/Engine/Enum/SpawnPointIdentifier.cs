/*
 * Names a spawn point on the field; a team's spawn descriptor picks the SpawnPoint with the same
 * id on its side.
 */
namespace Engine.Game.Soccer.Engine.Enum
{
    public enum SpawnPointIdentifier
    {
        Keeper,
        Attacker,
        Striker,
        ForwardLeft,
        ForwardRight,
        ForwardCenter,
        DefenderLeft,
        DefenderRight,
        DefenderCenter
    }
}
