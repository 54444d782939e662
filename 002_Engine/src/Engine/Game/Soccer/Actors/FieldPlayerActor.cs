/*
 * A field player actor that adds nothing to SoccerActor except implementing IFSMStateSupport.
 */
using BallGame.Engine.AI;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Behaviors.Data;
using Engine.Game.Soccer.Actors;
using Engine.Util.State;

namespace Engine.Game.Soccer.Actors
{
    public class FieldPlayerActor : SoccerActor, IFSMStateSupport
    {
    }
}
