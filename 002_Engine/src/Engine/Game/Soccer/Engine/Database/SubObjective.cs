/*
 * A component naming one objective; it references an ObjectiveBase and gets its GUID only from
 * RegenerateIds.
 */
using System;
using Engine.Game.Soccer.Components.Objective;
using UnityEngine;

namespace Engine.Game.Soccer.Engine.Database
{
    [Serializable]
    public class SubObjective : MonoBehaviour
    {
        public string Name = "New Level";

        // identifier
        [SerializeField]
        private string _id;

        public ObjectiveBase Objective;

        /// <summary>
        /// Unique Identifier for save/load
        /// </summary>
        public string Id
        {
            get { return _id; }
        }

        public void RegenerateIds()
        {
            _id = System.Guid.NewGuid().ToString();
        }
    }
}
