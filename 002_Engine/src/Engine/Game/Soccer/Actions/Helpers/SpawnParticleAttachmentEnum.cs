/*
 * The body part a spawned particle effect is attached to.
 */
namespace Engine.Game.Soccer.Actions.Helpers
{
    public enum SpawnParticleAttachmentEnum
    {
        LeftFoot,
        RightFoot,
        LeftHand,
        RightHand
    }
}
