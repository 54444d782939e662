/*
 * The audio channel a sound plays on; the AudioManager keeps one pool for each.
 */
namespace BallGame.Engine.Game.Enum
{
    public enum AudioGroup
    {
        Effects,
        Commentator,
        Ambience,
        Music
    }
}
