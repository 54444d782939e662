/*
 * Tracks one soccer actor's abilities and which of them is queued for use. Initialize must run
 * before Update does any work. QueueAbility checks the target requirement, the current state and
 * CanUse before it stores the ability, its target, its position and a fresh cooldown.
 */
using System.Collections.Generic;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using Targetable = BallGame.Engine.Behaviors.Targetable;
using BallGame.Engine.Game.Enum;
using Engine.Game.Soccer.Actors;
using UnityEngine;

namespace BallGame.Engine.Controllers
{
    /// <summary>
    /// Manages the ability system. Checks for cooldowns, casting times of abilities, etc. 
    /// </summary>
    public class AbilityController : Controller
    {
        public Targetable Target { get; private set; }
        public Vector3 TargetPosition { get; private set; }
        public Ability TargetAbility { get; private set; }
        public float CoolDownTimeRemaining { get; private set; }

        protected AbilityState CurrentState { get; private set; }

        public Dictionary<Ability, float> Cooldowns { get; private set; }

        private List<Ability> AllAbilities;

        internal SoccerActor Parent { get; set; }

        private bool _initialized;

        public AbilityController(SoccerActor owner)
        {
            Parent = owner;
        }

        internal override void Initialize()
        {
            // Both collections start empty each time Initialize runs.
            Cooldowns = new Dictionary<Ability, float>();
            AllAbilities = new List<Ability>();
            foreach (var skillSlug in Parent.Data.SpecialAbilities)
            {
            }

            _initialized = true;
        }

        internal override void Update()
        {
            if (!_initialized)
            {
                return;
            }
        }

        public bool CanUse(Ability ability)
        {
            float currentCoolDown;
            // An ability with no cooldown entry counts as unusable. Otherwise it is usable once
            // its remaining cooldown is zero or below, so 0 or -0.5 pass and 0.1 does not.
            if (!Cooldowns.TryGetValue(ability, out currentCoolDown))
            {
                return false;
            }
            return !(currentCoolDown > 0);

        }

        public void QueueAbility(Ability ability, Targetable target, Vector3 position)
        {
            if (ability.RequiresTarget && target == null)
            {
                return;
            }

            // A new ability is refused while one is in the Using state, or while the chosen
            // ability is still cooling down.
            if (CurrentState == AbilityState.Using || !CanUse(ability))
            {
                return;
            }

            CurrentState = AbilityState.Waiting;
            Target = target;
            TargetPosition = position;
            TargetAbility = ability;
            // The remaining cooldown restarts at the ability's full CoolDown value whenever an
            // ability is queued.
            CoolDownTimeRemaining = TargetAbility.CoolDown;
        }
    }
    
}
