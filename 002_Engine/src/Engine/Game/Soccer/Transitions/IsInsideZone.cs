/*
 * Checks whether a soccer actor stands in one of its zones and, when that matches the expected
 * answer, moves on through MoveToDefaultState. Execute picks the actor to test (itself or a
 * teammate found by unit type), keeps it in _actor, then tests its attack, defence or kick-off
 * zone. IsInZone decides whether being inside or being outside fires the transition. DrawGizmos
 * reuses the _actor left by the last Execute call, so nothing is drawn before Execute has run.
 */
using System;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Game.Enum;
using Engine.Database.Graph;
using Engine.Database.Helpers;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine.Enum;
using Engine.Game.Soccer.States.Helpers;
using UnityEngine;

namespace Engine.Game.Soccer.Transitions
{
    /// <summary>
    /// Transition to check, is actor in attack or defence zones
    /// </summary>
    [Serializable]
    [CustomState("Is Inside Zone", StateType.ActorTransition, 55)]
    public class IsInsideZone : BaseTransition
    {
        /// <summary>
        /// Checking is "Player" inside some "Zone"
        /// </summary>
        public InsideZonesEnum ZoneOptions = InsideZonesEnum.AttackZone;

        /// <summary>
        /// Is player inside or outside a zone
        /// </summary>
        public bool IsInZone;

        /// <summary>
        /// Player entry of the actors in the game
        /// </summary>
        private SoccerActor _actor = null;

        /// <summary>
        /// If true — checking current actor in zones, else check other player
        /// </summary>
        public bool Self = true;

        /// <summary>
        /// Link to another player, if checking outside Actor options
        /// </summary>
        private SoccerActor _otherPlayer = null;

        /// <summary>
        /// Enums players options
        /// </summary>
        public UnitType OtherPlayerOptions;

        public override void DrawGizmos()
        {
            base.DrawGizmos();

            // _actor stays null until Execute runs, and is also null when the teammate lookup
            // finds no one, so the zone is drawn only in debug mode with a resolved actor.
            if (_actor != null && DebugMode)
            {
                ZoneEntry zone = ZoneOptions == InsideZonesEnum.AttackZone ? _actor.AttackZone : _actor.DefenceZone;
                bool isInside = zone.IsInside(_actor.Pos());

                // Green means the actor's current position is inside the zone and red means
                // outside, so the same colour rule holds whatever IsInZone expects.
                Gizmos.color = isInside ? Color.green : Color.red;
                // Draws a flat box 0.1 units high, centred on the zone, with Length along x and
                // Depth along z.
                Gizmos.DrawCube(zone.Center, new Vector3(zone.Length, 0.1f, zone.Depth));
            }
        }

        public override void Execute(Actor actor)
        {
            base.Execute(actor);
            // With Self off, the actor being tested is a teammate of the executing actor, looked
            // up by OtherPlayerOptions. A null result means no case below can fire; with Self on,
            // an actor that is not a SoccerActor makes the cast throw.
            if(!Self) _actor = actor.Team.GetSpecificUnit(OtherPlayerOptions);
            else _actor = (SoccerActor)actor;

            switch (ZoneOptions)
            {
                case InsideZonesEnum.AttackZone:
                    // isInside is false for a null actor, so the branch below still checks for
                    // null, or a missing actor would count as outside. For example, with IsInZone
                    // true, an actor inside the attack zone transitions and one outside stays.
                    bool isInside = _actor != null && _actor.AttackZone.IsInside(_actor.Pos());
                    if (IsInZone)
                    {
                        if (_actor != null && isInside)
                        {
                            MoveToDefaultState();
                        }
                    }
                    else
                    {
                        if (_actor != null && !(isInside))
                        {
                            MoveToDefaultState();
                        }
                    }
                    break;
                case InsideZonesEnum.DefenceZone:
                    if (IsInZone)
                    {
                        if (_actor != null && _actor.DefenceZone.IsInside(_actor.Pos()))
                        {
                            MoveToDefaultState();
                        }
                    }
                    else
                    {
                        // Same pattern for the defence zone: with IsInZone false, the transition
                        // fires only while the actor is outside the zone.
                        if (_actor != null && !(_actor.DefenceZone.IsInside(_actor.Pos())))
                        {
                            MoveToDefaultState();
                        }
                    }
                    break;
                case InsideZonesEnum.KickOffZone:
                    if (IsInZone)
                    {
                        if (_actor != null && _actor.KickOffZone.IsInside(_actor.Pos()))
                        {
                            MoveToDefaultState();
                        }
                    }
                    else
                    {
                        if (_actor != null && !(_actor.KickOffZone.IsInside(_actor.Pos())))
                        {
                            MoveToDefaultState();
                        }
                    }
                    break;
            }
        }
    }
}
