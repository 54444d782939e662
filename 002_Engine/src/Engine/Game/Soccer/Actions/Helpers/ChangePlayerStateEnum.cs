/*
 * The player state SetPlayerStateAction can choose.
 */
namespace Engine.Game.Soccer.Actions.Helpers
{
    public enum ChangePlayerStateEnum
    {
        None
    }
}
