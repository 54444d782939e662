/*
 * Pools ability components by id and runs them for actors. GetAbility takes an idle instance from
 * Cache, or instantiates the database prefab under this object, and moves it into Active.
 * OnAbilityComplete detaches the instance from its actor and moves it back to Cache. UseAbility
 * exits everything the actor is already running, then adds and starts the new ability, and records
 * the actor by Id so the query methods can find it later. TestAbility and Calculate borrow an
 * instance only to compute a result. Initialize must run before any lookup, because both
 * GetAbility and GetActiveAbilityNameFor read _db.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Engine.Managers
{
    public class AbilityFactory : MonoBehaviour
    {
        /// <summary>
        /// Assigned only by Initialize; until then, any call that reaches the database dereferences
        /// null.
        /// </summary>
        private BallGame.Engine.Database.Database _db;
        /// <summary>
        /// Idle instances waiting for reuse, possibly several per id; GetAbility takes the first
        /// one whose Id matches.
        /// </summary>
        public List<BallGame.Engine.Database.Ability> Cache = new List<BallGame.Engine.Database.Ability>();
        /// <summary>
        /// Instances handed out by GetAbility that have not yet come back through
        /// OnAbilityComplete.
        /// </summary>
        public List<BallGame.Engine.Database.Ability> Active = new List<BallGame.Engine.Database.Ability>();
        /// <summary>
        /// Filled only by UseAbility and never cleared, so the IsActorUsing queries return false
        /// for any actor that has not used an ability through UseAbility.
        /// </summary>
        private readonly Dictionary<string, BallGame.Engine.Behaviors.Actor> _actors = new Dictionary<string, BallGame.Engine.Behaviors.Actor>(); 

        public void Initialize(BallGame.Engine.Database.Database db)
        {
            _db = db;
        }

        public void StopActorAbilities(BallGame.Engine.Behaviors.Actor actor)
        {
            // Loops over a copy so that the loop is unaffected if Exit changes
            // actor.ActiveAbilities.
            var abilities = new List<BallGame.Engine.Database.Ability>(actor.ActiveAbilities);
            for (var x = 0; x < abilities.Count; x++)
            {
                var activeAbility = abilities[x];
                activeAbility.Exit();
            }
        }

        public void StopActorNonSpecialAbilities(BallGame.Engine.Behaviors.Actor actor)
        {
            var abilities = new List<BallGame.Engine.Database.Ability>(actor.ActiveAbilities);
            for (var x = 0; x < abilities.Count; x++)
            {
                var activeAbility = abilities[x];
                // Special moves are skipped here and keep running; StopActorSpecialAbilities below
                // is the inverse filter.
                if (!activeAbility.SpecialMove)
                {
                    activeAbility.Exit();
                }
            }
        }

        public void StopActorSpecialAbilities(BallGame.Engine.Behaviors.Actor actor)
        {
            var abilities = new List<BallGame.Engine.Database.Ability>(actor.ActiveAbilities);
            for (var x = 0; x < abilities.Count; x++)
            {
                var activeAbility = abilities[x];
                if (activeAbility.SpecialMove)
                {
                    activeAbility.Exit();
                }
            }
        }

        public void Update()
        {

        }

        /// <summary>
        /// The instance goes back to Cache before TestResult runs, so it is free for reuse by the
        /// next request as soon as this returns.
        /// </summary>
        public bool TestAbility(string id, BallGame.Engine.Behaviors.Actor actor, BallGame.Engine.Behaviors.Actor target)  
        {
            var ability = GetAbility(id);
            if (ability == null)
            {
                return false;
            }
            if (actor == null)
            {
                throw new Exception("Null actor supplied when attempting to use ability " + ability.Name);
            }

            OnAbilityComplete(ability);

            return ability.TestResult(actor, target);
        }

        /// <summary>
        /// Follows the same borrow-and-return pattern as TestAbility, but returns the Vector3 from
        /// PreCalculate.
        /// </summary>
        public Vector3 Calculate(string id, BallGame.Engine.Behaviors.Actor actor, BallGame.Engine.Behaviors.Actor target)
        {
            var ability = GetAbility(id);
            if (ability == null)
            {
                return Vector3.zero;
            }
            if (actor == null)
            {
                throw new Exception("Null actor supplied when attempting to use ability " + ability.Name);
            }

            OnAbilityComplete(ability);

            return ability.PreCalculate(actor, target);
        }

        public BallGame.Engine.Database.Ability UseAbility(string id, BallGame.Engine.Behaviors.Actor actor, BallGame.Engine.Behaviors.Actor target, Action<BallGame.Engine.Database.Ability> callback)    
        {
            var ability = GetAbility(id);
            if (actor == null)
            {
                throw new Exception("Null actor supplied when attempting to use ability " + ability.Name);
            }

            // Registering the actor here is what lets the Id-based queries below look it up later.
            if (!_actors.ContainsKey(actor.Id))
            {
                _actors.Add(actor.Id, actor);
            }

            // Stop all other abilities
            if (actor.ActiveAbilities.Count > 0)
            {
                // Every running ability is exited, special moves included, so after this call the
                // actor runs only the new ability.
                var abilities = new List<BallGame.Engine.Database.Ability>(actor.ActiveAbilities);
                for (var x = 0; x < abilities.Count; x++)
                {
                    var activeAbility = abilities[x];
                    activeAbility.Exit();
                }
            }

            // The ability is null when the database has no prefab for the id; the old abilities
            // have still been exited, and null is returned.
            if (ability != null)
            {
                actor.ActiveAbilities.Add(ability);
                ability.UseAbility(actor, target, callback);

            }

            return ability;
        }

        private BallGame.Engine.Database.Ability GetAbility(string id)
        {
            var ability = Cache.FirstOrDefault(cached => cached.Id.Equals(id));
            if (ability != null)
            {
                Cache.Remove(ability);
                Active.Add(ability);

            }
            else
            {
                var source = _db.GetAbilityPrefab(id);

                if (source == null)
                {
                    Debug.LogError("Missing ability with id " + id);
                    return null;
                }

                // New instances are parented under this factory's transform rather than under the
                // actor.
                var instance = (GameObject)Instantiate(source);
                instance.transform.parent = transform;
                ability = instance.GetComponent<BallGame.Engine.Database.Ability>();
                Active.Add(ability);
            }

            // This is set on both the cache path and the prefab path, so a reused instance still
            // reports completion to this factory.
            ability.FactoryOnComplete = OnAbilityComplete;
            return ability;
        }

        private void OnAbilityComplete(BallGame.Engine.Database.Ability ability)
        {
            // Detaching from the actor first keeps the ability from staying in
            // actor.ActiveAbilities once it is back in the pool.
            if (ability.Actor != null)
            {
                ability.Actor.RemoveAbility(ability);
            }

            Cache.Add(ability);
            Active.Remove(ability);
        }

        public bool IsActorUsingAbility(string id)
        {
            if (!_actors.ContainsKey(id))
            {
                return false;
            }

            var actor = _actors[id];

            return actor.ActiveAbilities.Count > 0;
        }
        /// <summary>
        /// A stackable special move does not count here. For example, an actor running only a
        /// special move marked StackableSpecialMove returns false.
        /// </summary>
        public bool IsActorUsingSpecialMove(string id)
        {
            if (!_actors.ContainsKey(id))
            {
                return false;
            }

            var actor = _actors[id];
            for (var x = 0; x < actor.ActiveAbilities.Count; x++)
            {
                var ability = actor.ActiveAbilities[x];
                if (ability.SpecialMove && !ability.StackableSpecialMove)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike the method above, this returns true for any special move, stackable or not.
        /// </summary>
        public bool IsActorUsingSpecialMoveOrPowerup(string id)
        {
            if (!_actors.ContainsKey(id))
            {
                return false;
            }

            var actor = _actors[id];
            for (var x = 0; x < actor.ActiveAbilities.Count; x++)
            {
                var ability = actor.ActiveAbilities[x];
                if (ability.SpecialMove)
                {
                    return true;
                }
            }
            return false;
        }

        public void Notify(BallGame.Engine.Behaviors.Actor target)
        {
            // Passes the notification to every ability the target is currently running, in list
            // order.
            for (var x = 0; x < target.ActiveAbilities.Count; x++)
            {
                var ability = target.ActiveAbilities[x];
                ability.Notify();
            }
        }

        public string GetActiveAbilityNameFor(string id)
        {
            // Reads the database definition, not a running instance; the conditional uses Unity's
            // object-to-bool conversion.
            var ability = _db.GetAbility(id);
            return (ability ? ability.Name : "No ability found with id " + id);
        }

        /// <summary>
        /// A linear search that returns the first running ability with a matching Id, or null when
        /// the actor runs none.
        /// </summary>
        public BallGame.Engine.Database.Ability GetActorAbility(BallGame.Engine.Behaviors.Actor actor, string id)
        {
            for (var x = 0; x < actor.ActiveAbilities.Count; x++)
            {
                var ability = actor.ActiveAbilities[x];
                if (ability.Id.Equals(id))
                {
                    return ability;
                }
            }
            return null;
        }
    }
}
