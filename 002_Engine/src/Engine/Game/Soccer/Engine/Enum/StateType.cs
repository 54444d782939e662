/*
 * The kind of graph node a CustomState attribute describes: states and transitions of an actor, a
 * player, the match or a team FSM.
 */
namespace Engine.Game.Soccer.Engine.Enum
{
    public enum StateType
    {
        ActorState,
        PlayerState,
        MatchState,
        FSMState,
        ActorTransition,
        PlayerTransition
    }
}
