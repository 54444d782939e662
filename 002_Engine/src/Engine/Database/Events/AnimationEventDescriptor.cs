/*
 * Holds the events recorded for one animator state on one layer, with its clip, an Animation entry
 * and a GUID id. AddOrUpdateEvent merges a Unity AnimationEvent into Events, using the event's
 * stringParameter as the key: a new entry is appended when no stored EventName matches, otherwise
 * the existing entry is overwritten. Name-based lookups compare EventName, while GetIndexOfEvent
 * matches on Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BallGame.Engine.Database;
using UnityEngine;

namespace Engine.Database.Events
{
    [Serializable]
    public class AnimationEventDescriptor
    {
        public string Name = "New Mecanim Set";

        public AnimationClip AnimationClip;

        public int Layer;

        public string State;

        public List<AnimationEvent> Events = new List<AnimationEvent>();

        public BallGame.Engine.Database.Animation Animation = new BallGame.Engine.Database.Animation();

        [SerializeField]
        private string _id = Guid.NewGuid().ToString();

        /// <summary>
        /// Add new animation event
        /// </summary>
        /// <param name="animationEvent"></param>
        public void AddEvent(AnimationEvent animationEvent)
        {
            Events.Add(animationEvent);
        }

        /// <summary>
        /// Get all the event names in a list
        /// </summary>
        /// <returns></returns>
        public string[] GetEventNames()
        {
            // The array is sized to Events.Count, so names come back in list order; an empty list
            // gives an empty array.
            var list = new string[Events.Count];

            for (var i = 0; i < Events.Count; i++)
            {
                list[i] = Events[i].Name;
            }

            return list;
        }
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

        public AnimationEvent AddOrUpdateEvent(UnityEngine.AnimationEvent animationEvent, int layer)
        {
            AnimationEvent evt;
            // The Unity event's stringParameter is the match key, so two Unity events with the
            // same string collapse into one stored entry and the later call's time and layer win.
            if (!ContainsEvent(animationEvent.stringParameter))
            {
                evt = new AnimationEvent();
                Events.Add(evt);
            }
            else
            {
                evt = GetEvent(animationEvent.stringParameter);
            }


            // Only time, layer and the two names are written; NormalizedTime, State and the other
            // fields of an existing entry are kept.
            evt.CurrentTime = animationEvent.time;
            evt.Layer = layer;
            evt.EventName = animationEvent.stringParameter;
            evt.Name = animationEvent.stringParameter;

            return evt;
        }

        private AnimationEvent GetEvent(string eventName)
        {
            // First throws when nothing matches, which is why it is only reached after
            // ContainsEvent returned true; a stored entry with a null EventName makes both lambdas
            // throw.
            return Events.First(e => e.EventName.Equals(eventName));
        }
        private bool ContainsEvent(string eventName)
        {
            return Events.Any(e => e.EventName.Equals(eventName));
        }

        public void ClearAllEvents()
        {
            Events.Clear();
        }

        /// <summary>
        /// Returns the index of the event whose Id equals id, or -1 when none does; reading Id also
        /// assigns a GUID to any entry that had an empty one.
        /// </summary>
        public int GetIndexOfEvent(string id)
        {
            for (var i = 0; i < Events.Count; i++)
            {
                if (Events[i].Id.Equals(id))
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
