/*
 * A named scene record whose GUID is assigned only by Initialize; Initialize always overwrites, so
 * calling it twice changes the id.
 */
using System;
using UnityEngine;

namespace Engine.Game.Soccer.Engine.Database
{
    [Serializable]
    public class SceneEntry
    {
        public string Name = "New Scene";

        // identifier
        [SerializeField]
        private string _id;

        /// <summary>
        /// Unique Identifier for save/load
        /// </summary>
        public string Id
        {
            get { return _id; }
        }

        public void Initialize()
        {
            _id = Guid.NewGuid().ToString();
        }
    }
}
