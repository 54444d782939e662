/*
 * The easing a stat curve uses between its points.
 */
namespace Assets.Engine.Editor.Util
{
    public enum EaseType
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut
    }
}
