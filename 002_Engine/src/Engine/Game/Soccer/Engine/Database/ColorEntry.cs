/*
 * A named color, red by default, whose GUID is generated on the first read of Id.
 */
using System;
using UnityEngine;

namespace Engine.Game.Soccer.Engine.Database
{
    [Serializable]
    public class ColorEntry
    {
        public string Name = "New Color";

        public Color Color = Color.red;

        /// <summary>
        /// Unique Identifier for save/load
        /// </summary>
        public string Id
        {
            // An empty serialized id counts as missing, so the first read after loading assigns a
            // new GUID and later reads return that same value.
            get
            {
                if(string.IsNullOrEmpty(_id))
                    _id = Guid.NewGuid().ToString();
                return _id;
            }
        }

        [UnityEngine.SerializeField]
        private string _id;
    }
}
