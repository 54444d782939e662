/*
 * What an action button does at the moment; GameManager shows it as the button's label. Inactive
 * (0) leaves the label empty.
 */
namespace Engine.Game.Soccer.Engine.Enum
{
    public enum ActionButtonMode
    {
        Inactive = 0,
        Kick,
        Pass,
        Shoot,
        Tackle
    }
}
