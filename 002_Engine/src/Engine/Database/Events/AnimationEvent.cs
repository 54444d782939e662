/*
 * Serializable record of one animation event: display and event names, layer, state, timing values
 * and a point name and vector, plus a GUID id and a lazily cached Animator hash of State.
 */
using System;
using UnityEngine;

namespace Engine.Database.Events
{
    [Serializable]
    public class AnimationEvent
    {
        public string Name = "New Event";

        [SerializeField]
        private string _id = Guid.NewGuid().ToString();

        public string EventName;
        public float NormalizedTime;

        public int Layer;

        public string State;

        public float CurrentTime;
        public string AnimationPoint;
        public Vector3 AnimationPointVector;
        public float StopTime;
        public float StartTime;
        private int _nameHash = -1;

        /// <summary>
        /// Caches Animator.StringToHash(State) on first read; because the test is &lt;= 0, a hash
        /// that comes out zero or negative is recomputed on every read, and changing State after
        /// caching leaves the old hash in place.
        /// </summary>
        public int StateHash
        {
            get
            {
                if (_nameHash <= 0)
                    _nameHash = Animator.StringToHash(State);

                return _nameHash;
            }
        }

        /// <summary>
        /// Regenerates the id whenever the serialized value is empty, so every instance exposes a
        /// non-empty GUID string.
        /// </summary>
        public string Id
        {
            get
            {
                if (string.IsNullOrEmpty(_id))
                {
                    _id = Guid.NewGuid().ToString();
                }

                return _id;
            }
        }
    }
}
