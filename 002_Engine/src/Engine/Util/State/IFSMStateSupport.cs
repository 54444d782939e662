/*
 * Marks an actor whose behaviour is run by FSM graphs (field players and keepers). It asks for no
 * members.
 */
namespace Engine.Util.State
{
    public interface IFSMStateSupport
    {
    }
}
