/*
 * Adds no members of its own; it only joins AnimatorBase with the IAnimator interface.
 */
using BallGame.Engine.Controllers;
using BallGame.Engine.Controllers.Interfaces;
using BallGame.Engine.Database;
using BallGame.Engine.Game.Enum;
using UnityEngine;

namespace BallGame.Engine.Behaviors
{
    public class LegacyUnitAnimator : AnimatorBase, IAnimator
    {
    }
}
