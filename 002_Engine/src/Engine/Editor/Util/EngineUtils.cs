/*
 * Declares an EngineUtils class that has no members.
 */
namespace Engine.Editor.Util
{
    public class EngineUtils
    {
    }
}
