/*
 * Groups the animation event descriptors for one animator controller together with a preview
 * object, returns the descriptor names in list order, and carries a GUID id.
 */
using Engine.Database.Events;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Engine.Database.Events
{
    [Serializable]
    public class AnimationEventGroup
    {
        public string Name = "New Mecanim Set";

        public UnityEngine.Object AnimatorController;
        public GameObject PreviewGameObject;

        public List<AnimationEventDescriptor> Events = new List<AnimationEventDescriptor>();

        [SerializeField]
        private string _id = Guid.NewGuid().ToString();

        /// <summary>
        /// Get all the event names in a list
        /// </summary>
        /// <returns></returns>
        public string[] GetGroupEventSetNames()
        {
            var list = new string[Events.Count];

            for (var i = 0; i < Events.Count; i++)
            {
                list[i] = Events[i].Name;
            }

            return list;
        }

        /// <summary>
        /// Regenerates the id whenever the serialized value is empty, so every group exposes a
        /// non-empty id on first read.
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
