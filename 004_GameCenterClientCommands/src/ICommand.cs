/*
 * A command sent to the game center service; TResponse is the reply it expects.
 */
namespace GameCenter.Client.Abstract
{
    public interface ICommand<TResponse> where TResponse : ICommandResponse
    {
    }
}
