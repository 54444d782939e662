/*
 * One atomic action held by an IActionSet. The sets ask nothing of it.
 */
namespace BallGame.Engine.Util.Action
{
    public interface IAction
    {
    }
}
