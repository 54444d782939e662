/*
 * What ApplyVelocityAction pushes.
 */
namespace Engine.Game.Soccer.Actions.Helpers
{
    public enum ApplyVelocityEnum
    {
        Ball
    }
}
