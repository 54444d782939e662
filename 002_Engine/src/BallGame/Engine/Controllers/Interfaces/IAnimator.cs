/*
 * Marks a unit animator (LegacyUnitAnimator). It asks for no members.
 */
namespace BallGame.Engine.Controllers.Interfaces
{
    public interface IAnimator
    {
    }
}
