/*
 * How fast NavigateToZoneAction moves a unit: walking, or running for any other value.
 */
namespace Engine.Game.Soccer.Actions.Helpers
{
    public enum NavigateToZoneSpeed
    {
        Walking,
        Running
    }
}
