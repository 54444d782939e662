/*
 * Hands out AI behaviour FSM instances to actors and recycles them. UseFsm takes a pooled
 * behaviour from Cache or instantiates its prefab from the database, then exits any FSM the actor
 * already runs and records the new pairing by actor id. Each frame Update passes records whose
 * behaviour has exited to every OnComplete callback. OnFSMComplete, registered by GetFSM, resets
 * and pools the behaviour, drops the record, runs its one callback and deactivates it. Initialize
 * must supply the database before the first prefab lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using Engine.Database;
using Engine.Database.Formulas;
using Engine.Editor.Project.Core.Graph;
using Engine.Game.Soccer.Actors;
using UnityEngine;

namespace Engine.Managers
{  
    /// <summary>
    /// Record of the behaviour an actor is running, keyed by actor id in _activeFSMs.
    /// </summary>
    public class FSMData
    {
       public Actor Actor;
        public AIBehaviour AIBehaviour; 
    }

    public class FSMFactory : MonoBehaviour
    {
        #region class variables

        /// <summary>
        /// Reset, idle behaviours ready for reuse; Active lists the ones handed out.
        /// </summary>
        public List<AIBehaviour> Cache = new List<AIBehaviour>();
        public List<AIBehaviour> Active = new List<AIBehaviour>();
        public List<Action<KeyValuePair<string, FSMData>>> OnComplete = new List<Action<KeyValuePair<string, FSMData>>>();

        private readonly Dictionary<string, FSMData> _activeFSMs = new Dictionary<string, FSMData>();
        /// <summary>
        /// At most one completion callback per behaviour instance, run once by OnFSMComplete.
        /// </summary>
        private readonly Dictionary<AIBehaviour, Action> _callbacks = new Dictionary<AIBehaviour, Action>();

        private BallGame.Engine.Database.Database _db;

        public List<Actor> DebugList = new List<Actor>();
        #endregion

        #region methods

        public void Initialize(BallGame.Engine.Database.Database db)
        {
            _db = db;
        }

        /// <summary>
        /// This only tells the behaviour to exit; the record stays until Update sees HasExited and
        /// completion runs.
        /// </summary>
        public void StopActorFSMS(Actor actor)
        {
            var fsm = _activeFSMs.ContainsKey(actor.Id) ? _activeFSMs[actor.Id] : null;
            if (fsm == null)
            {
                return;
            }
            fsm.AIBehaviour.ExitFSM();
            DebugList.Remove(actor);
        }

        public AIBehaviour UseFsm(GUID id, Actor actor, Action action)
        {
            var fsm = UseFsm(id, actor);
            // Dictionary.Add throws if this instance already has a pending callback.
            _callbacks.Add(fsm, action);
            return fsm;
        }
        public AIBehaviour UseFsm(GUID id, Actor actor)
        {
            var fsm = GetFSM(id);
            if (fsm == null)
            {
                Debug.LogError("no found fsm");
                return null;
            }
            fsm.gameObject.SetActive(true);
            var fsmName = "none";
            if (actor == null)
            {
                throw new Exception("Null actor supplied when attempting to use FSM " + fsm.Name);
            }

            // An actor runs one FSM at a time: its current one is told to exit before the record
            // is pointed at the new behaviour.
            var currentfsm = _activeFSMs.ContainsKey(actor.Id) ? _activeFSMs[actor.Id] : null;

            if (currentfsm != null)
            {
                fsmName = currentfsm.AIBehaviour.Name;
                currentfsm.AIBehaviour.ExitFSM();
                DebugList.Remove(actor);
            }

            if (!_activeFSMs.ContainsKey(actor.Id))
            {
                _activeFSMs.Add(actor.Id, new FSMData { AIBehaviour = fsm, Actor = actor });
                DebugList.Add(actor);
            }
            else
            {
                DebugList.Add(actor);
                _activeFSMs[actor.Id].AIBehaviour = fsm;
            }

            return fsm;
        }

        /// <summary>
        /// After the dictionary entry is nulled, the pair still holds the FSMData reference, so the
        /// later steps can read fsm.Value.
        /// </summary>
        private void OnFSMComplete(KeyValuePair<string, FSMData> fsm)
        {
            _activeFSMs[fsm.Value.Actor.Id] = null;
            DebugList.Remove(fsm.Value.Actor);
            Cache.Add(fsm.Value.AIBehaviour);
            fsm.Value.AIBehaviour.Reset();
            Active.Remove(fsm.Value.AIBehaviour);
            _activeFSMs.Remove(fsm.Key);

            // The callback runs after the behaviour is reset and pooled, and is then dropped so it
            // never runs twice.
            if (_callbacks.ContainsKey(fsm.Value.AIBehaviour))
            {
                _callbacks[fsm.Value.AIBehaviour].Invoke();
                _callbacks.Remove(fsm.Value.AIBehaviour);
            }
            fsm.Value.AIBehaviour.gameObject.SetActive(false);
        }

        public void AddCallback(Action<KeyValuePair<string, FSMData>> callback)
        {
            // Equal delegates are skipped, so GetFSM registering OnFSMComplete on every call adds
            // it only once.
            if (!OnComplete.Contains(callback))
                OnComplete.Add(callback);
        }

        public void RemoveCallback(Action<KeyValuePair<string, FSMData>> callback)
        {
            OnComplete.Remove(callback);
        }

        // An FSM that has reached its exit state completes: the callbacks pool it and tell its user.
        void Update()
        {
            // Both collections are copied because completion removes entries from _activeFSMs and
            // callbacks may change OnComplete during the loop.
            foreach (var fsm in _activeFSMs.ToList())
            {
                if (fsm.Value == null || !fsm.Value.AIBehaviour.HasExited)
                    continue;
                foreach (var callback in OnComplete.ToList())
                    callback(fsm);
            }
        }

        AIBehaviour GetFSM(GUID fsmID)
        {
            // Reuses the first pooled instance with a matching id; otherwise the prefab is
            // instantiated under this object so it can be pooled later.
            var behaviour = Cache.FirstOrDefault(fsm => fsm.Id.Equals(fsmID));

            if (behaviour != null)
            {
                Cache.Remove(behaviour);
                Active.Add(behaviour);
            }
            else
            {
                var fsmPrefab = _db.GetAIBehaviourGameObject(fsmID);
                if (fsmPrefab == null)
                {
                    Debug.LogError("Missing FSM with id " + fsmID);
                    return null;
                }
                var fsm = (GameObject)Instantiate(fsmPrefab);
                fsm.transform.parent = transform;
                behaviour = fsm.GetComponent<AIBehaviour>();
                Active.Add(behaviour);
            }
            AddCallback(OnFSMComplete);
          
            return behaviour;
        }

        public bool IsActorUsingFSM(Actor actor)
        {
            if (!_activeFSMs.ContainsKey(actor.Id))
            {
                return false;
            }
            // A record whose behaviour has exited but has not yet been completed by Update already
            // counts as not in use.
            return !_activeFSMs[actor.Id].AIBehaviour.HasExited;
        }
        #endregion
    }
}
