/*
 * A reply from the game center service to one of its commands.
 */
namespace GameCenter.Client.Abstract
{
    public interface ICommandResponse
    {
    }
}
